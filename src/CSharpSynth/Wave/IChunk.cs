/*
 * Declares an interface that reports a chunk's type, identifier and size.
 */
namespace CSharpSynth.Wave
{
	public interface IChunk
	{
		WaveHelper.WaveChunkType GetChunkType();
		string GetChunkId();
		int GetChunkSize();
	}
}
