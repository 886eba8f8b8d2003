namespace Cad.JalneRel
{
	/// <summary>
	/// Represents the result of Text Calculator.
	/// </summary>
	public enum TextCalculatorResult
	{
		/// <summary>
		/// The values have no explicit numbers, so Ok is zero and a new value should go after the
		/// existing ones.
		/// </summary>
		Ok,

		UnknownError,
	}
}
