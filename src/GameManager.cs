/*
 * Runs a wave-based survival loop. Start finds the door and two UI texts, then spawns the first
 * group of enemies. Update counts down a start timer while showing it, then hands over to
 * UpdateWave. UpdateWave hides the fence object, sinks the door, and counts down the wave time.
 * When that time runs out, it moves to the next wave, resets both timers, shows the fence again,
 * moves the player back, and replaces all enemies.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public float _time_start_game = 10.0f;

    private GameObject _door;

    private Text _text_wave;

    private Text _text_wave_number;

    private int _wave_number;

    private float _time_wave = 60.0f;

    public GameObject enemy1;

    public GameObject enemy2;

    public GameObject enemy3;

    public GameObject enemy4;

    private bool _door_status;

    private GameObject[] zombie;

    public GameObject zabor;

    public int kills;

    // Start is called before the first frame update
    void Start()
    {
        _door = GameObject.Find("Door");
        _text_wave = GameObject.Find("Canvas").transform.Find("Text_Wave").
            GetComponent<Text>();
        _wave_number = 1;
        _text_wave_number = GameObject.Find("Canvas").transform.Find("Text_Wave_Number").
            GetComponent<Text>();
        _text_wave_number.text = "WAVE: " + _wave_number;
        // Holds 1000 slots, but SpawnZombie fills only indices 0 to 179. KillZombie walks the
        // whole array and skips null slots.
        zombie = new GameObject[1000];
        SpawnZombie();
    }

    // Update is called once per frame
    void Update() 
    {
        if (_time_start_game <= 0)
        {
            UpdateWave();    
        }
        else 
        {
            _time_start_game -= Time.deltaTime;
            _text_wave.text = "START ZOMBIE WAVE: " + _time_start_game;
            _text_wave_number.text = "WAVE: " + _wave_number;
        }
    }

    void KillZombie()
    {
        print("KillZombie");
        for (int i = 0; i < zombie.Length;i++)
        {
            if(zombie[i] != null)
            {
                Destroy(zombie[i]);
            }
        }
    }
    void SpawnZombie()
    {
        print("SpawnZombie");
        float start_x = 0.0f;
        float start_z = 0.0f;
        // Lays out 180 enemies in two rows. Index 0 sits at x -109.05 and each step adds 1.5, so
        // index 80 ends at x 10.95. After index 80, x resets and z moves back 1.5, so indices 81
        // to 179 form a second row of 99.
        for (int j = 0; j < 180;j++)
        {
            // Integer range 1 to 4 picks one of the four prefabs with equal odds.
            switch (Random.Range(1, 5))
            {
                case 1: 
                    {
                        zombie[j] = Instantiate(enemy1, new Vector3(-109.05f + start_x, 0.0f, 22.59f + start_z), Quaternion.identity);
                        break;
                    }
                case 2: 
                    {
                        zombie[j] = Instantiate(enemy2, new Vector3(-109.05f + start_x, 0.0f, 22.59f + start_z), Quaternion.identity);
                        break;
                    }
                case 3: 
                    {
                        zombie[j] = Instantiate(enemy3, new Vector3(-109.05f + start_x, 0.0f, 22.59f + start_z), Quaternion.identity);
                        break;
                    }
                case 4: 
                    {
                        zombie[j] = Instantiate(enemy4, new Vector3(-109.05f + start_x, 0.0f, 22.59f + start_z), Quaternion.identity);
                        break;
                    }
            }
            if (j == 80)
            {
                start_x = 0.0f;
                start_z = -1.5f;
            }
            else
            {
                start_x = start_x + 1.5f;
            }
        }
    }

    void UpdateWave()
    {
        if (_time_wave < 0) {
            _wave_number++;
            // Each wave lasts half a second longer. Example: wave 2 gives 61 seconds and wave 3
            // gives 61.5.
            _time_wave = 60.0f + _wave_number * 0.5f;
            _time_start_game = 10.0f;
            // Nothing here raises the door, so on later waves it is already below -4 and the next
            // frame just sets the flag back to true.
            _door_status = false;
            zabor.SetActive(true);
            GameObject.Find("Player").transform.position = new Vector3(-41.9f, 1.482f, 72.5f);

            KillZombie();
            SpawnZombie();
        }
        else 
        {
            if (zabor.activeSelf)
            {
                zabor.SetActive(false);
            }
            if (!_door_status) 
            {
                if (_door.transform.position.y > -4.0f) 
                {
                    // Sinks the door at 3 units per second until it drops to y -4.
                    _door.transform.position -= new Vector3(0.0f, 3.0f * Time.deltaTime, 0.0f);
                }
                else 
                {
                    _door_status = true;
                }
            }
            _time_wave -= Time.deltaTime;
            _text_wave.text = "TO SURVIVE: " + _time_wave;
        }
        
    }
}
