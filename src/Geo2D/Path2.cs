using System;
using System.Runtime.Serialization;
using Cad.CyUtil;

namespace Cad.JalneRel.Geo2D {

/// <summary>
/// Represents a path.
/// </summary>
[Serializable]
public class Path2 : IGeo2D, ITransformable, ICloneable, ISerializable
{
	/// <summary>
	/// The origin is the path's first point. Translate, Rotate and Transform move only this point,
	/// because elements are stored relative to it.
	/// </summary>
	private readonly Vector2 origin;
	private readonly Collections.PathElementList elements;
	private bool closed;
	
	/// <summary>
	/// Default constructor.
	/// </summary>
	public Path2()
	{
		origin = new Vector2();
		elements = new Collections.PathElementList();
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="origin">The coordinates of the path origin.</param>
	public Path2(Vector2 origin)
	{
		this.origin = new Vector2();
		this.origin.CopyValuesFrom(origin);
		elements = new Collections.PathElementList();
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="source">The source 2D Path.</param>
	/// <exception cref="BaseArgumentNullException">
	/// Parameter <paramref name="source"/> is a null reference.
	/// </exception>
	public Path2(Path2 source)
	{
		if (source == null)
		{
			throw new BaseArgumentNullException("source");
		}
		this.origin = (Vector2)source.origin.Clone();
		// The element list is deep-copied, so edits to the copy do not reach the source.
		this.elements = source.elements.Copy();
		this.closed = source.closed;
	}

	#region ISerializable Members

	/// <summary>
	/// Constructor. Initializes a new 'Path2' object with the serialized data.
	/// </summary>
	protected Path2(SerializationInfo a, StreamingContext b)
	{
		origin = (Vector2)a.GetValue("Origin", typeof(Vector2));
		elements = (Collections.PathElementList)a.GetValue("Elements", typeof(Collections.PathElementList));
		closed = (bool)a.GetValue("Closed", typeof(bool));
	}
	#endregion

	#region ITransformable Members

	/// <summary>
	/// Transforms the origin of the path by the specified <see cref="Matrix4"/> object.
	/// </summary>
	/// <param name="matrix">A <see cref="Matrix4"/> object used to transform the origin of the path.</param>
	public void Transform(Matrix4 matrix)
	{
		// Only the origin is transformed. The elements are not changed here.
		this.origin.Transform(matrix);
	}
	#endregion

	/// <summary>
	/// Gets information about the 2D bounding-box of the path (the 2D bounding-box of entire space occupied by the path).
	/// </summary>
	/// <returns>Returns a new <see cref="BBox2"/> object initialized with the 2D bounding-box of the path.</returns>
	public BBox2 GetBBox()
	{
		Poly2 poly = this.GetPolygon();
		if (poly == null || !poly.IsValid)
		{
			return new BBox2();
		}
		return poly.GetBBox();
	}

	/// <summary>
	/// Translates the path by the specified amount.
	/// </summary>
	/// <param name="dx">The amount to translate the entity in the x-direction.</param>
	/// <param name="dy">The amount to translate the entity in the y-direction.</param>
	public void Translate(double dx, double dy)
	{
		this.origin.Translate(dx,dy);
	}

	/// <summary>
	/// Translates the path by the specified amount.
	/// </summary>
	/// <param name="translation">Translation amount in x and y directions.</param>
	public void Translate(Vector2 translation)
	{
		this.Translate(translation.x,translation.y);
	}
	
	/// <summary>
	/// Rotates the path origin about the coordinate (0,0).
	/// </summary>
	/// <param name="angle">The rotation angle in radians.</param>
	public void Rotate(double angle)
	{
		this.Rotate(Vector2.zeroVector,angle);
	}

	/// <summary>
	/// Rotates the path origin about a user-specified point.
	/// </summary>
	/// <param name="center">The rotation point by which to rotate the path origin.</param>
	/// <param name="angle">The rotation angle in radians.</param>
	public void Rotate(Vector2 center, double angle)
	{
		this.origin.Rotate(center,angle);
	}

	/// <summary>
	/// Scales the path by specified scale factors.
	/// </summary>
	/// <param name="v">The scale factors for x- and y-direction.</param>
	public void Scale(Vector2 v)
	{
		this.Scale(v.x,v.y);
	}

	/// <summary>
	/// Scales the path by specified scale factors.
	/// </summary>
	/// <param name="sx">The scale factor for x-direction.</param>
	/// <param name="sy">The scale factor for y-direction.</param>
	public void Scale(double sx, double sy)
	{
		// A scale of 1 is skipped. Otherwise the origin and every element are scaled, so the whole
		// shape changes size, unlike rotation.
		if (Util.NearEqual(sx,1.0) && Util.NearEqual(sy,1.0))
		{
			return;
		}

		this.origin.x *= sx;
		this.origin.y *= sy;

		foreach (PathElement e in this.elements)
		{
			e.Scale(sx,sy);
		}
	}

	/// <summary>
	/// Copies the values (coordinates) from this <see cref="Path2"/> object to the target <see cref="Path2"/> object.
	/// </summary>
	/// <param name="destination">The target <see cref="IGeo2D"/> object to which to copy the values.</param>
	/// <exception cref="BaseArgumentNullException">
	/// A null reference is being passed as <paramref name="destination"/> parameter.
	/// </exception>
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

		Path2 pd = destination as Path2;
		if (pd == null)
		{
			throw new BaseArgumentNullException("destination", "Parameter has not the type 'Path2'.");
		}

		this.origin.CopyValuesTo(pd.origin);

		// The destination's elements are replaced with clones so that the two paths never share
		// element objects.
		pd.elements.Clear();
		foreach (PathElement e in this.elements)
		{
			pd.elements.Add((PathElement)e.Clone());
		}

		pd.closed = this.closed;
	}

	/// <summary>
	/// Copies the values (coordinates) from the source <see cref="Path2"/> object to this <see cref="Path2"/> object.
	/// </summary>
	/// <param name="source">The source <see cref="IGeo2D"/> object from which to copy the values.</param>
	/// <exception cref="BaseArgumentNullException">
	/// A null reference is being passed as <paramref name="source"/> parameter.
	/// </exception>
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

	#region ICloneable Members
	
	/// <summary>
	/// Makes an exact copy of 'Path2' object.
	/// </summary>
	/// <returns>A new 'Path2' object that is the exact copy of this derived object.</returns>
	public virtual object Clone()
	{
		return new Path2(this);
	}
	#endregion
	#region ISerializable Members

	/// <summary>
	/// Called to populate a <see cref="SerializationInfo"/> object with the data from this object.
	/// </summary>
	/// <param name="info">The serialization information object to populate with data.</param>
	/// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
	public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("Origin", this.origin);
		info.AddValue("Elements", this.elements);
		info.AddValue("Closed", this.closed);
	}
	#endregion

	#region Public properties

	/// <summary>
	/// Gets a value indicating whether this path is empty. Read-only.
	/// </summary>
	public bool IsEmpty
	{
		get { return elements.Count == 0; }
	}

	/// <summary>
	/// Gets a value indicating whether the path is a closed polygon.
	/// </summary>
	public bool IsClosedPolygon
	{
		// closed is checked as well, because AddPoly with an open polygon also stores a single
		// PathPoly.
		get { return elements.Count == 1 && elements[0] is PathPoly && closed; }
	}

	/// <summary>
	/// Gets a value indicating whether the path is a circle or an ellipse.
	/// </summary>
	public bool IsCircleOrEllipse
	{
		get { return elements.Count == 1 && (elements[0] is PathCircle || elements[0] is PathEllipse); }
	}

	/// <summary>
	/// Gets a value indicating whether the path is a rectangle.
	/// </summary>
	public bool IsRectangle
	{
		get { return elements.Count == 1 && elements[0] is PathRect; }
	}

	/// <summary>
	/// Gets the coordinates of the path origin.
	/// </summary>
	public Vector2 Origin
	{
		get { return origin; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the path is closed.
	/// </summary>
	public bool Closed
	{
		get { return closed; }
		set { closed = value; }
	}
	#endregion

	#region ZOO

	/// <summary>
	/// Clears the path.
	/// </summary>
	public void Clear()
	{
		origin.CopyValuesFrom(Vector2.zeroVector);
		elements.Clear();
		closed = false;
	}

	/// <summary>
	/// Validates the path.
	/// </summary>
	public void Validate()
	{
		foreach (PathElement e in this.elements)
		{
			PathPoly pp = e as PathPoly;
			if (pp != null)
			{
				pp.Validate();
			}
		}
	}

	/// <summary>
	/// Scales the path to the required width and height.
	/// </summary>
	/// <param name="width">The required width.</param>
	/// <param name="height">The required height.</param>
	public void ScaleTo(double width, double height)
	{
		BBox2 bb = this.GetBBox();
		if (bb.IsEmpty)
		{
			return;
		}

		// A zero width or height, as with a straight line, leaves that direction unscaled.
		double sx = Util.NearEqual(bb.Width, 0.0) ? 1.0 : width / bb.Width;
		double sy = Util.NearEqual(bb.Height, 0.0) ? 1.0 : height / bb.Height;
		this.Scale(sx, sy);
	}

	/// <summary>
	/// Adds a standard rectangle.
	/// </summary>
	/// <param name="width">The width of the rectangle.</param>
	/// <param name="height">The height of the rectangle.</param>
	/// <returns>true if successfull; otherwise false.</returns>
	public bool AddRect(double width, double height)
	{
		// The standard closed shapes must be the only element, and adding one closes the path.
		// Further Add calls then return false.
		if (this.elements.Count > 0 || this.closed)
		{
			return false;
		}

		if (this.elements.Add(new PathRect(width, height)) >= 0)
		{
			this.closed = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds a standard circle.
	/// </summary>
	/// <param name="radius">The radius of the circle.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddCircle(double radius)
	{
		return this.AddCircle(radius,32);
	}

	/// <summary>
	/// Adds a standard circle.
	/// </summary>
	/// <param name="radius">The radius of the circle.</param>
	/// <param name="numberOfSegments">The number of segments that represent the circle.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddCircle(double radius, int numberOfSegments)
	{
		if (this.elements.Count > 0 || this.closed)
		{
			return false;
		}

		if (this.elements.Add(new PathCircle(radius,numberOfSegments)) >= 0)
		{
			this.closed = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds a standard ellipse.
	/// </summary>
	/// <param name="radiusX">The x-radius of the ellipse.</param>
	/// <param name="radiusY">The y-radius of the ellipse.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddEllipse(double radiusX, double radiusY)
	{
		return this.AddEllipse(radiusX,radiusY,32);
	}

	/// <summary>
	/// Adds a standard ellipse.
	/// </summary>
	/// <param name="radiusX">The x-radius of the ellipse.</param>
	/// <param name="radiusY">The y-radius of the ellipse.</param>
	/// <param name="numberOfSegments">The number of segments that represent the ellipse.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddEllipse(double radiusX, double radiusY, int numberOfSegments)
	{
		if (this.elements.Count > 0 || this.closed)
		{
			return false;
		}

		if (this.elements.Add(new PathEllipse (radiusX, radiusY, numberOfSegments)) >= 0)
		{
			this.closed = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds a line from start point to end point specified by an angle and a length.
	/// </summary>
	/// <param name="angle">The angle of the line in radians.</param>
	/// <param name="length">The length of the line.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddLine(double angle, double length)
	{
		if (this.closed)
		{
			return false;
		}

		return this.elements.Add(new PathLine(angle,length)) >= 0;
	}

	/// <summary>
	/// Adds an arc with the specified angles and the specified radius.
	/// </summary>
	/// <param name="radius">The radius of the arc.</param>
	/// <param name="startAngle">The start angle of the arc.</param>
	/// <param name="sweepAngle">The sweep angle of the arc.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddArc(double radius, double startAngle, double sweepAngle)
	{
		return this.AddArc(radius,startAngle,sweepAngle,32);
	}

	/// <summary>
	/// Adds an arc with the specified angles and the specified radius.
	/// </summary>
	/// <param name="radius">The radius of the arc.</param>
	/// <param name="startAngle">The start angle of the arc.</param>
	/// <param name="sweepAngle">The sweep angle of the arc.</param>
	/// <param name="numberOfSegments">The number of segments that represent the arc.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddArc(double radius, double startAngle, double sweepAngle, int numberOfSegments)
	{
		if (this.closed)
		{
			return false;
		}
		
		return this.elements.Add(new PathArc(radius, startAngle, sweepAngle, numberOfSegments)) >= 0;
	}

	/// <summary>
	/// Adds a polygon.
	/// </summary>
	/// <param name="polygon">The polygon.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddPoly(Poly2 polygon)
	{
		// A closed polygon must be the only element. An open one may be appended to an open path,
		// and then the path takes over the polygon's closed state.
		if (polygon.Closed)
		{
			if (this.elements.Count > 0 || this.closed)
			{
				return false;
			}
		}
		else
		{
			if (this.closed)
			{
				return false;
			}
		}

		if (this.elements.Add(new PathPoly(polygon)) >= 0)
		{
			this.closed = polygon.Closed;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds a non-standard shape.
	/// </summary>
	/// <param name="shape">The shape.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddShape(Poly2 shape)
	{
		if (this.elements.Count > 0 || this.closed)
		{
			return false;
		}
		if (this.elements.Add(new PathShape(shape)) >= 0)
		{
			this.closed = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds a quadrangle.
	/// </summary>
	/// <param name="quadrangle">The quadrangle.</param>
	/// <returns>True if successfull; otherwise false.</returns>
	public bool AddQuadrangle(Quadrangle2 quadrangle)
	{
		if (this.elements.Count > 0 || this.closed)
		{
			return false;
		}
		if (this.elements.Add(new PathQuadrangle(quadrangle)) >= 0)
		{
			this.closed = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the coordinates of the next plotting point.
	/// </summary>
	/// <returns>A new <see cref="Vector2"/> object initialized with the coordinates of the next plotting point.</returns>
	public Vector2 GetCurrentPosition()
	{
		Vector2 result = null;
		if (this.elements.Count > 0)
		{
			Collections.Vector2List points = new Collections.Vector2List();
			points.Add(this.origin);
			foreach (PathElement e in this.elements)
			{
				// Each element appends its points after the previous end, so the current position
				// is the last point produced. A failing element yields null.
				if (!e.AddPoints(points))
				{
					return null;
				}
			}
			// If no element added a point, the result is null rather than the origin.
			if (points.Count > 1)
			{
				result = new Vector2(points[points.Count - 1]);
			}
		}
		else
		{
			result = new Vector2(origin);
		}
		return result;
	}
	
	/// <summary>
	/// Gets the polygon approximation of the path.
	/// </summary>
	/// <returns>Returns a new <see cref="Poly2"/> object initialized with the coordinates of polygon approximation of the path.</returns>
	public Poly2 GetPolygon()
	{
		Poly2 result = new Poly2();
		result.Closed = closed;

		result.Points.Add(new Vector2(this.origin));

		foreach (PathElement e in this.elements)
		{
			if (!e.AddPoints(result.Points))
			{
				// A failing element yields null, not a partial polygon. GetBBox checks for null
				// before calling poly.IsValid on this result.
				return null;
			}
		}
		return result;
	}

	/// <summary>
	/// Gets the bounding polygon of the path.
	/// </summary>
	/// <returns>Returns a new <see cref="Poly2"/> object initialized with the coordinates of bounding polygon of the path.</returns>
	public Poly2 GetBoundingPolygon()
	{
		Poly2 polygon = this.GetPolygon();
		Poly2 result = new Poly2();
		result.Closed = true;

		result.Points.Add(new Vector2(origin));

		foreach (PathElement e in this.elements)
		{
			// Elements add their bounds using the full polygon approximation computed above.
			if (!e.AddBounds(polygon,result.Points))
			{
				return null;
			}
		}
		return result;
	}

	/// <summary>
	/// Gets the center of the path.
	/// </summary>
	/// <returns>Returns a new <see cref="Vector2"/> object initialized with the coordinates of the center of the path.</returns>
	public Vector2 GetCenter()
	{
		BBox2 bb = GetBBox();
		return new Vector2(
			0.5 * (bb.min.x + bb.max.x),
			0.5 * (bb.min.y + bb.max.y));
	}
	#endregion
}
}
