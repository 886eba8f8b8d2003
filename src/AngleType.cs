/*
 * Four-member enum; members take implicit values zero through three.
 */
namespace Cad.JalneRel
{
	public enum AngleType
	{
		Horizontal,

		Vertikal,

		Bisecting,

		Common
	}
}
