/*
 * Runs the player side of a fight. Up attacks and lands a hit unless the shared fighter is
 * defending. Down raises a guard for a limited time. Any frame in which the fighter is in ATTACK
 * outside the guard costs a life.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	private int life;
	private int badGuyLife;
	public FightInstance Level;

	private float protectionUntil;

	// Use this for initialization
	void Start () {
		GetComponent<RagePixelSprite>().PlayNamedAnimation("Idle");	
		
		// Both values come from the square root of difficulty: difficulty 9 gives life 4 -
		// ceil(1.5) = 2 and badGuyLife 3.
		life = 4-(int)Mathf.Ceil(Mathf.Sqrt(Level.Level.Difficulty) / 2f);
		badGuyLife = (int)Mathf.Ceil(Mathf.Sqrt(Level.Level.Difficulty));
	}
	
	// Update is called once per frame
	void Update () {
		// protectionUntil of 0 means no guard. The Idle reset runs once, when a guard expires.
		if (protectionUntil != 0 && Time.time > protectionUntil){
			protectionUntil = 0;
			GetComponent<RagePixelSprite>().PlayNamedAnimation("Idle");
		}
		if (Level.IsSplitJustPressed()) {
			Level.Game.GameManager.Unsplit();
			GetComponentInChildren<ParticleSystem>().Play();
		} if (Level.IsUpJustPressed()){
			GetComponent<RagePixelSprite>().PlayNamedAnimation("Attack");

			// Attacking drops any guard at once.
			protectionUntil = 0f;

			if (!(((Fight)Level.Level).Fighter.Action == Fighter.TypeAction.DEFENSE)){
				if (--badGuyLife == 0){
					Level.UpwardWin(Level.Level.GameManager.GetLevelAfter(Level.Level, true));
					return;
				}
			}
		}
		if (Level.IsDownJustPressed()){
			GetComponent<RagePixelSprite>().PlayNamedAnimation("Defense");
			// The guard lasts 3 s divided by the speed multiplier.
			protectionUntil = Time.time + 3f/Level.SpeedMultiplier;
		}
		if (((Fight)Level.Level).Fighter.Action == Fighter.TypeAction.ATTACK && Time.time > protectionUntil){
			// The loss comes only when life goes below zero, so life 2 survives two hits and loses
			// on the third.
			if (--life < 0){
				Level.UpwardLost();
				return;
			}
		}
	}
}
