using System;
using Cad.CyUtil;

namespace Cad.JalneRel
{
	/// <summary>
	/// A 4x4 transformation matrix in row-vector convention: a point transforms as p' = p * M and
	/// the translation lives in row 3. Positive rotation angles (radians) turn counter-clockwise
	/// when looking down the axis toward the origin.
	/// </summary>
	[Serializable]
	public class Matrix4
	{
		private readonly double[,] m = new double[4, 4];

		/// <summary>
		/// Creates an identity matrix.
		/// </summary>
		public Matrix4()
		{
			InitIdentity();
		}

		public double this[int row, int col]
		{
			get { return m[row, col]; }
			set { m[row, col] = value; }
		}

		public void CopyValuesFrom(Matrix4 source)
		{
			if (source == null)
				throw new BaseArgumentNullException("source");
			Array.Copy(source.m, m, 16);
		}

		public void InitIdentity()
		{
			Array.Clear(m, 0, 16);
			m[0, 0] = m[1, 1] = m[2, 2] = m[3, 3] = 1.0;
		}

		public void InitTranslated(double dx, double dy, double dz)
		{
			InitIdentity();
			m[3, 0] = dx;
			m[3, 1] = dy;
			m[3, 2] = dz;
		}

		public void InitScaled(double sx, double sy, double sz)
		{
			InitIdentity();
			m[0, 0] = sx;
			m[1, 1] = sy;
			m[2, 2] = sz;
		}

		/// <summary>
		/// Rotation about the x-axis; 90° maps y onto z.
		/// </summary>
		public void InitXRotated(double angle)
		{
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);
			InitIdentity();
			m[1, 1] = c;
			m[1, 2] = s;
			m[2, 1] = -s;
			m[2, 2] = c;
		}

		/// <summary>
		/// Rotation about the y-axis; 90° maps z onto x.
		/// </summary>
		public void InitYRotated(double angle)
		{
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);
			InitIdentity();
			m[0, 0] = c;
			m[0, 2] = -s;
			m[2, 0] = s;
			m[2, 2] = c;
		}

		/// <summary>
		/// Rotation about the z-axis; 90° maps x onto y.
		/// </summary>
		public void InitZRotated(double angle)
		{
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);
			InitIdentity();
			m[0, 0] = c;
			m[0, 1] = s;
			m[1, 0] = -s;
			m[1, 1] = c;
		}

		/// <summary>
		/// Rotation about an axis through the origin.
		/// </summary>
		public void InitAxisRotated(Vector3 axis, double angle)
		{
			if (axis == null)
				throw new BaseArgumentNullException("axis");
			Vector3 k = axis.Normalized();
			if (k.LengthSquared == 0.0)
				throw new BaseArgumentException("The rotation axis must not be the zero vector.", "axis");
			double s = Math.Sin(angle);
			double c = Math.Cos(angle);
			double t = 1.0 - c;
			InitIdentity();
			m[0, 0] = c + t * k.x * k.x;
			m[0, 1] = t * k.x * k.y + s * k.z;
			m[0, 2] = t * k.x * k.z - s * k.y;
			m[1, 0] = t * k.x * k.y - s * k.z;
			m[1, 1] = c + t * k.y * k.y;
			m[1, 2] = t * k.y * k.z + s * k.x;
			m[2, 0] = t * k.x * k.z + s * k.y;
			m[2, 1] = t * k.y * k.z - s * k.x;
			m[2, 2] = c + t * k.z * k.z;
		}

		/// <summary>
		/// The rotation that turns the given coordinate axis onto normal along the shortest way.
		/// Plane.CreateInverseMatrix builds its plane frame from this with the z-axis.
		/// </summary>
		public void InitNormalRotated(Util.AxisType axis, Vector3 normal)
		{
			if (normal == null)
				throw new BaseArgumentNullException("normal");
			Vector3 n = normal.Normalized();
			if (n.LengthSquared == 0.0)
				throw new BaseArgumentException("The normal must not be the zero vector.", "normal");
			int k = (int)axis;
			Vector3 from = new Vector3(k == 0 ? 1 : 0, k == 1 ? 1 : 0, k == 2 ? 1 : 0);
			Vector3 rotAxis = from.CrossProduct(n);
			double sin = rotAxis.Length;
			double cos = from.DotProduct(n);
			if (sin > Util.EpsDefault)
			{
				InitAxisRotated(rotAxis, Math.Atan2(sin, cos));
			}
			else if (cos > 0)
			{
				InitIdentity();
			}
			else
			{
				// Opposite direction: half a turn about the next coordinate axis.
				int next = (k + 1) % 3;
				InitAxisRotated(new Vector3(next == 0 ? 1 : 0, next == 1 ? 1 : 0, next == 2 ? 1 : 0), Math.PI);
			}
		}

		/// <summary>
		/// Reflection at the plane through center whose normal is axis.
		/// </summary>
		public void InitMirrored(Vector3 center, Vector3 axis)
		{
			if (center == null)
				throw new BaseArgumentNullException("center");
			if (axis == null)
				throw new BaseArgumentNullException("axis");
			Vector3 n = axis.Normalized();
			if (n.LengthSquared == 0.0)
				throw new BaseArgumentException("The mirror axis must not be the zero vector.", "axis");
			// p' = p - 2 ((p - center) . n) n
			double[] v = { n.x, n.y, n.z };
			double d = 2.0 * n.DotProduct(center);
			InitIdentity();
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					m[i, j] -= 2.0 * v[i] * v[j];
				m[3, i] = d * v[i];
			}
		}

		/// <summary>
		/// Reflection at the plane.
		/// </summary>
		public void InitMirrored(Plane plane)
		{
			if (plane == null)
				throw new BaseArgumentNullException("plane");
			InitMirrored(plane.Normal * -plane.D, plane.Normal);
		}

		/// <summary>
		/// Sets the matrix that maps local coordinates into the frame with the given origin and
		/// axes (given in world coordinates): p = origin + x * xAxis + y * yAxis + z * zAxis.
		/// </summary>
		public void SetCoordinateSystem(Vector3 origin, Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			if (origin == null)
				throw new BaseArgumentNullException("origin");
			if (xAxis == null)
				throw new BaseArgumentNullException("xAxis");
			if (yAxis == null)
				throw new BaseArgumentNullException("yAxis");
			if (zAxis == null)
				throw new BaseArgumentNullException("zAxis");
			InitIdentity();
			SetRow(0, xAxis);
			SetRow(1, yAxis);
			SetRow(2, zAxis);
			SetRow(3, origin);
		}

		private void SetRow(int row, Vector3 v)
		{
			m[row, 0] = v.x;
			m[row, 1] = v.y;
			m[row, 2] = v.z;
		}

		/// <summary>
		/// this = this * other, so other is applied after this matrix.
		/// </summary>
		public void PostConcat(Matrix4 other)
		{
			if (other == null)
				throw new BaseArgumentNullException("other");
			double[,] r = new double[4, 4];
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					double sum = 0.0;
					for (int k = 0; k < 4; k++)
						sum += m[i, k] * other.m[k, j];
					r[i, j] = sum;
				}
			}
			Array.Copy(r, m, 16);
		}

		/// <summary>
		/// Applies a translation after this matrix.
		/// </summary>
		public void PostTranslate(Vector3 translation)
		{
			if (translation == null)
				throw new BaseArgumentNullException("translation");
			for (int i = 0; i < 4; i++)
			{
				m[i, 0] += m[i, 3] * translation.x;
				m[i, 1] += m[i, 3] * translation.y;
				m[i, 2] += m[i, 3] * translation.z;
			}
		}

		/// <summary>
		/// Returns the inverse as a new matrix (Gauss-Jordan with partial pivoting).
		/// </summary>
		/// <exception cref="BaseInvalidOperationException">When the matrix is singular.</exception>
		public Matrix4 Inverse()
		{
			double[,] a = (double[,])m.Clone();
			Matrix4 result = new Matrix4();
			double[,] b = result.m;
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int row = col + 1; row < 4; row++)
				{
					if (Math.Abs(a[row, col]) > Math.Abs(a[pivot, col]))
						pivot = row;
				}
				if (Math.Abs(a[pivot, col]) < Util.EpsPow2)
					throw new BaseInvalidOperationException("The matrix is singular and has no inverse.");
				if (pivot != col)
				{
					for (int j = 0; j < 4; j++)
					{
						double t = a[col, j]; a[col, j] = a[pivot, j]; a[pivot, j] = t;
						t = b[col, j]; b[col, j] = b[pivot, j]; b[pivot, j] = t;
					}
				}
				double f = 1.0 / a[col, col];
				for (int j = 0; j < 4; j++)
				{
					a[col, j] *= f;
					b[col, j] *= f;
				}
				for (int row = 0; row < 4; row++)
				{
					if (row == col || a[row, col] == 0.0)
						continue;
					double g = a[row, col];
					for (int j = 0; j < 4; j++)
					{
						a[row, j] -= g * a[col, j];
						b[row, j] -= g * b[col, j];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Compares all 16 entries within tolerance.
		/// </summary>
		public bool NearEqual(Matrix4 other, double tolerance)
		{
			if (other == null)
				return false;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					if (!Util.NearEqual(m[i, j], other.m[i, j], tolerance))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Splits an affine matrix into M = SOᵀ * S * SO * R * T (row vectors, applied left to right).
		/// scale gets the factors of S (all negative for a mirroring matrix), translation the row 3,
		/// rotation the angles of R as applied by RotateX, then RotateY, then RotateZ, and
		/// scaleOrientation the angles (same order) of the frame SO the scale acts in; it is zero
		/// when the scale acts along the coordinate axes. Returns false, leaving the vectors
		/// unchanged, for a singular or projective matrix.
		/// </summary>
		public static bool Decompose(Matrix4 matrix, Vector3 scale, Vector3 translation, Vector3 rotation,
			Vector3 scaleOrientation)
		{
			if (matrix == null)
				throw new BaseArgumentNullException("matrix");
			if (scale == null)
				throw new BaseArgumentNullException("scale");
			if (translation == null)
				throw new BaseArgumentNullException("translation");
			if (rotation == null)
				throw new BaseArgumentNullException("rotation");
			if (scaleOrientation == null)
				throw new BaseArgumentNullException("scaleOrientation");
			double[,] a = matrix.m;
			if (!Util.NearZero(a[0, 3]) || !Util.NearZero(a[1, 3]) || !Util.NearZero(a[2, 3]) || !Util.NearEqual(a[3, 3], 1.0))
				return false;
			double det = a[0, 0] * (a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1])
				- a[0, 1] * (a[1, 0] * a[2, 2] - a[1, 2] * a[2, 0])
				+ a[0, 2] * (a[1, 0] * a[2, 1] - a[1, 1] * a[2, 0]);
			if (Math.Abs(det) < Util.EpsPow2)
				return false;

			// The stretch P = SOᵀ S SO is the square root of A Aᵀ; its eigenvectors are the rows of SO.
			double[,] p = new double[3, 3];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					p[i, j] = a[i, 0] * a[j, 0] + a[i, 1] * a[j, 1] + a[i, 2] * a[j, 2];
			}
			double[,] so = EigenSymmetric(p);
			double sign = det < 0 ? -1.0 : 1.0;
			double[] s = new double[3];
			for (int i = 0; i < 3; i++)
				s[i] = sign * Math.Sqrt(p[i, i]);

			// R = P⁻¹ A = SOᵀ S⁻¹ SO A
			double[,] soA = Multiply3(so, a);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					soA[i, j] /= s[i];
			}
			double[,] soT = new double[3, 3];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					soT[i, j] = so[j, i];
			}
			double[,] r = Multiply3(soT, soA);

			scale.x = s[0];
			scale.y = s[1];
			scale.z = s[2];
			translation.x = a[3, 0];
			translation.y = a[3, 1];
			translation.z = a[3, 2];
			EulerAngles(r, rotation);
			EulerAngles(so, scaleOrientation);
			return true;
		}

		private static double[,] Multiply3(double[,] a, double[,] b)
		{
			double[,] r = new double[3, 3];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
					r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j];
			}
			return r;
		}

		/// <summary>
		/// Diagonalizes the symmetric 3x3 matrix in place (Jacobi rotations) and returns the rotation
		/// whose rows are the eigenvectors, so that p = vᵀ diag v. An (almost) diagonal input keeps
		/// the identity.
		/// </summary>
		private static double[,] EigenSymmetric(double[,] p)
		{
			double[,] v = { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } };
			double scale = Math.Abs(p[0, 0]) + Math.Abs(p[1, 1]) + Math.Abs(p[2, 2]);
			for (int sweep = 0; sweep < 50; sweep++)
			{
				double off = Math.Abs(p[0, 1]) + Math.Abs(p[0, 2]) + Math.Abs(p[1, 2]);
				if (off <= 1e-15 * scale)
					break;
				for (int i = 0; i < 2; i++)
				{
					for (int j = i + 1; j < 3; j++)
					{
						if (p[i, j] == 0.0)
							continue;
						double theta = 0.5 * Math.Atan2(2.0 * p[i, j], p[j, j] - p[i, i]);
						double c = Math.Cos(theta);
						double sn = Math.Sin(theta);
						// p = Gᵀ p G with G the rotation in the (i, j) plane; v = Gᵀ v keeps the rows
						// as eigenvectors.
						for (int k = 0; k < 3; k++)
						{
							double pki = p[k, i];
							double pkj = p[k, j];
							p[k, i] = c * pki - sn * pkj;
							p[k, j] = sn * pki + c * pkj;
						}
						for (int k = 0; k < 3; k++)
						{
							double pik = p[i, k];
							double pjk = p[j, k];
							p[i, k] = c * pik - sn * pjk;
							p[j, k] = sn * pik + c * pjk;
						}
						for (int k = 0; k < 3; k++)
						{
							double vik = v[i, k];
							double vjk = v[j, k];
							v[i, k] = c * vik - sn * vjk;
							v[j, k] = sn * vik + c * vjk;
						}
					}
				}
			}
			// A proper rotation is needed for the angles; flipping one eigenvector keeps p = vᵀ diag v.
			double det = v[0, 0] * (v[1, 1] * v[2, 2] - v[1, 2] * v[2, 1])
				- v[0, 1] * (v[1, 0] * v[2, 2] - v[1, 2] * v[2, 0])
				+ v[0, 2] * (v[1, 0] * v[2, 1] - v[1, 1] * v[2, 0]);
			if (det < 0)
			{
				for (int k = 0; k < 3; k++)
					v[2, k] = -v[2, k];
			}
			return v;
		}

		/// <summary>
		/// Angles (x, y, z) of the rotation r = Rx * Ry * Rz; at y = ±90° the z angle is set to 0.
		/// </summary>
		private static void EulerAngles(double[,] r, Vector3 angles)
		{
			double sy = Math.Max(-1.0, Math.Min(1.0, -r[0, 2]));
			angles.y = Math.Asin(sy);
			if (Math.Abs(sy) < 1.0 - Util.EpsDefault)
			{
				angles.x = Math.Atan2(r[1, 2], r[2, 2]);
				angles.z = Math.Atan2(r[0, 1], r[0, 0]);
			}
			else
			{
				angles.x = Math.Atan2(-r[2, 1], r[1, 1]);
				angles.z = 0.0;
			}
		}
	}
}
