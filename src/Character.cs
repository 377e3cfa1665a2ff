/*
 * Drives the player character in a runner level. Update reads the level's input each frame, starts
 * or ends timed glide and invincibility effects, and swaps the character's box collider shape and
 * sprite animation to match. FixedUpdate applies the physics: it holds a minimum run speed,
 * applies any pending jump impulse, and adds gravity, all scaled by the level's SpeedMultiplier.
 * The Kill overloads and PassThroughTheDoor report loss or a win back to the owning
 * RunnerInstance.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public RunnerInstance Level;
	public float Gravity = -10;
	public float Jump = 20;
	public float Run = 20;
	public float GlideDuration = 5;
	public float InvincibilityDuration = 3;

	public Collider GlideCollider;
	public Collider RunCollider;

	/// <summary>
	/// Set in Update and consumed in FixedUpdate, so each key press applies the impulse in exactly
	/// one physics step.
	/// </summary>
	bool shouldJump = false;
	/// <summary>
	/// Holds 0 while inactive, and otherwise the Time.time at which the effect ends.
	/// </summary>
	float endGlide = 0;
	float endInvincibility = 0;

	// Use this for initialization
	void Start () {
		GlideCollider.gameObject.active = false;
		RunCollider.gameObject.active = false;

		GetComponent<BoxCollider>().center = RunCollider.GetComponent<BoxCollider>().center;
		GetComponent<BoxCollider>().extents = RunCollider.GetComponent<BoxCollider>().extents;

		GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Run");
	}
	
	// Update is called once per frame
	void Update () {
		if(Level.IsSplitJustPressed ())
		{
			// The duration shrinks as speed grows: an InvincibilityDuration of 3 at a multiplier
			// of 1.5 lasts 2 seconds.
			endInvincibility = Time.time + InvincibilityDuration / Level.SpeedMultiplier;
			GetComponentInChildren<RagePixelSprite>().SetTintColor(Color.green);
		}

		if(Level.IsUpJustPressed ())
		{
			shouldJump = true;
			// A jump cancels any glide in progress and restores the running collider.
			endGlide = 0;

			GetComponent<BoxCollider>().center = RunCollider.GetComponent<BoxCollider>().center;
			GetComponent<BoxCollider>().extents = RunCollider.GetComponent<BoxCollider>().extents;

			GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Run");
		}
		
		if(Level.IsDownJustPressed ())
		{
			endGlide = Time.time + GlideDuration / Level.SpeedMultiplier;

			GetComponent<BoxCollider>().center = GlideCollider.GetComponent<BoxCollider>().center;
			GetComponent<BoxCollider>().extents = GlideCollider.GetComponent<BoxCollider>().extents;

			GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Glide");
		}

		// The endGlide > 0 check keeps an inactive timer from firing every frame.
		if(endGlide > 0 && Time.time > endGlide)
		{
			endGlide = 0;

			GetComponent<BoxCollider>().center = RunCollider.GetComponent<BoxCollider>().center;
			GetComponent<BoxCollider>().extents = RunCollider.GetComponent<BoxCollider>().extents;

			GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Run");
		}

		if(endInvincibility > 0 && Time.time > endInvincibility)
		{
			endInvincibility = 0;

			GetComponentInChildren<RagePixelSprite>().SetTintColor(Color.white);
		}
	}

	void FixedUpdate()
	{
		// The tolerance of 1 resets speed only on a real drop. With Run 20 and multiplier 1,
		// velocity is forced back to 20 only when it falls below 19.
		if(rigidbody.velocity.x < Run * Level.SpeedMultiplier - 1)
		{
			Vector3 velocity = rigidbody.velocity;
			velocity.x = Run * Level.SpeedMultiplier;
			rigidbody.velocity = velocity;
		}

		if(shouldJump)
		{
			rigidbody.AddForce(0, Jump * Level.SpeedMultiplier, 0, ForceMode.Impulse);
			shouldJump = false;
		}

		// Gravity scales with the square of the multiplier while the jump scales linearly. At
		// multiplier k, the rise time is divided by k, horizontal speed is multiplied by k, and
		// jump height is unchanged, so each jump covers the same ground, only faster.
		rigidbody.AddForce(0, Gravity * Level.SpeedMultiplier * Level.SpeedMultiplier, 0, ForceMode.Acceleration);
	}

	public void Kill()
	{
		// Ignored while invincible, because endInvincibility is nonzero until it expires.
		if(endInvincibility == 0)
		{
			Level.UpwardLost();
		}
	}

	public void Kill(bool really)
	{
		// When really is true, the kill bypasses invincibility.
		if(really)
		{
			Level.UpwardLost();
		}
		else
		{
			Kill ();
		}
	}

	public void PassThroughTheDoor(Level next)
	{
		Level.UpwardWin(next);
	}
}
