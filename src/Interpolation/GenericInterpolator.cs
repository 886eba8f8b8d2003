using System;
using System.Collections.Generic;
using Cad.CyUtil;

namespace Cad.JalneRel.Interpolation
{
	/// <summary>
	/// Arithmetic that <see cref="GenericInterpolator{T, TCalculator}"/> needs for a value type T.
	/// Results are new values; the arguments are not changed.
	/// </summary>
	public interface ICalculator<T>
	{
		T Add(T a, T b);
		T Multiply(T a, double factor);
	}

	/// <summary>
	/// Catmull-Rom spline interpolation through a sequence of points of type T.
	/// </summary>
	public class GenericInterpolator<T, TCalculator> where TCalculator : ICalculator<T>, new()
	{
		private readonly TCalculator calc = new TCalculator();

		/// <summary>
		/// True when the point list of a closed curve already ends with a repeat of its first
		/// point. That last point is then not used as a separate loop point, so the curve does
		/// not get a zero-length segment. Only used when interpolating closed curves.
		/// </summary>
		public bool LoopClosed { get; set; }

		/// <summary>
		/// Returns the Catmull-Rom point at parameter t over the whole curve: 0 is the first
		/// point, 1 the end of the last segment, and every segment gets an equal share of t.
		/// A closed curve wraps around, with a closing segment back to the first point; an open
		/// curve repeats its end points as outer neighbours. t is clamped to 0..1.
		/// </summary>
		public T CatmullRom(IList<T> points, double t, bool closed)
		{
			if (points == null)
			{
				throw new BaseArgumentNullException("points");
			}
			int count = points.Count;
			if (count == 0)
			{
				throw new BaseArgumentException("At least one point is required.", "points");
			}

			int loopCount = (closed && LoopClosed && count > 1) ? count - 1 : count;
			int segments = closed ? loopCount : count - 1;
			if (segments < 1)
			{
				// A single point: return a copy of it.
				return calc.Multiply(points[0], 1.0);
			}

			double s = Math.Max(0.0, Math.Min(1.0, t)) * segments;
			int i = Math.Min((int)Math.Floor(s), segments - 1);
			double u = s - i;
			double u2 = u * u;
			double u3 = u2 * u;

			// Catmull-Rom basis weights of the four neighbouring points.
			T result = calc.Multiply(GetPoint(points, i - 1, loopCount, closed), 0.5 * (-u3 + 2.0 * u2 - u));
			result = calc.Add(result, calc.Multiply(GetPoint(points, i, loopCount, closed), 0.5 * (3.0 * u3 - 5.0 * u2 + 2.0)));
			result = calc.Add(result, calc.Multiply(GetPoint(points, i + 1, loopCount, closed), 0.5 * (-3.0 * u3 + 4.0 * u2 + u)));
			result = calc.Add(result, calc.Multiply(GetPoint(points, i + 2, loopCount, closed), 0.5 * (u3 - u2)));
			return result;
		}

		private static T GetPoint(IList<T> points, int index, int loopCount, bool closed)
		{
			if (closed)
			{
				return points[((index % loopCount) + loopCount) % loopCount];
			}
			return points[Math.Max(0, Math.Min(points.Count - 1, index))];
		}
	}
}
