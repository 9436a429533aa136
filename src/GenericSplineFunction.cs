/*
 * Catmull-Rom curve through the points given to AddPoint, in the order given. Every segment
 * between two points counts SEGMENT_LENGTH units of length whatever its size, so n points give a
 * TotalLength of (n - 1) × 1000 and callers pick the speed by what they pass to Update. Like
 * GenericStrightFunction, Update moves an actual length that loops back to 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenericSplineFunction
{
	private const float SEGMENT_LENGTH = 1000;

	private List<Vector3> points = new List<Vector3>();
	private float actualLength = 0;

	/// <summary>
	/// last marks the final point; the curve is evaluated from the points on demand, so nothing
	/// more has to happen then.
	/// </summary>
	public void AddPoint(Vector3 point, bool last)
	{
		this.points.Add(point);
	}

	public float TotalLength
	{
		get { return this.points.Count > 1 ? (this.points.Count - 1) * SEGMENT_LENGTH : 0; }
	}

	public void Restart()
	{
		this.actualLength = 0;
	}

	/// <summary>
	/// The point at this length along the curve, clamped to its ends. No points give zero, one
	/// point gives that point.
	/// </summary>
	public Vector3 GetPoint(float length)
	{
		if (this.points.Count == 0)
		{
			return Vector3.zero;
		}
		if (this.points.Count == 1)
		{
			return this.points[0];
		}

		length = Mathf.Clamp(length, 0, this.TotalLength);
		int segment = (int)(length / SEGMENT_LENGTH);
		if (segment > this.points.Count - 2)
		{
			segment = this.points.Count - 2;
		}
		float t = (length - segment * SEGMENT_LENGTH) / SEGMENT_LENGTH;

		// The ends repeat their own point as the outer control point.
		Vector3 p0 = this.points[Mathf.Max(segment - 1, 0)];
		Vector3 p1 = this.points[segment];
		Vector3 p2 = this.points[segment + 1];
		Vector3 p3 = this.points[Mathf.Min(segment + 2, this.points.Count - 1)];

		return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
	}

	public Vector3 GetActualPoint()
	{
		return GetPoint(this.actualLength);
	}

	public void Update(float time)
	{
		this.actualLength += time;
		// Loops back to the start one unit before the end, as GenericStrightFunction.Update does.
		if (this.actualLength > this.TotalLength - 1.0f)
		{
			Restart();
		}
	}
}
