/*
 * Records how screens split from one another. Each screen keeps a stack of the child screens it
 * spawned, a dead flag and the orientation for its next split. HasEngendred pushes a child and
 * flips the orientation; Reunification pops the newest child, grows the parent's viewport back
 * over the child's area and destroys the child's object.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class HierarchicalCamera : MonoBehaviour {

	private int profondeur = 0;
	private bool dead;

	private LinkedList<HierarchicalCamera> sons = new LinkedList<HierarchicalCamera> ();

	public bool Reunified{get; private set;}
	public bool NextSplitVertical {get; private set;}


	/// <summary>
	/// A screen can be merged back into its parent only if it is dead, not already merged and has
	/// no children of its own.
	/// </summary>
	public bool CanBeReunificated() {
		return !Reunified && dead && profondeur == 0;
	}

	public bool CanReunificate() {
		// sons.Last is read only once profondeur > 0 has confirmed that there is a child.
		return !Reunified && profondeur > 0 && sons.Last.Value.CanBeReunificated ();
	}

	public void HasEngendred(HierarchicalCamera son) {
		profondeur++;
		sons.AddLast (son);
		NextSplitVertical = !NextSplitVertical;
		son.NextSplitVertical = NextSplitVertical;
	}

	public void Die() {
		dead = true;
	}

	public void Revive() {
		dead = false;
	}

	public HierarchicalCamera Reunification() {
		HierarchicalCamera son = sons.Last.Value;
		sons.RemoveLast ();
		profondeur--;

		Camera sonCam = son.gameObject.GetComponent<Camera> ();

		Camera cam = this.gameObject.GetComponent<Camera> ();
		Rect rectParent = cam.rect;

		Rect sonRect = sonCam.rect;

		Rect newRect;

		// A larger x offset than y offset means the child sat beside the parent, so width doubles
		// from the smaller xMin; otherwise height doubles. For example, parent (0.5, 0, 0.5, 1)
		// and child (0, 0, 0.5, 1) merge into (0, 0, 1, 1).
		if (Mathf.Abs (rectParent.xMin - sonRect.xMin) > Mathf.Abs(rectParent.yMin - sonRect.yMin)) {
			newRect = new Rect(Mathf.Min (rectParent.xMin, sonRect.xMin), rectParent.yMin,
			                   rectParent.width * 2, rectParent.height);
		} else {
			newRect = new Rect(rectParent.xMin, Mathf.Min (rectParent.yMin, sonRect.yMin),
			                   rectParent.width, rectParent.height * 2);
		}

		cam.rect = newRect;

		son.Reunified = true;

		NextSplitVertical = !NextSplitVertical;

		Destroy (son.gameObject);

		return son;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
