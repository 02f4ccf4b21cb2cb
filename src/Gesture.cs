/*
 * Serializable stroke template: a name with its points in 2D.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Gesture
{
	public string Name;

	public List<Vector2> Points;

	[HideInInspector]
	public bool openforedit;
}
