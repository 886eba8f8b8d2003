/*
 * Gathers static numeric helpers for the geometry code: angle conversion and normalization,
 * tolerance-based comparison, several rounding rules, random numbers, plane normals and tangents,
 * a point-in-triangle test, ellipse points, sun and moon directions and numeric string parsing.
 * Many members are thin wrappers over System.Math marked for aggressive inlining. Tolerance checks
 * run through NearEqual with EpsDefault or EpsDefaultF, and NormalizeAngle, GetAngleType and
 * RoundUp build on them. GetSunDirection and GetMoonDirection each turn a DateTime into a modified
 * Julian day, derive an equatorial direction and hand it to HorizontalDirection, reducing angles
 * with Fraction along the way. The random helpers share one static Random, and the three
 * interpolators are static instances exposed through properties.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using Cad.JalneRel.Interpolation;

namespace Cad.JalneRel
{
    /// <summary>
    /// Static-only holder: the private constructor prevents instances, and every member is reached
    /// through the class name.
    /// </summary>
    public sealed class Util
    {
        //Kreiszahl PI als double
        public const double PI = 3.141592653589793;
        //Doppelte Kreiszahl 2 x PI als double
        public const double TwoPI = 6.283185307179586;
        //4 x PI als double
        public const double FourPI = 12.566370614359172;
        //PI zum Quadrat
        public const double SquaredPI = 9.8696044010893578481140303011893;
        //Halbe Kreiszahl PI / 2 als double
        public const double HalfPI = 1.5707963267948966;
        //Kleinste Zahl float
        public const float EpsDefaultF = 0.00001f;
        //Kleinste Zahl double
        public const double EpsDefault = 0.00000001;
        //Kleinste Zahl² double
        public const double EpsPow2 = 0.00000000000001;
	    public const double GeoEps2D = 0.00001;
        public const double GeoEps3D = 0.00001;
        //Converts a degree value into its radians equivalent.
        public static double RadiansPerDegree = 0.017453292519943295;
        //Converts a radian value into its degree equivalent.
        public static double DegreesPerRadian = 57.29577951308232;
        //Parserfehlersignalwert
        public const double ParseError = 47114711.47114711;
        //Interpolatoren
        private static readonly GenericInterpolator<double, DoubleCalculator> gg = new GenericInterpolator<double, DoubleCalculator>();
        /// <summary>
        /// gh and gi, like gg, are created once at type initialization and handed out by the
        /// Vector2Interpolator and Vector3Interpolator properties.
        /// </summary>
        private static readonly GenericInterpolator<Vector2, Vector2Calculator> gh = new GenericInterpolator<Vector2, Vector2Calculator>();
        private static readonly GenericInterpolator<Vector3, Vector3Calculator> gi = new GenericInterpolator<Vector3, Vector3Calculator>();

        //Zufallsgenerator
        private static readonly Random gf = new Random();

        //Konstruktor
        private Util() { }

        //Angaben sind in Grad, alle Berechnungen erfolgen aber im Bogenmaß
        // Wandelt Winkel in Bogenmaß
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double DegreesToRadians(double degrees)
        {
            // Multiplies by RadiansPerDegree, e.g. 180 gives PI within floating-point rounding.
            return degrees * RadiansPerDegree;
        }

        // Wandelt Bogenmaß in Grad
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double RadiansToDegrees(double radians)
        {
            return radians * DegreesPerRadian;
        }

        // Sinus des Winkels
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Sin(double angle)
        {
            return Math.Sin(angle);
        }

        // Cosinus des Winkels
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Cos(double angle)
        {
            return Math.Cos(angle);
        }

        // Tangens des Winkels
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Tan(double angle)
        {
            return Math.Tan(angle);
        }

        // Arcussinus - liefert zum angegebenen Wert der Sinusfunktion den zugehörigen Winkel
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ASin(double angle)
        {
            return Math.Asin(angle);
        }

        // Arcuscosinus - liefert zum angegebenen Wert der Cosinusfunktion den zugehörigen Winkel
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double ACos(double angle)
        {
            return Math.Acos(angle);
        }

        // Arcustangens - liefert zum angegebenen Wert der Tangensfunktion den zugehörigen Winkel
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Atan(double tangens)
        {
            return Math.Atan(tangens);
        }

        // Winkel eines Vektors zur X-Achse
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Atan2(double y, double x)
        {
            // Arguments go y first, then x, as in Math.Atan2; the result lies in -PI..PI and
            // accounts for the quadrant.
            return Math.Atan2(y, x);
        }

        // Überladene Funktion Max, liefert den größten Wert
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Max(double value1, double value2)
        {
            return Math.Max(value1, value2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Max(float value1, float value2)
        {
            return Math.Max(value1, value2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Max(int value1, int value2)
        {
            return Math.Max(value1, value2);
        }

        // Überladene Funktion Min, liefert den kleineren Wert
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Min(double value1, double value2)
        {
            return Math.Min(value1, value2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Min(float value1, float value2)
        {
            return Math.Min(value1, value2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Min(int value1, int value2)
        {
            return Math.Min(value1, value2);
        }

        // Beschränkt den angegebenen Wert auf den angegebenen Bereich
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Clamp(int val, int minVal, int maxVal)
        {
            // maxVal is tested first, e.g. Clamp(15, 0, 10) is 10 and Clamp(-3, 0, 10) is 0; if
            // minVal exceeds maxVal, a value above maxVal still returns maxVal.
            if (val > maxVal)
            {
                return maxVal;
            }
            else if (val < minVal)
            {
                return minVal;
            }
            else
            {
                return val;
            }
        }

        // Vergleicht 2 Zahlen
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearEqual(float a, float b)
        {
            // Float comparisons default to EpsDefaultF, a coarser tolerance than the EpsDefault
            // used by the double overloads.
            return NearEqual(a, b, EpsDefaultF);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearEqual(float a, float b, float tolerance)
        {
            // Same inclusive test as the double overload; a NaN operand makes it false.
            if ((Abs((b - a)) <= tolerance))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearEqual(SizeF a, SizeF b)
        {
            // Width and height are compared independently, each with EpsDefaultF, and both must
            // pass.
            return NearEqual(a.Width, b.Width) && NearEqual(a.Height, b.Height);
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearEqual(double a, double b)
        {
            // NormalizeAngle, GetAngleType and RoundUp(double) rely on this default EpsDefault
            // tolerance.
            return NearEqual(a, b, EpsDefault);
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearEqual(double a, double b, double tolerance)
        {
            // The bound is inclusive and the order of a and b does not matter, e.g. 1.0 and
            // 1.000000005 differ by 5e-9 and count as equal at EpsDefault; any NaN operand makes
            // the comparison false.
            if ((Abs((b - a)) <= tolerance))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearZero(double a)
        {
            return NearZero(a, EpsDefault);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool NearZero(double a, double tolerance)
        {
            // Inclusive: a value exactly at plus or minus tolerance counts as zero, while NaN
            // never does.
            if (Abs(a) <= tolerance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Liefert den Kehrwert der Quadratwurzel einer Fließkommazahl
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double InvSqrt(double number)
        {
            // Zero gives positive infinity and a negative number gives NaN, following IEEE
            // division and Math.Sqrt.
            return 1 / Sqrt(number);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Sqrt(float number)
        {
            // Round resolves to the float overload here, snapping the input to the nearest
            // multiple of 0.00001 before the double square root is taken and narrowed back to
            // float.
            return (float)Sqrt(Round(number));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Sqrt(double number)
        {
            return Math.Sqrt(number);
        }

        // Wandelt einen Fließkommazahl incl. ihrem Exponent in ihre Darstellung
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Pow(double x, double y)
        {
            return Math.Pow(x, y);
        }

        // Absolutwert vor einer Fließkommazahl
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int Abs(int val)
        {
            // Math.Abs(int) throws OverflowException for int.MinValue, since its positive
            // counterpart does not fit.
            return Math.Abs(val);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float Abs(float val)
        {
            return Math.Abs(val);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Abs(double val)
        {
            return Math.Abs(val);
        }

        // Normalisert einen Winkel auf den Bereich 0 bis 2π oder 0 bis 360 Grad
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double NormalizeAngle(double angle)
        {
            // Full-turn range, so the result lies in [0, 2π): an angle of exactly 2π comes back as
            // 0.
            return NormalizeAngle(angle, 0.0, TwoPI);
        }

        // Normalisiert einen Winkel auf einen bestimmten Bereich z.B. zwischen 0 und π
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double NormalizeAngle(double angle, double minVal, double maxVal)
        {
            // The loop has no body; its step subtracts whole turns until the angle no longer
            // exceeds maxVal, e.g. 7.0 becomes about 0.7168.
            for (; angle > maxVal; angle -= TwoPI)
                ;
            // Snapping values within EpsDefault of minVal first keeps a tiny negative such as
            // -1e-9 from being pushed up to nearly 2π by the loop below.
            if (NearEqual(angle, minVal))
                angle = minVal;
            // Adds whole turns until the angle reaches minVal, e.g. -1.0 in the default range
            // becomes about 5.2832.
            while (angle < minVal)
            {
                angle += TwoPI;
            }
            // Near the upper bound of a full-turn range the angle folds to minVal, keeping that
            // range half-open; for any other range width it is set to maxVal itself.
            if (NearEqual(angle, maxVal))
            {
                angle = NearEqual(maxVal - minVal, TwoPI) ? minVal : maxVal;
            }
            return angle;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static AngleType GetAngleType(double angle)
        {
            // Normalizing first makes the result independent of whole turns, so -PI/2 and 3PI/2
            // both classify as Vertikal.
            angle = NormalizeAngle(angle);
            // Angles of 0 and PI are Horizontal; every comparison here uses the EpsDefault
            // tolerance.
            if (NearEqual(angle, 0) || NearEqual(angle, PI) || NearEqual(angle, TwoPI))
                return AngleType.Horizontal;
            if (NearEqual(angle, HalfPI) || NearEqual(angle, 3 * HalfPI))
                return AngleType.Vertikal;
            // Odd multiples of PI/4, the diagonals, are Bisecting; anything else falls through to
            // Common.
            if (NearEqual(angle, PI / 4) || NearEqual(angle, 3 * PI / 4) || NearEqual(angle, 5 * PI / 4) || NearEqual(angle, 7 * PI / 4))
                return AngleType.Bisecting;
            return AngleType.Common;
        }

        // Normalisiert einen Index auf den Bereich 0 bis Count
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int NormalizeIndex(int index, int count)
        {
            // Wraps by at most one count, so the input must lie in -count..2*count-1; with count
            // 5, -1 gives 4 and 5 gives 0, but -6 gives -1.
            if (index < 0)
            {
                return index + count;
            }

            if (index >= count)
            {
                return index - count;
            }

            return index;
        }

        // Rundet einen nummerischen Wert auf die angegebene Fließkommastelle
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Round(double number)
        {
            // Default precision is six decimals, with halves rounded away from zero.
            return Round(number, 6);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Round(double number, int digits)
        {
            // MidpointRounding.AwayFromZero makes 2.5 round to 3 and -2.5 to -3 at zero digits,
            // unlike the banker's rounding Math.Round uses by default.
            return Math.Round(number, digits, MidpointRounding.AwayFromZero);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Round(float number)
        {
            // Unlike the double overloads this uses a fixed step of 0.00001 and Math.Floor after
            // adding half a step, so halves go toward positive infinity rather than away from
            // zero; the float is widened to double for the division.
            return Math.Floor((number / 0.00001) + 0.5) * 0.00001;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Round(int number)
        {
            // An int is already whole, so this returns the same value as a double.
            return Round(number, 0);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float RoundF(int number)
        {
            // Returns the int value as a float; RoundUp(float) feeds it a truncated value.
            return unchecked((float)Math.Round((double)number, 0));
        }

        // Rundet einen nummerischen Wert auf die nächste ganze Zahl
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int RoundToInt(double number)
        {
            // Adds plus or minus 0.5 and truncates toward zero, so halves round away from zero:
            // 2.5 gives 3, -2.5 gives -3 and 2.4 gives 2.
            double help = number < 0 ? -0.5 : 0.5;
            return (int)(number + help);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int RoundToInt(float number)
        {
            // Same rule as the double overload, in float arithmetic.
            float help = number < 0 ? -0.5f : 0.5f;
            return (int)(number + help);
        }

        // Ein Parameter in Verbindung mit der Rundung, der für die gewünschte Darstellung der Zeichnungsmaße benötigt wird
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsSignificantDigit(double number, int digit)
        {
            // A digit below one returns false.
            if (digit < 1)
            {
                return false;
            }
            // Rounds to one decimal fewer than the digit tested and takes the remainder; 1.24 with
            // digit 2 gives base 1.2 and remainder about 0.04, which reaches 0.01 and yields true,
            // while 1.204 leaves about 0.004 and yields false.
            double base_ = Round(number, digit - 1);
            double mod = number % base_;
            // help is the smallest remainder that counts, 10 to the power of -digit; for a number
            // of zero the base is zero, the remainder is NaN and every comparison below fails,
            // giving false.
            double help = Pow(0.1, digit);
            // The C# remainder keeps the sign of the dividend, so negative numbers are compared
            // against -help.
            if (number < 0)
            {
                return (NearEqual(mod, -help) || (mod < -help));
            }
            else
            {
                return (NearEqual(mod, help) || (mod > help));
            }
        }

        // Isoliert die Nachkommastellen eines Wertes
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double Fraction(double a)
        {
            // Subtracting the truncated integer leaves the fractional part, and for non-positive
            // input one is added so the result is not negative: 2.75 gives 0.75 and -2.25 gives
            // 0.75, while 0 and negative whole numbers give 1; the astronomy code reduces its
            // cycle counts with it.
            if (a > 0)
            {
                return a - (int)a;
            }
            else
            {
                return a - (int)a + 1;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double RoundUp(double number)
        {
            // Truncation towards zero already rounds negatives up, e.g. −2.5 → −2, so only
            // positives step up by one.
            double result = Round((int)number, 0);
            // 2.3 truncates to 2 and steps up to 3, while 2.0, or anything within EpsDefault of
            // its truncation, stays as it is.
            return NearEqual(result, number) || number < 0 ? result : result + 1;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float RoundUp(float number)
        {
            // Float twin of the double version, using RoundF and the EpsDefaultF tolerance; -1.7
            // truncates to -1 and is returned without a step.
            float result = RoundF((int)number);
            return NearEqual(result, number) || number < 0 ? result : result + 1;
        }

        // Liefert eine Zufallszahl im angegebenen Intervall zurück
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double RangeRandom(double min, double max)
        {
            // Scales a value from UnitRandom into the interval, so the result lies in [min, max);
            // swapped bounds such as min 5, max 1 give a value in (1, 5].
            return ((max - min) * UnitRandom()) + min;
        }

        // Liefert eine Zufallszahl im Bereich 0-1
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double UnitRandom()
        {
            // Random.Next(Int32.MaxValue) returns 0 up to Int32.MaxValue - 1, so the quotient lies
            // in [0, 1) and never reaches 1; every random helper draws from the one static gf
            // instance.
            return gf.Next(Int32.MaxValue) / ((double)Int32.MaxValue);
        }

        // Liefert eine Zufallszahl im Bereich -1 bis 1
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double SymmetricRandom()
        {
            // Maps [0, 1) onto [-1, 1).
            return 2 * UnitRandom() - 1;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector4 CalculateFaceNormal(Vector3 v1, Vector3 v2, Vector3 v3)
        {
            // The unit normal becomes the plane's x, y and z, and w is -n·v1, so n·p + w is zero
            // for every point p in the plane and gives the signed distance for points off it.
            Vector3 n = CalculateBasicFaceNormal(v1, v2, v3);
            return new Vector4(n.x, n.y, n.z, -n.DotProduct(v1));
        }

        //threeToVec4 - Berechnet den Normalenvektor einer Ebene aus 3 Punkten die nicht auf einer Geraden liegen
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 CalculateBasicFaceNormal(Vector3 v1, Vector3 v2, Vector3 v3)
        {
            // The edges from v1 to v2 and from v1 to v3 are crossed in that order, so swapping two
            // vertices flips the normal; collinear points give a zero cross product before
            // normalizing.
            Vector3 cross = (v2 - v1).CrossProduct(v3 - v1);
            cross.Normalize();
            return cross;
        }
        // Berechnet einen Vektor, der die Rotation in der Textur durch 1. und 2. Ableitung berücksichtigt
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 CalculateTangentSpaceVector(Vector3 position1, Vector3 position2, Vector3 position3, double u1, double v1, double u2, double v2, double u3, double v3)
        {
            // side0 runs from position2 to position1 and side1 from position1 to position3; their
            // cross product is the face normal, used only for the handedness check below.
            Vector3 side0 = position1 - position2;
            Vector3 side1 = position3 - position1;
            Vector3 normal = side1.CrossProduct(side0); normal.Normalize();
            double deltaV0 = v1 - v2;
            double deltaV1 = v3 - v1;
            // The tangent combines the two edges weighted by the v differences and the binormal
            // below by the u differences; each is normalized on its own.
            Vector3 tangent = deltaV1 * side0 - deltaV0 * side1; tangent.Normalize();
            double deltaU0 = u1 - u2;
            double deltaU1 = u3 - u1;
            Vector3 binormal = deltaU1 * side0 - deltaU0 * side1; binormal.Normalize();
            // If tangent, binormal and normal form a left-handed triple, both vectors are negated
            // so the returned tangent matches the face orientation; the binormal itself is not
            // returned.
            if (tangent.CrossProduct(binormal).DotProduct(normal) < 0)
            {
                tangent = -tangent; binormal = -binormal;
            }
            return tangent;
        }

        // Prüft ob ein Punkt in einem Dreieck liegt
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool PointInTri2D(double px, double py, double ax, double ay, double bx, double by, double cx, double cy)
        {
            // d1, d2 and d3 are cross products giving the side of edges AB, BC and CA on which the
            // point lies; the point is inside when all three share a sign.
            double d1 = (bx - ax) * (py - by) - (by - ay) * (px - bx);
            // A value of exactly zero counts as positive, so a point on an edge is reported inside
            // only when the other two values are non-negative.
            bool pos1 = d1 >= 0;

            double d2 = (cx - bx) * (py - cy) - (cy - by) * (px - cx);
            bool pos2 = d2 >= 0;

            // Returning as soon as the first two signs differ skips the third cross product.
            if (pos1 != pos2)
            {
                return false;
            }

            double d3 = (ax - cx) * (py - ay) - (ay - cy) * (px - ax);
            bool pos3 = d3 >= 0;

            return !(pos2 != pos3);
        }
        // Berechnet einen Punkt auf einer Ellipse auf einem bestimmten Winkel
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector2 CalculateEllipsePoint(double radiusX, double radiusY, double phi)
        {
            // Uses the polar form of the ellipse: along the ray at angle phi the radius is
            // sqrt(rx²·ry² / (rx²·sin²phi + ry²·cos²phi)), so phi is the direction of the returned
            // point, not the parametric angle.
            Vector2 point = new Vector2();
            double x = radiusX * radiusX;
            double y = radiusY * radiusY;
            double u = Cos(phi);
            double v = Sin(phi);
            double uu = u * u;
            double vv = v * v;
            double radius;

            // With radiusX 2 and radiusY 1, phi 0 gives radius 2 and point (2, 0), and phi PI/2
            // gives radius 1 and point (0, 1); if either radius is zero, radius 1 is used and the
            // point lies on the unit circle.
            if (x > 0 && y > 0)
            {
                radius = Sqrt((x * y) / (x * vv + y * uu));
            }
            else
            {
                radius = 1.0;
            }

            point.x = radius * u;
            point.y = radius * v;
            return point;
        }
        //Solar Calculation

        // Modified Julian day of the date and time, for the sun and moon directions.
        private static double ModifiedJulianDay(DateTime date)
        {
            // January and February count as months 13 and 14 of the previous year, which puts any
            // leap day at the end of the counted year.
            int year = (date.Month <= 2) ? date.Year - 1 : date.Year;
            int month = (date.Month <= 2) ? date.Month + 12 : date.Month;
            // dateNumber packs the calendar date into year, month, day digits so that one
            // comparison picks the leap-day rule for dates up to a fixed cutoff versus later
            // dates.
            double dateNumber = 10000.0 * date.Year + 100.0 * date.Month + date.Day;
            int leapDays = (dateNumber <= 15821004.0) ? ((-2) + ((year + 4716) / 4) - 1179) : ((year / 400) - (year / 100) + (year / 4));

            double modifiedJulianDay = 365.0 * year - 679004.0;
            // The time of day as a fraction of a day, e.g. 18:00:00 gives 0.75.
            double astroTime = ((date.Hour + (double)date.Minute / 60.0 + (double)date.Second / 3600.0) / 24.0);
            // The date's time fields are used as they stand.
            return modifiedJulianDay + leapDays + (int)(30.6001 * (month + 1)) + date.Day + astroTime;
        }

        // Direction to a body at the given equatorial unit vector, seen at the given time from the
        // given longitude and latitude.
        private static Vector3 HorizontalDirection(double modifiedJulianDay, double equatorialX, double equatorialY, double sinDeclination, double longitude, double latitude)
        {
            // The incoming vector has unit length, so the cosine of the declination follows from
            // its sine; the declination is then turned into degrees with the same factor as
            // DegreesPerRadian.
            double cosDeclination = Math.Sqrt(1.0 - sinDeclination * sinDeclination);
            double declination = 57.29577951308232 * Math.Atan(sinDeclination / cosDeclination);
            double rightAscension = 7.639437268410976 * Math.Atan(equatorialY / (equatorialX + cosDeclination));
            // Negative right ascensions are shifted up by 24 so they lie in the same 0..24 range
            // as the local sidereal time they are subtracted from.
            if (rightAscension < 0.0) rightAscension += 24.0;

            // longitude and latitude are taken in radians: longitude is negated and turned into
            // degrees here, while latitude goes straight into Math.Cos and Math.Sin.
            double longitudeWest = -longitude * 360.0 / TwoPI;
            double dayStart = (int)modifiedJulianDay;
            // The int cast truncates toward zero, so a negative day number steps down one to reach
            // the floor; -0.25 gives dayStart -1 and a universal time of 18.
            if (dayStart > modifiedJulianDay) { dayStart -= 1; }
            double universalTime = (modifiedJulianDay - dayStart) * 24.0;
            double centuries = (dayStart - 51544.5) / 36525.0;
            double greenwichSiderealTime = 6.697374558 + (1.0027379093 * universalTime) + ((((0.093104 - (6.2E-06 * centuries)) * centuries) + 8640184.812866) * centuries) / 3600.0;
            // Fraction wraps the local sidereal time into 0..24 before the hour angle is formed;
            // the hour angle and declination are then converted from degrees to radians for the
            // trigonometry below.
            double localSiderealTime = 24.0 * Fraction((greenwichSiderealTime - longitudeWest / 15.0) / 24.0);
            double hourAngle = 15.0 * (localSiderealTime - rightAscension);
            double cosLatitude = Math.Cos(latitude);
            double sinLatitude = Math.Sin(latitude);
            double cos1 = Math.Cos(declination * TwoPI / 360.0);
            double sin1 = Math.Sin(declination * TwoPI / 360.0);
            double cos2 = Math.Cos(hourAngle * TwoPI / 360.0);
            double sin2 = Math.Sin(hourAngle * TwoPI / 360.0);
            // x, y and z give the direction in the local horizontal frame, from which Atan2 finds
            // azimuth and altitude in the correct quadrant.
            double x = cos1 * sinLatitude * cos2 - sin1 * cosLatitude;
            double y = cos1 * sin2;
            double z = cos1 * cosLatitude * cos2 + sin1 * sinLatitude;
            double horizontalSquared = x * x + y * y;

            double azimuth = Math.Atan2(y, x);
            // Azimuth is first wrapped into 0..2π and then reflected as PI minus itself before the
            // vector is built.
            if (azimuth < 0.0) { azimuth += TwoPI; }
            azimuth = PI - azimuth;
            double altitude = Math.Atan2(z, Math.Sqrt(horizontalSquared));
            // z is the sine of the altitude, so it is positive exactly when the altitude is; x and
            // y carry the azimuth scaled by the cosine of the altitude, and Normalized keeps the
            // vector at unit length.
            return new Vector3(-Math.Cos(altitude) * Math.Sin(azimuth), Math.Cos(altitude) * Math.Cos(azimuth), Math.Sin(altitude)).Normalized();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 GetSunDirection(DateTime date, double longitude, double latitude)
        {
            double modifiedJulianDay = ModifiedJulianDay(date);
            // Julian centuries since the epoch 51544.5 in modified Julian days.
            double centuries = (modifiedJulianDay - 51544.5) / 36525.0;

            // Each angle here is a cycle count reduced with Fraction and scaled by TwoPI into
            // radians.
            double meanAnomaly = TwoPI * Fraction(0.993133 + (99.997361 * centuries)); // mean anomaly
            double equationOfCenter = 6893.0 * Math.Sin(meanAnomaly) + 72.0 * Math.Sin(2.0 * meanAnomaly); // "equation of the center"
            double trueLongitude = TwoPI * Fraction(0.7859453 + (meanAnomaly / TwoPI) + ((6191.2 * centuries) + equationOfCenter) / 1296000.0); // true longitude

            double sinAlpha = Math.Sin(trueLongitude); double cosAlpha = Math.Cos(trueLongitude);

            // Only the true longitude feeds the vector handed to HorizontalDirection: its cosine
            // as x, and its sine scaled by two fixed factors as y and as the sine of the
            // declination.
            return HorizontalDirection(modifiedJulianDay, cosAlpha, 0.91748 * sinAlpha, 0.39778 * sinAlpha, longitude, latitude);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector3 GetMoonDirection(DateTime date, double longitude, double latitude)
        {
            // The moon uses the same day number and century count as the sun, then corrects its
            // mean arguments with periodic sine series.
            double modifiedJulianDay = ModifiedJulianDay(date);
            double centuries = (modifiedJulianDay - 51544.5) / 36525.0;

            // meanLongitude stays a fraction of a turn and is only scaled by TwoPI when the
            // ecliptic longitude is formed, while the other mean arguments are turned into radians
            // at once.
            double meanLongitude = Fraction(0.606433 + (1336.855225 * centuries));
            double meanAnomaly = TwoPI * Fraction(0.374897 + (1325.55241 * centuries));
            double meanAnomalySun = TwoPI * Fraction(0.993133 + (99.997361 * centuries));
            double meanElongation = TwoPI * Fraction(0.827361 + (1236.853086 * centuries));
            double argumentOfLatitude = TwoPI * Fraction(0.259086 + (1342.227825 * centuries));
            // The sum of sine terms corrects the mean longitude; it is divided by a fixed factor
            // when added to meanLongitude below and also feeds latitudeArgument.
            double longitudePerturbation = 22640.0 * Math.Sin(meanAnomaly) - 4586.0 * Math.Sin(meanAnomaly - 2.0 * meanElongation) + 2370.0 * Math.Sin(2.0 * meanElongation) + 769.0 * Math.Sin(2.0 * meanAnomaly)
                - 668.0 * Math.Sin(meanAnomalySun) - 412.0 * Math.Sin(2.0 * argumentOfLatitude) - 212.0 * Math.Sin(2.0 * meanAnomaly - 2.0 * meanElongation) - 206.0 * Math.Sin(meanAnomaly + meanAnomalySun - 2.0 * meanElongation)
                + 192.0 * Math.Sin(meanAnomaly + 2.0 * meanElongation) - 165.0 * Math.Sin(meanAnomalySun - 2.0 * meanElongation) - 125.0 * Math.Sin(meanElongation) - 110.0 * Math.Sin(meanAnomaly + meanAnomalySun)
                + 148.0 * Math.Sin(meanAnomaly - meanAnomalySun) - 55.0 * Math.Sin(2.0 * argumentOfLatitude - 2.0 * meanElongation);

            double latitudeArgument = argumentOfLatitude + ((longitudePerturbation + (412.0 * Math.Sin(2.0 * argumentOfLatitude)) + (541.0 * Math.Sin(meanAnomalySun))) / 206264.8062);
            double elongationTerm = argumentOfLatitude - (2.0 * meanElongation);
            double latitudePerturbation = -526.0 * Math.Sin(elongationTerm) + 44.0 * Math.Sin(meanAnomaly + elongationTerm) - 31.0 * Math.Sin(-meanAnomaly + elongationTerm) - 23.0 * Math.Sin(meanAnomalySun + elongationTerm)
                + 11.0 * Math.Sin(-meanAnomalySun + elongationTerm) - 25.0 * Math.Sin(-2.0 * meanAnomaly + argumentOfLatitude) + 21.0 * Math.Sin(-meanAnomaly + argumentOfLatitude);

            double eclipticLongitude = TwoPI * Fraction(meanLongitude + (longitudePerturbation / 1296000.0));
            double eclipticLatitude = ((18520.0 * Math.Sin(latitudeArgument)) + latitudePerturbation) / 206264.8062;

            // x, y and z form the unit vector from ecliptic longitude and latitude; y and z are
            // then mixed by the same two factors GetSunDirection uses, giving the equatorial y and
            // the sine of the declination passed to HorizontalDirection.
            double cosEclipticLatitude = Math.Cos(eclipticLatitude);
            double x = cosEclipticLatitude * Math.Cos(eclipticLongitude);
            double y = cosEclipticLatitude * Math.Sin(eclipticLongitude);
            double z = Math.Sin(eclipticLatitude);

            return HorizontalDirection(modifiedJulianDay, x, 0.91748 * y - 0.39778 * z, 0.39778 * y + 0.91748 * z, longitude, latitude);
        }

        // Wandelt einen Textparameter in eine nummerische Angabe
        // Rückgabewerte: Double (Zahl) oder ParseError
        public static double ParseNumericString(string numericString)
        {
            // Null or empty input returns ParseError at once, without logging.
            if (string.IsNullOrEmpty(numericString))
                return ParseError;
            try
            {
                // Commas become dots so "1,5" parses as 1.5; XmlConvert reads the
                // culture-invariant XML number format whatever the thread culture is.
                double d = System.Xml.XmlConvert.ToDouble(numericString.Replace(',', '.'));
                return d;
            }
            catch (Exception ex)
            {
                // Every failed direct parse is logged, even when the calculator below then
                // succeeds.
                CyUtil.Logging.Log(null, ex);
            }

            // The fallback receives the original string with its commas, and its result counts
            // only when status is Ok; any other status returns ParseError.
            double result = TextCalculator.Calculate(numericString, out TextCalculatorResult status);

            if (status == TextCalculatorResult.Ok)
            {
                return result;
            }
            else
            {
                return ParseError;
            }
        }

        // Interpolatoren-Eigenschaften
        public static GenericInterpolator<double, DoubleCalculator> DoubleInterpolator => gg;

        /// <summary>
        /// Each property returns the same static instance on every call.
        /// </summary>
        public static GenericInterpolator<Vector2, Vector2Calculator> Vector2Interpolator => gh;

        public static GenericInterpolator<Vector3, Vector3Calculator> Vector3Interpolator => gi;

        //Enums
        public enum AxisType
        {
            XAxis = 0,
            YAxis = 1,
            ZAxis = 2
        }
        public enum DropPlane
        {
            PlaneX = 0,
            PlaneY = 1,
            PlaneZ = 2
        }
        public enum PlaneSide
        {
            Coplanar = 0,
            Positive = 1,
            Negative = 2
        }
        public enum PlaneType
        {
            PlaneXY = 0,
            PlaneXZ = 1,
            PlaneYZ = 2,
            PlaneSelf = 3,
        }
        /// <summary>
        /// Values equal the sign they name, so casting -1, 0 or 1 to Sign gives the matching
        /// member.
        /// </summary>
        public enum Sign
        {
            Negative = -1,
            Zero = 0,
            Positive = 1
        }
        /// <summary>
        /// Uses the same -1, 0, 1 values as Sign, so a signed side test can be cast directly.
        /// </summary>
        public enum VectorSide
        {
            //Punkt liegt rechts der Geraden durch die Vektoren
            RightSide = -1,
            //Kollinear
            Collinear = 0,
            //links der Geraden durch die Vektoren
            LeftSide = 1
        }
        /// <summary>
        /// Clockwise and CounterClockwise use -1 and 1 like Sign, with None as 0.
        /// </summary>
        public enum WindingRule
        {
            Clockwise = -1,
            None = 0,
            CounterClockwise = 1
        }
    }
}
