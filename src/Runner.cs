/*
 * Procedurally builds a runner level from Difficulty, then spawns playable instances of it. Start
 * lays out middle*2 columns of ground lanes. Each column adds one lane, growing 20 units up and 20
 * down, and every lane except the lowest gets random obstacles. From the middle column on, those
 * lanes may end in a door or a wall. Finally it frames the whole area with deadly strips.
 * CreateInstance attaches a RunnerInstance and a fresh character at (64, 64).
 */
using UnityEngine;

public class Runner : Level {

	private const int DistanceY = 40;
	private const int DistanceX = 20;

	private const int LargeurX = 51;

	public GameObject characterPrefab;
	public GameObject groundPrefab;
	public GameObject obstaclePrefab;
	public GameObject doorPrefab;
	public GameObject obstacleDeLaMortPrefab;
	public GameObject instancePrefab;
	
	private Rect groundBounds = new Rect(0, 0, 16, 9); 
	private Rect obstacleBounds = new Rect(3, 3, 11, 11);
	private Rect doorBounds = new Rect(3, 0, 11, 16);

	public override void Start ()
	{
		base.Start ();

		// Difficulty 4 gives a square root of 2, middle 3, six columns, and step counts drawn from
		// 4 to 6, because the integer Random.Range excludes its upper bound.
		float SqrtDifficulty = Mathf.Sqrt(Difficulty);
		int middle = Mathf.CeilToInt(SqrtDifficulty)+1;
		int [] steps = new int[middle*2];

		for(int i = 0; i < steps.Length; i++)
		{
			steps[i] = Random.Range((2+Mathf.FloorToInt(SqrtDifficulty)), (3 + Difficulty));
		}
		// Difficulty / 10 is integer division here, so proba1 stays at 1/1.2, a 1/6 obstacle
		// chance per step, until Difficulty reaches 10.
		float proba1 = 1f / (Difficulty / 10 + 1.2f);
		float prob11 = 1f / (SqrtDifficulty / 10f + 0.9f);
		float prob1 = 1f / (SqrtDifficulty / 100f + 0.99f);
		float probsh = SqrtDifficulty / 25f;

		int up = 64;
		int down = up + DistanceY;
		int left = 64;

		for(int i = 0, l = middle*2; i < l; i++)
		{
			// In column 0 this is 1, so no special end obstacle can appear there. It falls to 1/2,
			// 1/3 and so on in later columns.
			float probaSpecial = 1f / (i+1);

			// Column i has i+2 lanes spaced 40 apart. Column 0 spans y 64 to 104, and column 1
			// spans y 44 to 124.
			for(int y = up; y <= down; y += DistanceY)
			{
				CreateGround(new Rect(left, y-9, (steps[i]+2) * LargeurX, 9));

				CreateObstacle(new Rect(left-2, y-7, 7, 5));
				if(Random.value > prob11)
					CreateObstacle(new Rect(left+2, y-DistanceX, 11, 11));


				if(y != down)
				{
					for(int j = 0; j < steps[i]; j++)
					{
						if(Random.value > proba1)
						{
							if(Random.value > prob1)
							{
								CreateObstacle(new Rect(left+LargeurX*(j+1)+DistanceX, y, 11, 16));
							}
							else if(Random.value < 0.5f)
							{
								CreateObstacle(new Rect(left+LargeurX*(j+1)+DistanceX, y, 11, 11));
							}
							else
							{
								CreateObstacle(new Rect(left+LargeurX*(j+1)+DistanceX, y+5, 11, 11));
							}
						}
					}
				
					// The door chance grows through the later columns. With middle 3, it is 1/3 in
					// column 3, 2/3 in column 4, and certain in column 5, so each non-bottom lane
					// of the last column ends in a door or a wall.
					if(i >= middle && Random.value < ((float)(i+1 - middle) / middle))
					{
						if(Random.value < probsh)
						{
							CreateObstacle(new Rect(left+LargeurX*(steps[i]+2)-DistanceX, y+4, 11, 20));
						}
						else
						{
							CreateDoor(new Rect(left+LargeurX*(steps[i]+2)-DistanceX, y, 16, 16));
							CreateObstacle(new Rect(left+LargeurX*(steps[i]+2), y+4, 11, 20));
						}
					}
					else if(Random.value > probaSpecial && Random.value > probaSpecial)
					{
						if(Random.value > 0.5f)
						{
							CreateObstacle(new Rect(left+LargeurX*(steps[i]+2), y+15, 5, 5));
						}
						else
						{
							CreateObstacle(new Rect(left+LargeurX*(steps[i]+2), y-7, 5, 11));
						}
					}
				}
			}
			// The next column starts after this column's ground plus a gap of 20, and its lanes
			// spread 20 further up and down.
			left += (steps[i]+2) * LargeurX + DistanceX;
			up -= DistanceX;
			down += DistanceX;
		}

		// These three deadly strips sit 80 beyond the lowest-y lane, beyond the highest-y lane,
		// and past the last column.
		CreateObstacleDeLaMort(new Rect(64, up-80-9, left+60, 9));
		CreateObstacleDeLaMort(new Rect(64, down+80, left+60, 9));
		CreateObstacleDeLaMort(new Rect(left+64+60, up-80, 9, down-up+160));
	}
	

	private void CreateGround(Rect bounds)
	{
		CreatePrefab(groundPrefab, bounds, groundBounds);
	}
		
	private void CreateObstacle(Rect bounds)
	{
		CreatePrefab(obstaclePrefab, bounds, obstacleBounds);
	}
	
	private void CreateObstacleDeLaMort(Rect bounds)
	{
		CreatePrefab(obstacleDeLaMortPrefab, bounds, obstacleBounds);
	}
	
	private void CreateDoor(Rect bounds)
	{
		CreatePrefab(doorPrefab, bounds, doorBounds);
	}

	/// <summary>
	/// Stretches the prefab so that its native rectangle realBounds maps onto bounds. For example,
	/// a ground 306 wide from 16-wide native bounds gets scaleX 19.125. The position then subtracts
	/// the scaled native offset, so the native corner lands at the bounds minimum.
	/// </summary>
	private void CreatePrefab(GameObject prefab, Rect bounds, Rect realBounds)
	{
		float scaleX = bounds.width / realBounds.width;
		float scaleY = bounds.height / realBounds.height;

		GameObject groundGO = (GameObject) Instantiate(prefab, new Vector3(bounds.xMin-realBounds.xMin*scaleX,
		                                                                   bounds.yMin-realBounds.yMin*scaleY,
		                                                                   Z),
		                                               Quaternion.identity);
		
		groundGO.transform.parent = gameObject.transform;

		groundGO.transform.localScale = new Vector3(scaleX, scaleY, 1);
	}

	public override LevelInstance CreateInstance (Camera camera)
	{
		GameObject GO = (GameObject) Instantiate(instancePrefab);

		RunnerInstance Level = GO.GetComponent<RunnerInstance>();

		GO.transform.parent = gameObject.transform;
		
		Level.Level = this;
		Level.Camera = camera;
		Level.Character = (GameObject) Instantiate(characterPrefab, new Vector3(64, 64, Z), Quaternion.identity);
		Level.Character.gameObject.transform.parent = GO.transform;
		Level.Character.GetComponent<Character>().Level = Level;

		return Level;
	}
}
