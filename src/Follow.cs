/*
 * Drives one enemy that chases the object named "Player", swaps between walk and attack
 * animations, and deals damage in melee range. Start finds the player, rolls a random attack range
 * and walking animation, and caches the player's transform. Each Update first counts down a delay
 * before root motion is enabled. Then, unless rip is set, it picks walk or attack parameters on
 * the Animator from the distance and the current state, and turns toward the player on the
 * horizontal plane. Damage goes through the player's PlayerManager, whose timer_damage is shared
 * by every enemy hitting that player.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{   
    private float attackSpeed;

    private float attackDistance;

    private float bufferDistance;

    public bool rip;

    /// <summary>
    /// Seconds to wait before the Animator's root motion is switched on; Update counts it down.
    /// </summary>
    private float root_motion_time = 3;

    private bool root_motion = true;

    private GameObject player;

    private Transform playerTransform;

    private Quaternion _lookRotation;

    private Vector3 _direction;

    private void GetPlayerTransform()
    {
        if(player != null)
        {
            playerTransform = player.transform;
        }
        else
        {
            Debug.Log("Player not specified in Inspector");
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player");
        attackSpeed = 1.0f + Random.Range(1.5f, 3f);
        // Float Random.Range includes both ends, so this is 1.5 to 2. The damage check below uses
        // distance <= 2.0f, so that check never fails inside the attack branch.
        attackDistance = 1.0f + Random.Range(0.5f, 1f);
        // Integer Random.Range excludes its upper bound, so this picks one of the walking variants
        // 1 to 5, matching the five "Walking" state names below.
        this.gameObject.GetComponent<Animator>().SetInteger("walking", (Random.Range(1, 6)));
        GetPlayerTransform();
    }

    // Update is called once per frame
    void Update()
    {
        if (root_motion)
        {
            if (root_motion_time > 0)
            {
                root_motion_time -= Time.deltaTime;
            }
            else
            {
                this.gameObject.GetComponent<Animator>().applyRootMotion = true;
                root_motion = false;
            }
        }
        // Computed every frame, even when rip is set, because the root-motion countdown above also
        // runs in that case.
        float distance = Vector3.Distance(playerTransform.position, transform.position); //расчет расстояния

        if (!rip)
        {
            if (distance > attackDistance)
            {
                // Already in a walking state means nothing to change. Otherwise the attack
                // parameter is cleared and a new walking variant is rolled.
                if (this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking1") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking2") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking3") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking4") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking5"))
                {

                }
                else
                {
                    this.gameObject.GetComponent<Animator>().SetInteger("attack", 0);
                    this.gameObject.GetComponent<Animator>().SetInteger("walking", (Random.Range(1, 6)));
                }
            }
            else if ((this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking1") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking2") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking3") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking4") ||
                this.gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Walking5")))
            {
                // Entering range from a walking state stops walking and picks attack variant 1 to
                // 3.
                this.gameObject.GetComponent<Animator>().SetInteger("walking", 0);
                this.gameObject.GetComponent<Animator>().SetInteger("attack", (Random.Range(1, 4)));
                
                if (player.GetComponent<PlayerManager>().timer_damage <= 0 && distance <= 2.0f)
                {
                    // Setting the player's shared timer to one second blocks further hits from any
                    // enemy until PlayerManager counts it back to zero, so each hit costs 5 HP.
                    player.GetComponent<PlayerManager>().timer_damage = 1;
                    player.GetComponent<PlayerManager>().playerHP -= 5;
                }
            }

            // Enemy always followes on player
            _direction = (playerTransform.position - this.transform.position).normalized;
            _lookRotation = Quaternion.LookRotation(_direction);
            // Only the yaw is taken from the look rotation, so the enemy never tilts toward a
            // player above or below it.
            Quaternion ToQuat = Quaternion.Euler(this.transform.rotation.eulerAngles.x, _lookRotation.eulerAngles.y, this.transform.rotation.eulerAngles.z);
            float _trackingSpeed = 3f;
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, ToQuat, Time.deltaTime * _trackingSpeed);
        }
    }
}
