using System;
using System.Runtime.Serialization;
using Cad.CyUtil;
using Cad.JalneRel.Geo3D;

namespace Cad.JalneRel.Geo2D
{
    /// <summary>
    /// Specifies a profile of a detal with a origin point.
    /// </summary>
    [Serializable]
    public class Profile2 : IGeo2D, ITransformable, ICloneable, ISerializable
    {
        #region --- fields ---

        /// <summary>
        /// Get the profile as Poly2 object.
        /// </summary>
        public IGeo2D profile;

        /// <summary>
        /// Get the origin point.
        /// </summary>
        public Vector2 origin;

        /// <summary>
        /// Gets/sets an optional object to tag to this shape.
        /// </summary>
        private object tag;

        #endregion --- fields ---

        #region --- construction ---

        /// <summary>
        /// Initializes a new instance of the <see cref="Profile2"/> class.
        /// </summary>
        public Profile2()
        {
            // The default profile is a unit square centered on the origin, which is also the
            // default origin.
            Poly2 profilePoly = new Poly2(4, true);
            profilePoly.AddPoint(new Vector2(-0.5, -0.5));
            profilePoly.AddPoint(new Vector2(-0.5, 0.5));
            profilePoly.AddPoint(new Vector2(0.5, 0.5));
            profilePoly.AddPoint(new Vector2(0.5, -0.5));
            profile = profilePoly;

            origin = new Vector2();
            tag = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Profile2"/> class.
        /// </summary>
        /// <param name="profilePoly">The profile poly.</param>
        public Profile2(Poly2 profilePoly)
        {
            if (profilePoly == null)
            {
                throw new BaseArgumentNullException("profilePoly");
            }
            profile = profilePoly;
            origin = new Vector2();
            tag = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Profile2"/> class.
        /// </summary>
        /// <param name="profilePath">The profile path.</param>
        public Profile2(Path2 profilePath)
        {
            if (profilePath == null)
            {
                throw new BaseArgumentNullException("profilePath");
            }
            profile = profilePath;
            origin = new Vector2();
            tag = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Profile2"/> class using a existing
        /// <see cref="Profile2"/> object.
        /// </summary>
        /// <param name="source">The source.</param>
        public Profile2(Profile2 source)
            : base()
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("srcLine", "Trying to initialize a 'Profile2' object using a null reference.");
            }

            // Clone a poly2 by given type.
            profile = (IGeo2D)source.profile.Clone();

            // Clone origin vector.
            origin = (Vector2)source.origin.Clone();

            // use tag of source
            tag = source.tag;
        }

        #endregion --- construction ---

        #region --- serialization ---

        /// <summary>
        /// Initializes a new instance of the <see cref="Profile2"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
        protected Profile2(SerializationInfo info, StreamingContext context)
        {
            // The tag is not written or read, so it is null after deserialization.
            profile = (IGeo2D)info.GetValue("profile", typeof(IGeo2D));
            origin = (Vector2)info.GetValue("origin", typeof(Vector2));
        }

        #endregion --- serialization ---

        #region --- IGeo2D interface ---

        #region --- ITransform ---

        /// <summary>
        /// Transforms the specified matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        public void Transform(Matrix4 matrix)
        {
            profile.Transform(matrix);
            origin.Transform(matrix);
        }

        #endregion --- ITransform ---

        /// <summary>
        /// Gets the solid bounding box.
        /// </summary>
        public BBox2 GetBBox()
        {
            // Only Path2 and Poly2 profiles give a real box; any other type gives a zero-size box
            // at the origin.
            Path2 path = profile as Path2;
            if (path != null)
            {
                return path.GetBBox();
            }
            else
            {
                Poly2 poly = profile as Poly2;
                if (poly != null)
                {
                    return poly.GetBBox();
                }
            }
            return new BBox2(origin, origin);
        }

        /// <summary>
        /// Moves the object in x- and y-direction.
        /// </summary>
        /// <param name="dx">The value to translate in x-direction.</param>
        /// <param name="dy">The value to translate in y-direction.</param>
        public void Translate(double dx, double dy)
        {
            profile.Translate(dx, dy);
            origin.Translate(dx, dy);
        }

        /// <summary>
        /// Translates the object by the specified vector.
        /// </summary>
        /// <param name="translation">The vector to use for translation.</param>
        public void Translate(Vector2 translation)
        {
            Translate(translation.x, translation.y);
        }

        /// <summary>
        /// Rotates the object with the specified angle in degrees.
        /// </summary>
        /// <param name="angle">The angle in degrees to rotate.</param>
        public void Rotate(double angle)
        {
            Rotate(Vector2.zeroVector, angle);
        }

        /// <summary>
        /// Rotates the object with the specified angle in degrees using the center point of rotation.
        /// </summary>
        /// <param name="angle">The angle in degrees to rotate.</param>
        /// <param name="center">The center point of the rotation.</param>
        public void Rotate(Vector2 center, double angle)
        {
            profile.Rotate(center, angle);
            origin.Rotate(center, angle);
        }

        /// <summary>
        /// Scales the object using the specified vector.
        /// </summary>
        /// <param name="v">The vector to scale in both directions</param>
        public void Scale(Vector2 v)
        {
            Scale(v.x, v.y);
        }

        /// <summary>
        /// Scales the object in x- and y-direction.
        /// </summary>
        /// <param name="sx">The value to scale in x-direction.</param>
        /// <param name="sy">The value to scale in y-direction.</param>
        public void Scale(double sx, double sy)
        {
            profile.Scale(sx, sy);
            origin.Scale(sx, sy);
        }

        /// <summary>
        /// Copies all values from this instance to the specified destination.
        /// </summary>
        /// <param name="destination">The destination where the copy is to be created.</param>
        public void CopyValuesTo(IGeo2D destination)
        {
            if (destination == null)
            {
                throw new BaseArgumentNullException("destination");
            }
            if (destination == this)
            {
                return;
            }
            Profile2 long2Line = destination as Profile2;
            if (long2Line == null)
            {
                throw new BaseArgumentNullException("destination", "Parameter has not the type 'Profile2'.");
            }
            // The values are written into the destination's existing profile and origin objects,
            // so those objects must be of matching types.
            profile.CopyValuesTo(long2Line.profile);
            origin.CopyValuesTo(long2Line.origin);
        }

        /// <summary>
        /// Copies all values from the specified source to this instance.
        /// </summary>
        /// <param name="source">The source to be copied.</param>
        public void CopyValuesFrom(IGeo2D source)
        {
            if (source == null)
            {
                throw new BaseArgumentNullException("source");
            }
            if (source == this)
            {
                return;
            }
            source.CopyValuesTo(this);
        }

        #endregion --- IGeo2D interface ---

        #region --- ICloneable interface ---

        /// <summary>
        /// Creates an exact copy of this <see cref="Profile2"/> object.
        /// </summary>
        /// <returns>The <see cref="Profile2"/> object this method creates, cast as
        /// an object.</returns>
        public virtual object Clone()
        {
            return new Profile2(this);
        }
        #endregion --- ICloneable interface ---

        #region --- ISerializable Members ---

        /// <summary>
        /// Returns all necessary information from this instance.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/>.</param>
        /// <param name="context">The <see cref="StreamingContext"/>.</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("profile", profile);
            info.AddValue("origin", origin);
        }
        #endregion --- ISerializable Members ---


        #region --- properties ---

        /// <summary>
        /// Gets/sets an optinal user defined object to tag to this.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        #endregion --- properties ---


        #region --- methods ---

        #region --- GetPoly2 ---

        /// <summary>
        /// Get the shape of the profile as a poly2 object.
        /// </summary>
        /// <param name="translateByOrigin">translate resulting poly by negative origin vector.</param>
        /// <returns>Returns the profile as poly2 object.</returns>
        public Poly2 GetPoly2(bool translateByOrigin)
        {
            return GetPoly2(translateByOrigin, Util.WindingRule.CounterClockwise);
        }

        /// <summary>
        /// Gets the profile as a poly2 object with an adjustable winding rule.
        /// </summary>
        /// <param name="translateByOrigin">translate resulting poly by negative origin vector.</param>
        /// <param name="windingRule">winding rule for resulting poly.</param>
        /// <returns>Returns the profile as poly2 object, optionally translated and wound along
        /// given winding rule.</returns>
        public Poly2 GetPoly2(bool translateByOrigin, Util.WindingRule windingRule)
        {
            // Returns null when the profile is a Path2 or any other type that is not a Poly2.
            Poly2 poly = profile as Poly2; 
            if (poly == null)
            {
                return null;
            }
            // Works on a copy so that translating and rewinding never change the stored profile.
            Poly2 result = new Poly2(poly);
            if (translateByOrigin)
            {
                // Moving by the negative origin puts the origin at (0, 0); an origin of (2, 3)
                // moves a point at (2, 3) to (0, 0).
                result.Translate(- origin.x, - origin.y);
            }
            result.Winding = windingRule;
            return result;
        }
        #endregion --- GetPoly2 ---

        #region --- GetPoly3 ---

        /// <summary>
        /// Get the shape of the profile as a poly3 object.
        /// </summary>
        /// <param name="translateByOrigin">translate resulting 3D poly by negative origin
        /// vector.</param>
        /// <returns>Returns the profile as poly3 object.</returns>
        public Poly3 GetPoly3(bool translateByOrigin)
        {
            return GetPoly3(translateByOrigin, Util.WindingRule.CounterClockwise);
        }

        /// <summary>
        /// Return the shape of the profile as a poly3 object.
        /// </summary>
        /// <param name="translateByOrigin">translate resulting 3D poly by negative origin
        /// vector.</param>
        /// <param name="windingRule">winding rule for resulting poly.</param>
        /// <returns>Returns the profile as poly3 object, optionally translated and wound along the
        /// given winding rule.</returns>
        public Poly3 GetPoly3(bool translateByOrigin, Util.WindingRule windingRule)
        {
            Poly2 poly = GetPoly2(translateByOrigin, windingRule);
            if (poly == null)
            {
                return null;
            }
            return new Poly3(poly);
        }
        #endregion --- GetPoly3 ---

        #endregion --- methods ---

        #region --- operators ---

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance;
        /// 	otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            Profile2 prof2 = obj as Profile2;
            // The profiles are compared by reference and the origins with Vector2's == operator,
            // so two profiles with equal but separate outlines are not equal.
            return ((prof2 != null) && ((profile == prof2.profile) && (origin == prof2.origin)));
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return (profile.GetHashCode() ^ origin.GetHashCode());
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("Profile2: {0}", profile);
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="profile1">The profile1.</param>
        /// <param name="profile2">The profile2.</param>
        /// <returns></returns>
        public static bool operator ==(Profile2 profile1, Profile2 profile2)
        {
            if (object.ReferenceEquals(profile1,
                profile2))
            {
                return true;
            }
            else if (object.ReferenceEquals(profile1, null) ||
                     object.ReferenceEquals(profile2, null))
            {
                return false;
            }
            return profile1.Equals(profile2);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="profile1">The profile1.</param>
        /// <param name="profile2">The profile2.</param>
        /// <returns></returns>
        public static bool operator !=(Profile2 profile1, Profile2 profile2)
        {
            return !(profile1 == profile2);
        }
        #endregion --- operators ---

    }
}
