/*
 * Drives the enemy as a timed state machine. Start derives a minimum and a random range for each
 * phase from the square root of difficulty. Update waits until nextTime passes and then moves to
 * the next state, playing its animation. From NOTHING it picks, at even odds, either PREPARATION
 * then ATTACK then RECUPERATION, or DEFENSE, and both paths lead back to NOTHING. Player reads
 * Action to decide whether its hits land and whether it takes damage.
 */
using UnityEngine;

public class Fighter : MonoBehaviour {
	public Fight Fight;

	public enum TypeAction {
		NOTHING, DEFENSE, ATTACK, PREPARATION, RECUPERATION
	};

	private float minDelay;
	private float aleaDelay;

	private float minDef;
	private float aleaDef;

	private float minAttack;
	private float aleaAttack;

	private float minPrep;
	private float aleaPrep;
	private float nextTime;

	public TypeAction Action {get;private set;}

	// Use this for initialization
	void Start () {
		int diff = Fight.Difficulty;
		// Each duration has a floor. For example, difficulty 25 gives a square root of 5, so
		// minDelay is 1.5 and aleaDelay about 2.67. minDelay reaches its 0.5 floor at difficulty
		// 225.
		float sqrtDiff = Mathf.Sqrt(diff);

		// Config temps d'inaction
		minDelay = 2f - sqrtDiff/10f;
		if (minDelay < 0.5f)
			minDelay = 0.5f;
		aleaDelay = 3f - sqrtDiff/15f;
		if (aleaDelay < 0.5f)
			aleaDelay = 0.5f;
		// minAttack and aleaAttack time the RECUPERATION phase that follows an attack.
		minAttack = 1f - sqrtDiff/30f;
		if (minAttack < 0.2f)
			minAttack = 0.2f;
		aleaAttack = 1f - sqrtDiff/30f;
		if (aleaAttack < 0.2f)
			aleaAttack = 0.2f;

		// Config temps de défense
		minDef = 3f - sqrtDiff/10f;
		if (minDef < 0.5f)
			minDef = 0.5f;
		aleaDef = 4f - sqrtDiff/15f;
		if (aleaDef < 0.5f)
			aleaDef = 0.5f;

		// Config temps d'attaque
		minPrep = 1f - sqrtDiff/25f;
		if (minPrep < 0.1f)
			minPrep = 0.1f;
		aleaPrep = 1f - sqrtDiff/25f;
		if (aleaPrep < 0.1f)
			aleaPrep = 0.1f;


		nextTime = Time.time + getAmortizedRandom(minDelay, aleaDelay);
	}

	/// <summary>
	/// Takes whichever of two uniform values lies closer to 0.5, which biases the draw toward the
	/// middle of the range. The result is min + alea * v, divided by the speed multiplier. For
	/// example, min 2, alea 3, v 0.5 and multiplier 1 give 3.5 seconds.
	/// </summary>
	private float getAmortizedRandom (float min, float alea)
	{
		float v0 = Random.value;
		float v1 = Random.value;
		float v;
		v = Mathf.Abs(v0-0.5f) < Mathf.Abs(v1-0.5f) ? v0 : v1;
		return (min + alea * v)/Fight.SpeedMultiplier;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > nextTime){
			switch (Action){
			case TypeAction.ATTACK:
				Action = TypeAction.RECUPERATION;
				nextTime = Time.time + getAmortizedRandom(minAttack, aleaAttack);
				break;
			case TypeAction.RECUPERATION:
				GetComponent<RagePixelSprite>().PlayNamedAnimation("Idle");
				Action = TypeAction.NOTHING;
				nextTime = Time.time + getAmortizedRandom(minDelay, aleaDelay);
				break;
			case TypeAction.PREPARATION:
				GetComponent<RagePixelSprite>().PlayNamedAnimation("Attack");
				// nextTime is not advanced here, so on the next Update, still past the deadline,
				// ATTACK moves straight on to RECUPERATION. ATTACK therefore holds for a single
				// Update, while the Attack animation keeps playing through recovery.
				Action = TypeAction.ATTACK;
				break;
			case TypeAction.DEFENSE:
				GetComponent<RagePixelSprite>().PlayNamedAnimation("Idle");
				Action = TypeAction.NOTHING;
				nextTime = Time.time + getAmortizedRandom(minDelay, aleaDelay);
				break;
			case TypeAction.NOTHING:
				if (Random.value < 0.5f){
					GetComponent<RagePixelSprite>().PlayNamedAnimation("Preparation");
					Action = TypeAction.PREPARATION;
					nextTime = Time.time + getAmortizedRandom(minPrep, aleaPrep);
				} else {
					GetComponent<RagePixelSprite>().PlayNamedAnimation("Defense");
					Action = TypeAction.DEFENSE;
					nextTime = Time.time + getAmortizedRandom(minDef, aleaDef);
				}
				break;
			}
		}
	}
}
