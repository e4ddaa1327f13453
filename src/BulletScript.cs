/*
 * Gives a bullet a limited lifetime and lets it damage zombies. Start looks up the kill counter
 * text and starts the lifetime timer. On a collision with a living zombie, the bullet subtracts 20
 * hp; a hit that takes hp to zero or below triggers the death sequence and counts a kill. After
 * any collision, the bullet is destroyed at once or after a random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulletScript : MonoBehaviour
{
	[Range(5f, 100f), Tooltip("After how long time should the bullet prefab be destroyed?")]
	public float destroyAfter;

	[Tooltip("If enabled the bullet destroys on impact")]
	public bool destroyOnImpact = false;
	[Tooltip("Minimum time after impact that the bullet is destroyed")]
	public float minDestroyTime;
	[Tooltip("Maximum time after impact that the bullet is destroyed")]
	public float maxDestroyTime;

	[Header("Impact Effect Prefabs")]
	public Transform[] metalImpactPrefabs;
	private Text _text_kills;

	private void Start()
	{
		// Needs an object named Canvas with a child Text_KILLS holding a Text. If either is
		// missing, Start throws before the lifetime timer starts.
		_text_kills = GameObject.Find("Canvas").transform.Find("Text_KILLS").GetComponent<Text>();
		StartCoroutine(DestroyAfter());
	}

	private void OnCollisionEnter(Collision collision)
	{
		print(collision.gameObject.name);
		// Zombies are matched only by instance name; spawned prefab copies carry the "(Clone)"
		// suffix, so a renamed or new zombie prefab must be listed here. A dead one takes no more hits.
		if ((collision.gameObject.name == "ZombieRig(Clone)" || collision.gameObject.name == "ZombieRig_1(Clone)" || collision.gameObject.name == "ZombieRig_2(Clone)" || collision.gameObject.name == "ZombieRig_3(Clone)" || collision.gameObject.name == "ZombieRig_4(Clone)")
			&& collision.gameObject.GetComponent<ZombyController>().hp > 0)
        {
			ContactPoint contact = collision.contacts[0];
			Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 position = contact.point;
			collision.gameObject.GetComponent<ZombyController>().hp -= 20;
			// With 100 hp, the fifth hit lands at 0 and kills. With 30 hp, the second hit reaches
			// -10.
			if(collision.gameObject.GetComponent<ZombyController>().hp <= 0)
            {
				collision.gameObject.GetComponent<Animator>().SetInteger("attack", 0);
				collision.gameObject.GetComponent<Animator>().SetInteger("walking", 0);
				// The integer Random.Range excludes its maximum, so this picks death animation 1
				// to 5.
				collision.gameObject.GetComponent<Animator>().SetInteger("rip", Random.Range(1, 6));
				collision.gameObject.GetComponent<CapsuleCollider>().height = 0.1f;
				collision.gameObject.GetComponent<CapsuleCollider>().radius = 0.2f;
				collision.gameObject.GetComponent<Follow>().rip = true;
				GameObject.Find("GameManager").GetComponent<GameManager>().kills++;
				_text_kills.text = "KILLS: " + GameObject.Find("GameManager").GetComponent<GameManager>().kills;
			}
        }
		if (destroyOnImpact)
		{
			Destroy(gameObject);
		}
		else
		{
			// Each further collision starts another timer, and whichever ends first destroys the
			// bullet.
			StartCoroutine(DestroyTimer());
		}
	}

	IEnumerator DestroyTimer()
	{
		/* Wait */
		yield return new WaitForSeconds(Random.Range(minDestroyTime, maxDestroyTime));
		/* Destroy bullet object */
		Destroy(gameObject);
	}

	IEnumerator DestroyAfter()
	{
		/* Wait */
		yield return new WaitForSeconds(destroyAfter);

		/* Destroy bullet object */
		Destroy(gameObject);
	}
}
