/*
 * Checks that each message key used by the code returns non-blank text from the embedded strings,
 * and that an unknown key returns null.
 */
using Cad.JalneRel;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 17: user messages read from the embedded strings.
	/// </summary>
	public class ResourceTests
	{
		[Fact]
		public void EveryMessageTheCodeAsksForHasTextAndUnknownNamesGiveNull()
		{
			// The keys are passed as the assertion message, so a failure names the missing one.
			string[] names =
			{
				"msgBoxZeroSize", "msgCircleZeroSize", "msgPolyPointsNotCoplanar",
				"msgPolySelfIntersecting", "msgPolyZeroSize", "strUserValidationTitle"
			};
			foreach (string name in names)
				Assert.False(string.IsNullOrWhiteSpace(ResourceHelper.GetString(name)), name);
			Assert.Null(ResourceHelper.GetString("msgNoSuchMessage"));
		}
	}
}
