using UnityEngine;

/// <summary>
/// Blood-flash object. Update runs only while it is active, so activating it starts a one-second
/// timer that hides it again.
/// </summary>
public class OnDamage : MonoBehaviour
{   
    private float _time;

    private bool _damage;

    // Start is called before the first frame update
    void Start()
    {
        _time = 1.0f;
        _damage = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_damage) 
        {
            _time -= Time.deltaTime;
            
            if (_time <= 0) 
            {
                _damage = false;
                _time = 1.0f;
                gameObject.SetActive(false);
            }
        }
        else 
        {
            if (gameObject.activeSelf) 
            {
                _damage = true;
            }
        }
    }
}
