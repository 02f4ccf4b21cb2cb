/*
 * Prepared templates and the points of the current stroke live in static state. Init must run
 * first, because Normalize reads the set's sizes; it prepares every template that has two or more
 * points. AddPoint collects screen points. Recognize takes those points, reports their bounds and
 * end-to-end direction, and compares the normalised stroke with every template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stroke recogniser over the templates of a GestureSet. A stroke and each template are resampled to
/// ResampleSize points, turned to their indicative angle when rotationInvariant, scaled to ScaleSize
/// and centred; the template at the smallest mean point distance (dynamic time warping when
/// UseDymanicTimeWarp) wins, unless that distance exceeds RejectionWindow, then no glyph is named.
/// </summary>
public static class HyperGlyph
{
	private static GestureSet m_Set;
	/// <summary>
	/// Name and normalised points of each usable template, in set order. On equal distances the
	/// earlier template wins, since only a strictly smaller distance replaces the best.
	/// </summary>
	private static List<KeyValuePair<string, Vector2[]>> m_Templates = new List<KeyValuePair<string, Vector2[]>>();
	private static List<Vector2> m_Points = new List<Vector2>();

	public static void Init(GestureSet set)
	{
		m_Set = set;
		m_Templates.Clear();
		m_Points.Clear();
		foreach (Gesture g in set.Templates)
		{
			if (g.Points != null && g.Points.Count > 1)
			{
				m_Templates.Add(new KeyValuePair<string, Vector2[]>(g.Name, Normalize(g.Points)));
			}
		}
	}

	public static void AddPoint(Vector3 screenPos)
	{
		Vector2 p = new Vector2(screenPos.x, screenPos.y);
		// A point equal to the last one is skipped, so a held finger adds no zero-length segments.
		if (m_Points.Count == 0 || m_Points[m_Points.Count - 1] != p)
		{
			m_Points.Add(p);
		}
	}

	/// <summary>
	/// Judges the points added since the last call, which starts the next stroke.
	/// </summary>
	public static HyperGlyphResult Recognize()
	{
		List<Vector2> stroke = new List<Vector2>(m_Points);
		m_Points.Clear();
		HyperGlyphResult result = new HyperGlyphResult();
		if (stroke.Count < 2 || m_Set == null)
		{
			return result;
		}
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector2 p in stroke)
		{
			minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
			maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
		}
		result.bounds = new Rect(minX, minY, maxX - minX, maxY - minY);
		Vector2 dir = stroke[stroke.Count - 1] - stroke[0];
		// Angle in degrees from the first to the last point, measured from +x. A stroke going
		// right and up by equal amounts gives 45.
		result.direction = (float)(Math.Atan2(dir.y, dir.x) * 180.0 / Math.PI);

		Vector2[] candidate = Normalize(stroke);
		float best = float.MaxValue;
		string bestName = null;
		foreach (KeyValuePair<string, Vector2[]> t in m_Templates)
		{
			float d = m_Set.UseDymanicTimeWarp ? WarpDistance(candidate, t.Value) : PathDistance(candidate, t.Value);
			if (d < best)
			{
				best = d;
				bestName = t.Key;
			}
		}
		if (bestName != null && best <= m_Set.RejectionWindow)
		{
			result.glyphname = bestName;
			// With ScaleSize 250 and a mean distance of 25, the score is 1 - 25/250 = 0.9.
			result.score = 1f - best / m_Set.ScaleSize;
		}
		return result;
	}

	private static Vector2[] Normalize(List<Vector2> points)
	{
		Vector2[] pts = Resample(points, Math.Max(2, m_Set.ResampleSize));
		Vector2 c = Centroid(pts);
		if (m_Set.rotationInvariant)
		{
			// Rotates about the centroid so the first point ends up on the +x side of it.
			double angle = -Math.Atan2(pts[0].y - c.y, pts[0].x - c.x);
			float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
			for (int i = 0; i < pts.Length; i++)
			{
				Vector2 d = pts[i] - c;
				pts[i] = new Vector2(d.x * cos - d.y * sin, d.x * sin + d.y * cos) + c;
			}
		}
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		foreach (Vector2 p in pts)
		{
			minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
			maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
		}
		// Uses the larger side so the shape keeps its proportions. The floor avoids dividing by
		// zero when all points coincide.
		float size = Math.Max(Math.Max(maxX - minX, maxY - minY), 1e-5f);
		float scale = m_Set.ScaleSize / size;
		c = Centroid(pts);
		for (int i = 0; i < pts.Length; i++)
		{
			pts[i] = (pts[i] - c) * scale;
		}
		return pts;
	}

	private static Vector2[] Resample(List<Vector2> points, int n)
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++)
		{
			length += Vector2.Distance(points[i - 1], points[i]);
		}
		// Equal spacing along the path: a length of 90 with n = 10 gives steps of 10.
		float step = length / (n - 1);
		Vector2[] result = new Vector2[n];
		result[0] = points[0];
		int count = 1;
		float acc = 0f;
		Vector2 prev = points[0];
		for (int i = 1; i < points.Count && count < n; i++)
		{
			Vector2 cur = points[i];
			float d = Vector2.Distance(prev, cur);
			// Places every point that fits on this segment. Each placed point becomes the start of
			// the rest of the segment.
			while (step > 0f && acc + d >= step && count < n)
			{
				float t = (step - acc) / d;
				prev = prev + (cur - prev) * t;
				result[count++] = prev;
				d = Vector2.Distance(prev, cur);
				acc = 0f;
			}
			acc += d;
			prev = cur;
		}
		// Rounding can leave the last slots unfilled; they take the final point.
		while (count < n)
		{
			result[count++] = points[points.Count - 1];
		}
		return result;
	}

	private static Vector2 Centroid(Vector2[] pts)
	{
		float x = 0f, y = 0f;
		foreach (Vector2 p in pts)
		{
			x += p.x;
			y += p.y;
		}
		return new Vector2(x / pts.Length, y / pts.Length);
	}

	private static float PathDistance(Vector2[] a, Vector2[] b)
	{
		float d = 0f;
		for (int i = 0; i < a.Length; i++)
		{
			d += Vector2.Distance(a[i], b[i]);
		}
		return d / a.Length;
	}

	private static float WarpDistance(Vector2[] a, Vector2[] b)
	{
		int n = a.Length, m = b.Length;
		float[,] cost = new float[n + 1, m + 1];
		for (int i = 0; i <= n; i++)
		{
			for (int j = 0; j <= m; j++)
			{
				cost[i, j] = float.MaxValue;
			}
		}
		cost[0, 0] = 0f;
		for (int i = 1; i <= n; i++)
		{
			for (int j = 1; j <= m; j++)
			{
				// Each step may advance one or both sequences, so parts drawn faster or slower
				// still line up.
				float prev = Math.Min(cost[i - 1, j - 1], Math.Min(cost[i - 1, j], cost[i, j - 1]));
				cost[i, j] = Vector2.Distance(a[i - 1], b[j - 1]) + prev;
			}
		}
		// Dividing by the longer length gives a per-point distance on the same scale as
		// PathDistance.
		return cost[n, m] / Math.Max(n, m);
	}
}
