/*
 * Binds one camera to one LevelInstance and turns button presses into the input queries instances
 * use. Setting Level ends the previous instance, places the camera in front of the new one and
 * takes a layer from its level. Setting Layer makes the camera render the shared mask plus that
 * layer. Split halves the viewport and gives the other half to a new camera running a cloned
 * instance. One game then counts as the upper half and the other as the lower, and each sees one
 * synthetic press of its own direction. Win only records the next level, and the switch through
 * GameManager runs in a later Update.
 */
using UnityEngine;

public class Game : MonoBehaviour {
	private GameManager _manager;
	/// <summary>
	/// The old manager is unregistered before the new one is registered. Assigning null only
	/// unregisters.
	/// </summary>
	public GameManager GameManager {get{return _manager;} 
		set {
			if (_manager != null)
				_manager.UnregisterGame(this);

			_manager = value;

			if (value != null)
				_manager.RegisterGame(this);
		}
	}

	private int framesSplit = 0;
	private int _layer = 0;

	public int Layer {get{return _layer;} set {
			_layer = value;
			
			// The camera draws the shared bits plus bit value+1. Layer 0 adds mask bit 1, which
			// has value 2.
			gameObject.GetComponent<Camera>().cullingMask = GameManager.BasicCullingMask | 1<<(value+1);
			
			Level.Layer = value;
		}}

	private LevelInstance _level;
	public LevelInstance Level { get {return _level;}
		set {
			if (_level != null)
				_level.End();

			_level = value;
			// value is dereferenced right away, so it must not be null.
			value.Game = this;

			Vector3 pos = value.transform.position;
			// The camera sits 5 units below the level's Z, facing it.
			pos.z = value.Level.Z -5;
			gameObject.transform.position = pos;
			Layer = value.Level.RegisterLevelWithLayer();
		}}

	private bool isUp;
	private bool win = false;
	private Level next;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Score.Instance.AddTotalTime(Time.deltaTime);
		// Split sets framesSplit to 2, and this countdown makes it equal 1 for exactly one frame.
		// That frame is when the queries below report a synthetic press.
		if (framesSplit > 0)
			framesSplit--;
		if (Input.GetButtonDown("Split")) {
			Split();
		}
		if (win) WinNow();
	}

	/** UP **/
	public bool IsUpJustPressed (){
		// On that frame, the upper game reports Up as just pressed and the lower game reports
		// Down.
		return Input.GetButtonDown("Up") || (isUp && framesSplit == 1);
	}
	public bool IsDownJustPressed (){
		return Input.GetButtonDown("Down") || (!isUp && framesSplit == 1);
	}
	public bool IsUpPressed (){
		// Once the countdown ends, holding Split or Recover counts as holding this game's own
		// direction.
		return Input.GetButton("Up") || (isUp && (framesSplit==1 || (framesSplit==0 && (Input.GetButton("Split") || Input.GetButton("Recover")))));
	}
	public bool IsDownPressed (){
		return Input.GetButton("Down") || (!isUp && (framesSplit==1 || (framesSplit==0 && (Input.GetButton("Split") || Input.GetButton("Recover")))));
	}
	public bool IsSplitJustPressed (){
		return framesSplit == 1;
	}
	public bool IsSplitPressed (){
		return framesSplit==1 || (framesSplit==0 && Input.GetButton("Split"));
	}

	public void Split (){
		// Does nothing when the level's HasLayer returns false.
		if (Level.Level.HasLayer()){
			Rect bounds1 = new Rect(camera.rect), bounds2 = new Rect(camera.rect);
			
			bool vertical = camera.gameObject.GetComponent<HierarchicalCamera>().NextSplitVertical;
			if (vertical){
				// bounds1 is this camera's rect and takes the half with the larger coordinate. A
				// vertical split of 0 to 1 leaves this camera on 0.5 to 1 in y and gives the new
				// one 0 to 0.5.
				float yMax = bounds1.yMin + (bounds1.yMax-bounds1.yMin)/2f;
				bounds1.yMin = yMax;
				bounds2.yMax = yMax;
			} else {
				float xMax = bounds1.xMin + (bounds1.xMax-bounds1.xMin)/2f;
				bounds1.xMin = xMax;
				bounds2.xMax = xMax;
			}

			GameObject go = (GameObject)GameObject.Instantiate(GameManager.CameraPrefab);
			camera.gameObject.GetComponent<HierarchicalCamera>().HasEngendred(go.GetComponent<HierarchicalCamera>());
			Split(bounds1, bounds2, true, go.GetComponent<Camera>());
		}
	}

	public void Split(Rect myBounds, Rect otherBounds, bool isMeUp, Camera camera){
		Game other = camera.gameObject.GetComponent<Game>();
		other.GameManager = this.GameManager;
		// Assigning Level also positions the other camera and takes a layer for it through the
		// Level setter.
		other.Level = this.Level.CreateClonedInstance(camera);

		framesSplit = 2;
		other.framesSplit = 2;

		this.isUp = isMeUp;
		other.isUp = !isMeUp;

		gameObject.GetComponent<Camera>().rect = myBounds;
		other.gameObject.GetComponent<Camera>().rect = otherBounds;
	}

	public virtual void OnDestroy (){
		if (Level != null)
			Level.End();
		if (next != null){
			next.UnregisterLevel();
			next = null;
		}
		GameManager = null;
		gameObject.GetComponent<Camera>().cullingMask = 0;
	}

	public void Lost (){
		// Only the Game component is destroyed, not its GameObject. OnDestroy then ends the
		// instance and clears the camera mask.
		Destroy(this);
	}

	public void Win(Level next){
		this.win = true;
		this.next = next;
		// next stays registered from here until WinNow hands it to GameManager. OnDestroy
		// unregisters it if the game goes away first.
		next.RegisterLevel();
	}

	private void WinNow (){
		win = false;
		GameManager.GameWin(this, next);

		next.UnregisterLevel();
		next = null;
	}
}
