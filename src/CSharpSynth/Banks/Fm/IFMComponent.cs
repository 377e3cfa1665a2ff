/*
 * Declares a generic single-argument function delegate and an interface that maps one double to
 * another.
 */
namespace CSharpSynth.Banks.Fm
{
	public delegate TResult Func<in T, out TResult>(T arg);

	public interface IFMComponent
	{
		double doProcess(double value);
	}
}
