/*
 * Asset holding the gesture templates and the recognizer settings: resample size, scale, rejection
 * window, time warp and rotation invariance. GestureControl passes it to HyperGlyph.Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GestureSet : ScriptableObject
{
	public List<Gesture> Templates;

	public int ResampleSize = 64;

	public float ScaleSize = 512f;

	public int RejectionWindow = 45;

	public bool UseDymanicTimeWarp = true;

	public bool rotationInvariant = true;

	public Gesture AddTemplate()
	{
		Gesture gesture = new Gesture();
		this.Templates.Add(gesture);
		return gesture;
	}

	public Gesture AddTemplate(string name)
	{
		Gesture gesture = new Gesture();
		gesture.Name = name;
		this.Templates.Add(gesture);
		return gesture;
	}

	public Gesture RemoveTemplate(Gesture remove)
	{
		// Returns the template before the removed one. For example, removing index 2 returns the
		// old index 1, and removing index 0 returns the new first template, or null if the list is
		// empty.
		int num = this.Templates.IndexOf(remove) - 1;
		this.Templates.Remove(remove);
		if (num < 0)
		{
			if (this.Templates.Count > 0)
			{
				return this.Templates[0];
			}
			return null;
		}
		else
		{
			return this.Templates[num];
		}
	}
}
