namespace Cad.JalneRel
{
	/// <summary>
	/// Result of intersecting two figures: whether they meet, the parameters of the intersection on
	/// both figures and the intersection point (2D or 3D, the other one is null).
	/// </summary>
	public class IntersectionResult
	{
		/// <summary>
		/// No intersection; both points are null and both parameters 0.
		/// </summary>
		public IntersectionResult()
		{
		}

		/// <param name="isIntersecting">Whether the figures intersect.</param>
		/// <param name="lambdaA">Parameter of the intersection on the first figure.</param>
		/// <param name="lambdaB">Parameter of the intersection on the second figure.</param>
		/// <param name="intersection">The 2D intersection point.</param>
		public IntersectionResult(bool isIntersecting, double lambdaA, double lambdaB, Vector2 intersection)
		{
			IsIntersecting = isIntersecting;
			LambdaA = lambdaA;
			LambdaB = lambdaB;
			Intersection2 = intersection;
		}

		/// <param name="isIntersecting">Whether the figures intersect.</param>
		/// <param name="lambdaA">Parameter of the intersection on the first figure.</param>
		/// <param name="lambdaB">Parameter of the intersection on the second figure.</param>
		/// <param name="intersection">The 3D intersection point.</param>
		public IntersectionResult(bool isIntersecting, double lambdaA, double lambdaB, Vector3 intersection)
		{
			IsIntersecting = isIntersecting;
			LambdaA = lambdaA;
			LambdaB = lambdaB;
			Intersection3 = intersection;
		}

		public bool IsIntersecting { get; private set; }

		public double LambdaA { get; private set; }

		public double LambdaB { get; private set; }

		public Vector2 Intersection2 { get; private set; }

		public Vector3 Intersection3 { get; private set; }
	}
}
