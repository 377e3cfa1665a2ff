/*
 * Holds a single shared set of run statistics. It counts completed levels, keeps the highest
 * difficulty and the most screens as maxima, and sums two separate time totals. Reset zeroes every
 * field.
 */
using UnityEngine;

public class Score
{
	/// <summary>
	/// The private constructor makes Instance the only object of this class.
	/// </summary>
	private Score() {}
	public static readonly Score  Instance = new Score();

	public float seconds = 0;
	public float totalSeconds = 0;
	public int maxScreens = 0;
	public int difficulteMax = 0;
	public int totalLevels = 0;
	

	public void Reset()
	{
		seconds = 0;
		totalSeconds = 0;
		maxScreens = 0;
		difficulteMax = 0;
		totalLevels = 0;
	}
	
	public void LevelCompleted(int difficulte)
	{
		totalLevels ++;
		if(difficulte > difficulteMax)
		{
			difficulteMax = difficulte;
		}
	}
		
	public void AddTotalTime(float time)
	{
		totalSeconds += time;
	}
	
	public void AddManagerTime(float time)
	{
		seconds += time;
	}
	
	public void NumberScreens(int screens)
	{
		if(screens > maxScreens)
		{
			maxScreens = screens;
		}
	}
}
