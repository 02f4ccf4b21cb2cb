/*
 * Recognition result: the matched glyph name with its score, bounds and direction.
 */
using System;
using UnityEngine;

[Serializable]
public class HyperGlyphResult
{
	public string glyphname;

	public float score;

	public Rect bounds;

	public float direction;
}
