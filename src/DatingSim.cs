/*
 * Sets up a question-and-answer level. On start it draws a fixed set of questions from the QCM
 * pool, and each instance it creates gets its own girl object, which reads those shared questions
 * by index through GetQuestion and GetQuestionCount.
 */
using UnityEngine;

public class DatingSim : Level {
	public GameObject blondePrefab;

	public GameObject instancePrefab;

	private QCM.QCMQuestion[] questions;

	public override void Start ()
	{
		base.Start();

		// The offset grows with Z, so levels with different Z sit apart: Z = 2 moves this level up
		// by 1040.
		transform.position += new Vector3(0f,1000+Z*20);

		// Integer division adds one question per five difficulty: difficulty 0 to 4 gives 3
		// questions, and 10 gives 5.
		questions = new QCM.QCMQuestion[3+Difficulty/5];
		for (int i=0; i<questions.Length; i++){
			questions[i] = QCM.Instance.GetQuestion(Difficulty);
		}
	}

	public override LevelInstance CreateInstance (Camera camera)
	{
		GameObject go = (GameObject)GameObject.Instantiate(instancePrefab);
		DatingSimInstance inst = go.GetComponent<DatingSimInstance>();

		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(0f,0f,0f);
		
		inst.Level = this;
		inst.Camera = camera;
		inst.Girl = (GameObject)GameObject.Instantiate(blondePrefab, new Vector3(go.transform.position.x, go.transform.position.y, Z), Quaternion.identity);
		inst.Girl.gameObject.transform.parent = go.transform;
		inst.Girl.GetComponent<Girl>().Level = inst;
		
		return inst;
	}

	public QCM.QCMQuestion GetQuestion(int id){
		return questions[id];
	}
	public int GetQuestionCount(){
		return questions.Length;
	}
}
