/*
 * Builds two-answer questions from a fixed pool. Each Question holds lists of bad, good and choice
 * answers, and at construction one random choice answer becomes the correct one. ChooseAnswers
 * draws a pair according to difficulty and wraps it in a QCMQuestion, which randomly decides which
 * answer shows as Up. GetQuestion picks a pool entry at random on each call, so one level can
 * repeat a question.
 */
using UnityEngine;

public class QCM {
	public static readonly QCM Instance= new QCM();

	public class Question{
		private string question;
		private string[] badAnswers;
		private string[] goodAnswers;
		private string[] choiceAnswers;
		private int goodChoice;

		public Question(string question, string[] badAnswers, string[] goodAnswers, string[] choiceAnswers){
			this.question = question;
			this.badAnswers = badAnswers;
			this.goodAnswers = goodAnswers;
			this.choiceAnswers = choiceAnswers;

			// goodChoice is set once per pool entry, when the static instance is built, and stays
			// 0 when there are no choice answers.
			if (choiceAnswers.Length>0)
				goodChoice = Random.Range(0, choiceAnswers.Length);
		}

		public QCMQuestion ChooseAnswers (int difficulty)
		{
			// First tries a pair of two bad answers, built with canWin false so that neither side
			// counts as correct. The chance is sqrt(difficulty)/100, so difficulty 25 gives 5%.
			// The pair is forced when only bad answers exist.
			if (badAnswers.Length > 1){
				if (Random.value <= Mathf.Sqrt(difficulty) / 100f || (goodAnswers.Length == 0 && choiceAnswers.Length == 0)){
					int a = Random.Range(0, badAnswers.Length);
					// b is drawn from 1 to n-1 and lowered by one when it is at or below a, so it
					// lands on each index other than a equally. For example, n = 2 and a = 1 give
					// b = 0.
					int b = Random.Range(1, badAnswers.Length);
					if (b <= a)
						b--;
					return new QCMQuestion(question, badAnswers[a], badAnswers[b], false);
				}
			}
			if (goodAnswers.Length > 1){
				// The chance is 0.15 + sqrt(difficulty)/15, so difficulty 9 gives 35%. After the
				// swap, a always holds the higher index, so the later entry in goodAnswers is the
				// correct one.
				if (Random.value <= 0.15f + (Mathf.Sqrt(difficulty) / 15f) || (badAnswers.Length == 0 && choiceAnswers.Length == 0)){
					int a = Random.Range(0, goodAnswers.Length);
					int b = Random.Range(1, goodAnswers.Length);
					if (b <= a)
						b--;
					else {
						int t = a;
						a = b;
						b = t;
					}
					return new QCMQuestion(question, goodAnswers[b], goodAnswers[a]);
				}
			}
			if (choiceAnswers.Length > 1){
				// Pairs the correct choice with another choice. The chance is 0.1 +
				// sqrt(difficulty)/20, so difficulty 16 gives 30%.
				if (Random.value <= 0.1f + (Mathf.Sqrt(difficulty) / 20f) || (badAnswers.Length == 0 && goodAnswers.Length == 0)){
					int k = Random.Range(1, choiceAnswers.Length);
					if (k <= goodChoice)
						k--;
					return new QCMQuestion(question, choiceAnswers[k], choiceAnswers[goodChoice]);
				}
			}

			// Fallbacks used when none of the pairs above was taken.
			if (choiceAnswers.Length == 0){
				return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], goodAnswers[Random.Range(0,goodAnswers.Length)]);
			} else if (badAnswers.Length == 0){
				int k = Random.Range(0, choiceAnswers.Length);
				// A random choice is drawn. If it is the correct one it becomes Good against a
				// good answer. Otherwise the good answer is the correct side.
				if (k == goodChoice)
					return new QCMQuestion(question, goodAnswers[Random.Range(0,goodAnswers.Length)], choiceAnswers[k]);
				else
					return new QCMQuestion(question, choiceAnswers[k], goodAnswers[Random.Range(0,goodAnswers.Length)]);
			} else if (goodAnswers.Length == 0){
				// With no good answers, this rarely gives a trap pair of a bad answer and a wrong
				// choice. Otherwise the bad answer faces the correct choice.
				if (Random.value <= Mathf.Sqrt(difficulty) / 100f){
					int k = Random.Range(1, choiceAnswers.Length);
					if (k <= goodChoice)
						k--;
					return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], choiceAnswers[k], false);
				} else {
					return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], choiceAnswers[goodChoice]);
				}
			} else {
				if (Random.value <= Mathf.Sqrt(difficulty) / 100f){
					int k = Random.Range(1, choiceAnswers.Length);
					if (k <= goodChoice)
						k--;
					return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], choiceAnswers[k],false);
				} else if (Random.value <= 0.33f){
					return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], goodAnswers[Random.Range(0,goodAnswers.Length)]);
				} else if (Random.value <= 0.5f){
					return new QCMQuestion(question, badAnswers[Random.Range(0,badAnswers.Length)], choiceAnswers[goodChoice]);
				} else {
					int k = Random.Range(0, choiceAnswers.Length);
					if (k == goodChoice)
						return new QCMQuestion(question, goodAnswers[Random.Range(0,goodAnswers.Length)], choiceAnswers[k]);
					else
						return new QCMQuestion(question, choiceAnswers[k], goodAnswers[Random.Range(0,goodAnswers.Length)]);
				}
			}
		}
	}

	/// <summary>
	/// Holds one question and its answer pair. IsReverse decides whether Good shows as Up or Down,
	/// and the correctness flags follow Good's position. When CanWin is false, both flags are
	/// false.
	/// </summary>
	public class QCMQuestion{
		public readonly string Question;
		private readonly string Bad;
		private readonly string Good;
		private readonly bool CanWin;
		private readonly bool IsReverse;

		public QCMQuestion(string question, string bad, string good){
			this.Question = question;
			this.Bad = bad;
			this.Good = good;
			this.CanWin = true;
			this.IsReverse = Random.value < 0.5f;
		}

		public QCMQuestion(string question, string bad, string good, bool canWin){
			this.Question = question;
			this.Bad = bad;
			this.Good = good;
			this.CanWin = canWin;
			this.IsReverse = Random.value < 0.5f;
		}

		public string UpAnswer {
			get {
				return IsReverse ? Bad : Good;
			}
		}
		public string DownAnswer {
			get {
				return IsReverse ? Good : Bad;
			}
		}
		public bool UpAnswerCorrect {
			get {
				return CanWin && !IsReverse;
			}
		}
		public bool DownAnswerCorrect {
			get {
				return CanWin && IsReverse;
			}
		}
	}

	/// <summary>
	/// Entries with empty lists rely on the forced conditions and fallbacks in ChooseAnswers. The
	/// entry with only choice answers always takes the choice pair. Entries with no choice answers
	/// end in the bad-versus-good fallback.
	/// </summary>
	Question[] questions = new Question[] {
		new Question("Do you love me?", new string[]{"Erk!", "No."}, new string[]{"I don t know.", "Yes.", "I will love you forever!"}, new string[]{"I love you as much\nas video games!", "I love you as much\nas beer!", "I love you as much\nas raping babies!"}),
		new Question("When is my birthday?", new string[]{"February 30th", "Jenuador 1st"}, new string[]{"I don t know.", "I don't need a birthday\nto give you this!"}, new string[]{"March 14th", "November 28th", "February 20th", "January 1st"}),
		new Question("What is my favourite number?", new string[]{"F", "Ecuador"}, new string[]{}, new string[]{"42", "Pi"}),
		new Question("Do you find this girl pretty?", new string[]{"Yes.", "No."}, new string[]{"Sorry, I wasn t listening.\nWhat have you said?"}, new string[]{}),
		new Question("Would you still love me\nif I was ugly?", new string[]{"Hell no!"}, new string[]{"Of course!"}, new string[]{}),
		new Question("Would you still love me\nif I was ugly and stupid?", new string[]{}, new string[]{}, new string[]{"Yes.", "No.", "What the heck is\nthis question?"}),
		new Question("Hi, how are you?", new string[]{"I don t talk to\nugly girls, sorry.", "Shut up!"}, new string[]{"Fine, thanks.", "Much better since I saw you!"}, new string[]{}),
	};

	public QCMQuestion GetQuestion (int difficulty){
		// Each call picks a pool entry independently, so the same entry can come up twice.
		return questions[Random.Range(0, questions.Length)].ChooseAnswers(difficulty);
	}
}
