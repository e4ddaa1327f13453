using UnityEngine;

/// <summary>
/// Only holds two enemy prefab references; Start and Update are empty.
/// </summary>
public class Spawner : MonoBehaviour
{
    public GameObject enemy1;

    public GameObject enemy2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}
