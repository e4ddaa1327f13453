using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public float playerHP = 100;

    public float timer_damage;

    private float end = 5;

    private bool end_bl;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        print(playerHP);
        // Maps HP 0 to 100 onto the slider's 0 to 1.
        GameObject.Find("Canvas").transform.Find("slider_hp").GetComponent<UnityEngine.UI.Slider>().value = playerHP / 100;
        // Enemies set this to 1 on each hit. The blood panel stays visible while it is positive.
        if (timer_damage > 0) {
            timer_damage = timer_damage - Time.deltaTime;
            if(!GameObject.Find("Canvas").transform.Find("PanelBlood").gameObject.activeSelf)
            {
                GameObject.Find("Canvas").transform.Find("PanelBlood").gameObject.SetActive(true);
            }
        }
        else 
        {
            if(GameObject.Find("Canvas").transform.Find("PanelBlood").gameObject.activeSelf)
            {
                GameObject.Find("Canvas").transform.Find("PanelBlood").gameObject.SetActive(false);
            }
        }

        // Triggers once HP reaches zero or below. end_bl keeps the panel activation to once.
        if (playerHP <= 0 && !end_bl) {
            GameObject.Find("Canvas").transform.Find("PanelEnd").gameObject.SetActive(true);
            end_bl = true;
        }

        if (end_bl) {
            end -= Time.deltaTime;
            if (end <= 0) {
                // After 5 seconds, reloads by name. The scene must be listed in the build
                // settings.
                UnityEngine.SceneManagement.SceneManager.LoadScene("Castle wireframe");
            }
        }
    }
}
