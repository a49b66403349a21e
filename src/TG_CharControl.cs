/*
 * Times a jump and an attack with countdowns that Update lowers by Time.deltaTime; a jump starts,
 * and counts in the statistics, only from the ground.
 */
using UnityEngine;

public class TG_CharControl : MonoBehaviour
{
	public float jumpDuration = 0.6f;
	public float attackDuration = 0.3f;

	public bool isGrounded = true;
	public bool isAttacking;

	private float jumpTimer;
	private float attackTimer;

	public void JumpUI ()
	{
		if (!isGrounded)
			return;

		isGrounded = false;
		jumpTimer = jumpDuration;

		TG_Statistic.instance.jumpTimes++;
	}

	public void Attack ()
	{
		isAttacking = true;
		attackTimer = attackDuration;
	}

	void Update ()
	{
		if (!isGrounded) {
			jumpTimer -= Time.deltaTime;

			// With jumpDuration 0.6 and a deltaTime of 0.02, the jump lasts about 30 frames.
			if (jumpTimer <= 0f)
				isGrounded = true;
		}

		if (isAttacking) {
			attackTimer -= Time.deltaTime;

			if (attackTimer <= 0f)
				isAttacking = false;
		}
	}
}
