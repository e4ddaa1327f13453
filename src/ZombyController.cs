using UnityEngine;

/// <summary>
/// hp starts at 100; nothing in this class reads or changes it.
/// </summary>
public class ZombyController : MonoBehaviour
{
    public int hp = 100;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
