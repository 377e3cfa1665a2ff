// Stand-in for the CSharpSynth library's missing classes, not CSharpSynth's code: the members that Synth.cs and
// IChunk.cs use. The synthesizer hands on to MeltySynth. See README.md.
using MeltySynth;

namespace CSharpSynth.Synthesis
{
	public class StreamSynthesizer
	{
		private readonly int sampleRate;
		private readonly int audioChannels;
		private readonly int bufferSize;
		private readonly int polyphony;
		private readonly float[] left;
		private readonly float[] right;
		private Synthesizer synthesizer;

		public StreamSynthesizer(int sampleRate, int audioChannels, int bufferSize, int polyphony)
		{
			this.sampleRate = sampleRate;
			this.audioChannels = audioChannels;
			this.bufferSize = bufferSize;
			this.polyphony = polyphony;
			left = new float[bufferSize];
			right = new float[bufferSize];
		}

		/// <summary>Samples in one buffer: bufferSize frames of interleaved channels.</summary>
		public int BufferSize
		{
			get { return bufferSize * audioChannels; }
		}

		public void LoadBank(string path)
		{
			synthesizer = new Synthesizer(new SoundFont(path), new SynthesizerSettings(sampleRate) { MaximumPolyphony = polyphony });
		}

		public void GetNext(float[] buffer)
		{
			synthesizer.Render(left, right);
			for (int i = 0; i < bufferSize; i++)
			{
				buffer[i * audioChannels] = left[i];
				if (audioChannels > 1)
					buffer[i * audioChannels + 1] = right[i];
			}
		}

		/// <summary>Selects the program on the channel, then starts the note.</summary>
		public void NoteOn(int channel, int note, int velocity, int program)
		{
			synthesizer.ProcessMidiMessage(channel, 0xC0, program, 0);
			synthesizer.NoteOn(channel, note, velocity);
		}

		public void NoteOff(int channel, int note)
		{
			synthesizer.NoteOff(channel, note);
		}
	}
}

namespace CSharpSynth.Wave
{
	public static class WaveHelper
	{
		public enum WaveChunkType { Master, Format, Fact, Data }
	}
}

// Synth.cs names these namespaces in its using directives.
namespace CSharpSynth.Sequencer
{
}

namespace CSharpSynth.Midi
{
}

namespace CSharpSynth.Effects
{
}
