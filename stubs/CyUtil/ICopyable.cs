// Replacement for part of the Cad.CyUtil utility library, which is not available here:
// only the members this library calls, written from their callers.
namespace Cad.CyUtil
{
	/// <summary>
	/// A type whose values can be copied into and from another instance of the same type.
	/// </summary>
	public interface ICopyable<T>
	{
		void CopyValuesFrom(T source);
		void CopyValuesTo(T target);
	}
}
