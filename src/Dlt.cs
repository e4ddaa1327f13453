using UnityEngine;

/// <summary>
/// Removes its GameObject one second after Start.
/// </summary>
public class Dlt : MonoBehaviour
{
    private float time;
    // Start is called before the first frame update
    void Start() {
        time = 1;
    }

    // Update is called once per frame
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }
}
