/*
 * Runs the dating quiz for one view. It shows a question with an up and a down answer and waits
 * for Up, Down or the timeout. Each answer plays a reaction animation through SetAnim, and Update
 * waits for it to end before losing, winning or showing the next question. A wrong or late answer
 * costs a life. The quiz is won once answered questions plus remaining lives reach the question
 * count: with Lifes 3 and five questions, three correct answers trigger Love and then the win.
 */
using UnityEngine;

public class Girl : MonoBehaviour
{
	public int Lifes = 3;
	public int QuestionAct = 0;

	public DatingSimInstance Level;
	public float AnimDuration = 2f;
	public float endAnimation = 0f;
	public float AnswerTime = 30f;
	public RagePixelSpriteSheet rpss;
	private float timeLife;

	void Start ()
	{
		GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Talk");

		QCM.QCMQuestion question = ((DatingSim)Level.Level).GetQuestion(QuestionAct);
		GetComponentInChildren<TextMesh>().text = question.Question+"\n\n"+question.UpAnswer+"\n\n"+question.DownAnswer;

		// The answer window is AnswerTime divided by the speed multiplier: multiplier 2 gives 15
		// s.
		timeLife = Time.time + AnswerTime / Level.SpeedMultiplier;
	}

	void Update ()
	{
		// endAnimation is above zero only after SetAnim, so during a reaction no input is read.
		if (endAnimation > 0f && Time.time < endAnimation)
			return;
		if (endAnimation > 0f){
			if (Lifes == 0){
				Level.UpwardLost();
				return;
			} else if (QuestionAct + Lifes - 1 == ((DatingSim)Level.Level).GetQuestionCount()) {
				Level.UpwardWin(Level.Level.GameManager.GetLevelAfter(Level.Level, true));
				return;
			} else {
				GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation("Talk");

				QCM.QCMQuestion question = ((DatingSim)Level.Level).GetQuestion(QuestionAct);
				GetComponentInChildren<TextMesh>().text = question.Question+"\n\n"+question.UpAnswer+"\n\n"+question.DownAnswer;

				endAnimation = 0f;
				timeLife = Time.time + AnswerTime / Level.SpeedMultiplier;
			}
		}

		// If the instance's queries pass through Game's, the frame after a split also reports Up
		// on the upper copy and Down on the lower one. The two cloned girls then receive opposite
		// answers.
		if (Level.IsSplitJustPressed()) {
			Level.Game.GameManager.DownRecover();
			GetComponentInChildren<ParticleSystem>().Play();
		}
		if (Level.IsDownJustPressed()) {
			GetComponentInChildren<TextMesh>().text = string.Empty;
			if (((DatingSim)Level.Level).GetQuestion(QuestionAct).DownAnswerCorrect)
				GoodAnswer();
			else
				BadAnswer();
		} else if (Level.IsUpJustPressed()) {
			GetComponentInChildren<TextMesh>().text = string.Empty;
			if (((DatingSim)Level.Level).GetQuestion(QuestionAct).UpAnswerCorrect)
				GoodAnswer();
			else
				BadAnswer();
		} else if (Time.time > timeLife) {
			GetComponentInChildren<TextMesh>().text = string.Empty;
			BadAnswer();
		}
	}

	void SetAnim (string name){
		GetComponentInChildren<RagePixelSprite>().PlayNamedAnimation(name);
		endAnimation = Time.time + AnimDuration / Level.SpeedMultiplier;
	}

	void GoodAnswer(){
		// QuestionAct is compared before it is incremented. With 3 questions and Lifes 3, the
		// first correct answer already gives 0 + 3 = 3, which means Love.
		if (QuestionAct++ + Lifes == ((DatingSim)Level.Level).GetQuestionCount())
			SetAnim("Love");
		else
			SetAnim("Happy");
	}
	void BadAnswer(){
		// A life is lost first. At zero lives the question index is not advanced and Kill plays.
		if (--Lifes == 0)
			SetAnim("Kill");
		else if (QuestionAct++ + Lifes == ((DatingSim)Level.Level).GetQuestionCount())
			SetAnim("Love");
		else
			SetAnim("Angry");
	}
}
