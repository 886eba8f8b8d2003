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
