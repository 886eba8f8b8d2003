namespace Cad.JalneRel
{
	/// <summary>
	/// Defines a generalized interface for types that implement transformation matrices.
	/// </summary>
	public interface ITransformable
	{
		/// <summary>
		/// The object is changed in place by the given matrix.
		/// </summary>
		void Transform(Matrix4 matrix);
	}
}
