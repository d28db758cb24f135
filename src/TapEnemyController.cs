/*
 * Controls an enemy that alternates two hurt animations when hit. On death it launches its
 * rigidbody up and backward, spawns an explosion effect and destroys itself after one second.
 */
using UnityEngine;


public class TapEnemyController : MonoBehaviour
{
	public EnemyModel enemyModel;
	public Animator animator;
	public GameObject fxExplode;
	public bool isStun;
	public bool isFreeze;

	public float animationSpeed = 1f;
	public float explodeForce = 20f;

	private int hurtCount = 0;

	bool isDie = false;

	void Awake()
	{
		// Gravity stays off until Die turns it on, so the enemy holds its position while alive.
		rigidbody.useGravity = false;
	}

	void Start()
	{
		animator.speed = animationSpeed;
	}

	public void Init(EnemyModel enemyModel)
	{
		this.enemyModel = enemyModel;
	}

	public void Hurt()
	{
		if (isStun || isFreeze)
		{
			return;
		}

		hurtCount++;

		// The first hit (count 1) plays isHurt2, the second plays isHurt1, and so on.
		if (hurtCount % 2 == 0)
		{
			animator.SetTrigger("isHurt1");
		}
		else
		{
			animator.SetTrigger("isHurt2");
		}
	}

	public void Die()
	{
		// The guard keeps repeated Die calls from reapplying force or scheduling another
		// explosion.
		if (!isDie)
		{
			animator.SetBool("isDie", true);
			// For example, forward (0,0,1) gives a direction of about (0, 0.707, -0.707).
			Vector3 direction = (Vector3.up - transform.forward).normalized;
			rigidbody.AddForce(direction * explodeForce, ForceMode.VelocityChange);
			rigidbody.useGravity = true;
			isDie = true;
			Invoke("ShowExplode", 1f);
			Destroy(gameObject, 1f);
		}
	}

	public void Vanish()
	{
		Destroy(gameObject);
	}

	void ShowExplode()
	{

		Instantiate(fxExplode, transform.position, transform.rotation);
	}
}
