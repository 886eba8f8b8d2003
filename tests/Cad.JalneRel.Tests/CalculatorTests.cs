/*
 * Tests TextCalculator.Calculate and Util.ParseNumericString: valid expressions give status Ok and
 * the value; bad ones give UnknownError and 0.
 */
using Cad.JalneRel;
using Xunit;

namespace Cad.JalneRel.Tests
{
	/// <summary>
	/// Job 1: typed-in values and expressions.
	/// </summary>
	public class CalculatorTests
	{
		[Fact]
		public void ExpressionIsEvaluatedWithPrecedenceAndFunctions()
		{
			// Traced: (3+4)^2 = 49, so ^ binds before * and /; 2*49/7 = 14, plus sqrt(16) = 4
			// gives 18.
			double value = TextCalculator.Calculate("2*(3+4)^2/7 + sqrt(16)", out TextCalculatorResult status);
			Assert.Equal(TextCalculatorResult.Ok, status);
			Assert.Equal(18.0, value, 6);
		}

		/// <summary>
		/// "10-2-3" gives 5 only if subtraction groups left to right; "2,5" reads the comma as a
		/// decimal point.
		/// </summary>
		[Theory]
		[InlineData("10-2-3", 5.0)]
		[InlineData("-3+5", 2.0)]
		[InlineData("cos(0)+sin(0)", 1.0)]
		[InlineData("2,5*2", 5.0)]
		[InlineData("(0-2)^3", -8.0)]
		public void OperatorsAndSignsFollowTheRules(string expression, double expected)
		{
			double value = TextCalculator.Calculate(expression, out TextCalculatorResult status);
			Assert.Equal(TextCalculatorResult.Ok, status);
			Assert.Equal(expected, value, 6);
		}

		[Theory]
		[InlineData("2*(3")]
		[InlineData("abc")]
		public void BadInputReportsAnError(string expression)
		{
			double value = TextCalculator.Calculate(expression, out TextCalculatorResult status);
			Assert.Equal(TextCalculatorResult.UnknownError, status);
			Assert.Equal(0.0, value);
		}

		[Fact]
		public void NumericStringReadsCommaAsPointAndFallsBackToTheCalculator()
		{
			Assert.Equal(1.5, Util.ParseNumericString("1,5"), 10);
			Assert.Equal(7.0, Util.ParseNumericString("3+4"), 10);
			// An unclosed parenthesis and an empty string both give ParseError rather than a
			// number.
			Assert.Equal(Util.ParseError, Util.ParseNumericString("2*(3"));
			Assert.Equal(Util.ParseError, Util.ParseNumericString(""));
		}
	}
}
