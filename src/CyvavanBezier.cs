/*
 * Draws, in the editor and at play time, a chain of quadratic Bézier segments through the
 * positions of this object's children. calculatePoints rebuilds the points array from the children
 * each time it runs, on Awake and on every gizmo draw, giving each point a tangent and a control
 * point. The gizmo pass and the position and rotation helpers then read the segment from point i-1
 * to point i using points[i].controlPoint.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CyvavanBezier : MonoBehaviour {

	public class Point
	{
		public Vector3 point;
		public Vector3 tangent;
		public Vector3 controlPoint;
		public Vector3 up;
		public Vector3 right;
		public Quaternion rotation;
	}


	public Transform target;
	[Range(0,1)]
	public float position;
	Point[] points;

	
	/// <summary>
	/// Midpoint of the two points, pushed by half the difference of their tangents scaled by the
	/// distance between them; equal tangents put the control point at the midpoint, so the segment
	/// is straight.
	/// </summary>
	Vector3 controlPoint(Point from, Point to) 
	{
		return (to.point + from.point) / 2f + (from.tangent - to.tangent) / 2f * (to.point - from.point).magnitude;
	}

	void calculatePoints() 
	{
		// With fewer than two children the entries stay null, which OnDrawGizmos skips; with no
		// children the array is empty.
		points = new Point[transform.childCount];
		if(transform.childCount > 1) 
		{
			for(int i=0;i<points.Length;i++) 
			{
				points[i] = new Point();
				Point p = points[i];

				p.point = transform.GetChild(i).position;
				p.right = transform.GetChild(i).right;
				p.up = transform.GetChild(i).up;
				p.rotation = transform.GetChild(i).rotation;
			}

			for(int i=0;i<points.Length;i++) 
			{
				Point p = points[i];

				if(i==0) 
				{ // first
					p.tangent = (points[i+1].point - p.point).normalized;
					// The first point has no incoming segment; passing p as both ends makes the
					// tangent difference zero, so its control point is its own position.
					p.controlPoint = controlPoint(p, points[i]);
				}
				else if(i == points.Length-1) 
				{ // last
					p.tangent = (p.point - points[i-1].point).normalized;
					p.controlPoint = controlPoint(points[i-1], p);
				}
				else 
				{
					// Interior tangents follow the chord from the previous to the next child.
					p.tangent = (points[i+1].point - points[i-1].point).normalized;
					p.controlPoint = controlPoint(points[i-1], p);
				}
			}
		}
	}

	void OnDrawGizmos()
	{
		// Rebuilt on every draw, so moving a child in the editor updates the curve at once.
		calculatePoints();
		Point prev = null;
		foreach(Point p in points) 
		{
			// With a single child the point is not calculated.
			if(p == null)
				continue;
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(p.point, 0.25f);
			Gizmos.DrawLine(p.point, p.point + p.tangent);

			if(prev != null) 
			{
				Gizmos.color = Color.green;
				Gizmos.DrawLine(prev.point, p.point);

				Vector3 a = prev.point;
				Vector3 b = p.point;
				Vector3 c = p.controlPoint;

				// ti steps by 2 divided by the chord length, about one sphere every two units; a
				// 10-unit chord steps ti by 0.2.
				for(float ti=0f;ti<=1f;ti += 2f/(b-a).magnitude) 
				{
					float i = 1f - ti;
					// Quadratic Bézier in nested form, equal to (1-t)²a + 2t(1-t)c + t²b.
					Vector3 d = (i*a + ti*c)*i + (i*c + ti*b)*ti;
					Gizmos.color = Color.blue;
					Gizmos.DrawSphere(d, 0.5f);
				}
			}



			prev = p;
		}

		foreach(Point p in points) 
		{
			if(p == null)
				continue;
			Gizmos.color = Color.gray;
			Gizmos.DrawSphere(p.controlPoint, 0.25f);

			Gizmos.color = Color.red;
			Gizmos.DrawSphere(p.point,1.25f);
			Gizmos.DrawLine(p.point, p.point + p.tangent*4f);
		}
	}

	void Awake () 
	{
		calculatePoints();
	}

	Point getPointAt(float pos) 
	{
		// Returns the end point of the segment containing pos, found the same way as in
		// posAtPosition.
		float interval = 1f/(points.Length-1);
		int i;
		i = (int)((points.Length-1) * pos);
		// clamp
		i = Mathf.Clamp(i+1, 0, (points.Length-1));
		float r = (pos - (i-1)*interval) / interval;
		return points[i];
	}

	Vector3 posAtPosition(float pos) 
	{
		float interval = 1f/(points.Length-1);
		int i;
		i = (int)((points.Length-1) * pos);
		// clamp
		i = Mathf.Clamp(i+1, 0, (points.Length-1));
		// Segment index and fraction: with 3 points and pos 0.6, (int)(2*0.6) = 1, so i = 2,
		// interval = 0.5 and ut = (0.6 - 0.5) / 0.5 = 0.2; the clamp keeps pos = 1 on the last
		// point.
		float ut = (pos - (i-1)*interval) / interval;

		Vector3 a = points[i-1].point;
		Vector3 b = points[i].point;
		Vector3 c = points[i].controlPoint;

		float u = 1 - ut;
		return (u*a + ut*c)*u + (u*c + ut*b) * ut;
	}

	Quaternion rotAtPosition(float pos) 
	{
		float interval = 1f/(points.Length-1);
		int i;
		i = (int)((points.Length-1) * pos);
		// clamp
		i = Mathf.Clamp(i+1, 0, (points.Length-1));
		float r = (pos - (i-1)*interval) / interval;

		Quaternion a = points[i-1].rotation;
		Quaternion b = points[i].rotation;
		// Blends the two child rotations by the same fraction along the segment.
		return Quaternion.Lerp(a, b, r);
	}

	void Update ()
	{
	}

}
