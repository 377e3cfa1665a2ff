using UnityEngine;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using CSharpSynth;
using CSharpSynth.Sequencer;
using CSharpSynth.Synthesis;
using CSharpSynth.Midi;
using CSharpSynth.Effects;

// Script attaché à la Hierarchie qui a l'AudioListener
// comprenant un synthé légèrement customisé d'après l'exemple de http://www.codeproject.com/Articles/726090/Csharp-MIDI-Synthesizer-Stream-Considering-Realtim
[RequireComponent(typeof(AudioSource))]
public class Synth : MonoBehaviour
{
	/// <summary>
	/// A Note is one pitch in the 30-step loop. It sounds only while its registration count is
	/// positive.
	/// </summary>
	public class Note
	{
		public readonly int note;
		public readonly int instrument;
		public readonly int channel;
		public readonly int duration;
		
		private int registration;
		public readonly int when;
		private bool playing;

		public Note(int channel, int note, int instrument, int when, int duration)
		{
			this.channel = channel;
			this.note = note;
			this.instrument = instrument;
			this.when = when;
			this.duration = duration;
			this.registration = 0;
			this.playing = false;
		}

		/// <summary>
		/// NoteOff is sent only if Play actually sent NoteOn.
		/// </summary>
		internal void Stop(StreamSynthesizer s)
		{
			if(this.playing)
			{
				this.playing = false;
				s.NoteOff(channel, note);
			}
		}

		internal void Play(StreamSynthesizer s)
		{
			if(this.registration > 0)
			{
				this.playing = true;
				s.NoteOn(channel, note, 100, instrument);
			}
		}

		public void Register()
		{
			this.registration ++;
		}

		public void Unregister()
		{
			this.registration --;
		}

	}

	public string bankFilePath;
	public int bufferSize = 1024;
	public int midiNoteVolume = 100;

	//please limit to 0-1
	private float gain = 1;

	private StreamSynthesizer midiStreamSynthesizer;

	//Buffer for the generated Samples
	private float[] sampleBuffer;
	/// <summary>
	/// Pitch offsets added to BASE_NOTE-1, so the values 1 to 11 give MIDI notes 60 to 70.
	/// </summary>
	private int[] NOTES = { 1, 1, 4, 4, 6, 6, 3, 8, 9, 11 };
	private int[] INSTRUMENTS = { 118, 12, 32, 119 };

	private const int MAX_DURATION = 2;
	private const int LOOP_DURATION = 30;
	private const int MINI_GAMES = 4;
	private const int BASE_NOTE = 60;
	private const int NOTE_DURATION = 5;

	private List<Note>[] notesGames;
	private List<Note>[] startNote;
	private List<Note>[] stopNote;

	private int frameAct;

	/// <summary>
	/// If that mini-game's list is empty, the index goes out of range.
	/// </summary>
	public Note GetNote(int miniGame)
	{
		return notesGames[miniGame][Random.Range (0, notesGames[miniGame].Count)];
	}


	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		//Instantiate the synthesizer
		midiStreamSynthesizer = new StreamSynthesizer(44100, 2, bufferSize, 40);

		//Load the bank into the synthesizer
		midiStreamSynthesizer.LoadBank( bankFilePath );

		//initializing the sampleBuffer
		sampleBuffer = new float[midiStreamSynthesizer.BufferSize];

		//enable some parts of Synth (the AudioSource will never be enabled this way)
		gameObject.GetComponent<AudioListener>( ).enabled = true;

		// Each mini-game gets a random melody. A value of 0 in notes marks an empty step.
		int [,] notes = new int[MINI_GAMES, LOOP_DURATION];
		notesGames = new List<Note>[MINI_GAMES];
		for(int game = 0; game < MINI_GAMES; game ++)
		{
			for(int index = 0; index < NOTES.Length; index ++)
			{
				// Each NOTES entry gets up to 100 placement tries; if all fail, the entry is
				// dropped.
				for(int t = 0; t < 100; t++)
				{
					int whe = Random.Range (0, LOOP_DURATION);
					// dur is 2 for a draw of 1 and 1 otherwise. It only bounds whe, and placement
					// always takes two steps.
					int dur = 3-Mathf.CeilToInt(Mathf.Sqrt(Random.Range (1, 5)));
					if(dur + whe >= LOOP_DURATION)
						continue;
					bool isTaken = false;
					for(int i = whe; i < whe + MAX_DURATION; i++)
					{
						if(notes[game,i] != 0)
						{
							isTaken = true;
							break;
						}
					}
					if(isTaken)
						continue;
					for(int g = 0; g < game; g ++)
					{
						for(int i = whe; i < whe + MAX_DURATION; i++)
						{
							// Steps already used by earlier mini-games must be within 3 semitones
							// of this note.
							if(notes[g,i] != 0 && Mathf.Abs(notes[g,i]-NOTES[index]) > 3)
							{
								isTaken = true;
								break;
							}
						}
						if (isTaken)
							break;
					}
					if(isTaken)
						continue;
					for(int i = whe; i < whe + MAX_DURATION; i++)
					{
						notes[game,i] = NOTES[index];
					}
					break;
				}
			}
			notesGames[game] = new List<Note>();
			for(int w = 0; w < LOOP_DURATION; w++)
			{
				if(notes[game,w] != 0)
				{
					int n = notes[game,w];
					int d = 1;
					// d counts the run of equal values starting at w.
					for(; w+d < LOOP_DURATION && notes[game,w+d] == n; d++)
					{}
					notesGames[game].Add(new Note(1,n+BASE_NOTE-1,INSTRUMENTS[game],w,d));
					w += d - 1;
				}
			}
		}
		startNote = new List<Note>[LOOP_DURATION];
		stopNote = new List<Note>[LOOP_DURATION];
		for(int i = 0; i < LOOP_DURATION; i++)
		{
			startNote[i] = new List<Note>();
			stopNote[i] = new List<Note>();
		}
		for(int game = 0; game < MINI_GAMES; game ++)
		{
			for(int i = 0; i < notesGames[game].Count; i++)
			{
				Note n = notesGames[game][i];
				startNote[n.when].Add(n);
				// The stop step wraps, so a note ending at step 30 stops at step 0.
				stopNote[(n.when + n.duration)%LOOP_DURATION].Add(n);
			}
		}
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate()
	{
		// One loop step runs every 5 fixed updates, so a loop is 150 updates. Stops run before
		// starts.
		if(frameAct % NOTE_DURATION == 0)
		{
			int act = frameAct / NOTE_DURATION;
			foreach(Note n in stopNote[act])
			{
				n.Stop(midiStreamSynthesizer);
			}
			
			foreach(Note n in startNote[act])
			{
				n.Play(midiStreamSynthesizer);
			}
		}
		frameAct ++;
		frameAct %= LOOP_DURATION * NOTE_DURATION;
	}

	//audio thread, data is the buffer that must be filled)
	void OnAudioFilterRead(float[] data, int channels)
	{
		//Get the next chunk of samples from the midiStreamSynthesizer
		midiStreamSynthesizer.GetNext(sampleBuffer);
		//completely optional, but shoehorned the gain control into the script as an example..
		for(int i = 0; i < data.Length; i++)
		{
			// data is filled from sampleBuffer, which must hold at least data.Length samples.
			data[i] = sampleBuffer[i] * gain;
		}
	}
}
