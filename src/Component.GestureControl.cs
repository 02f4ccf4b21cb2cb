/*
 * Lets the player trace a symbol and reports whether the stroke matched the expected one. Init
 * must first set the expected symbol type and the callback. Start passes the GestureSet to
 * HyperGlyph, and Update feeds it pointer positions while the button is held, moving a trail to
 * follow. On release the end coroutine asks HyperGlyph to recognize the stroke and compares the
 * glyph name with the type. m_Start and m_End gate input so that one stroke is judged, except in
 * the tutorial, where a miss clears both flags for another try.
 */
using System.Collections;
using UnityEngine;

public class GestureControl : MonoBehaviour
{
	public delegate void onGestureEndDel(bool result);

	[SerializeField]
	private NGUITexture m_GestureTexture;

	[SerializeField]
	private NGUITexture m_SuccessTexture;

	[SerializeField]
	private TrailRenderer m_Trailer;

	[SerializeField]
	private GestureSet m_GestureSet;

	private bool m_Start;

	private bool m_End;

	private int m_Type;

	public event GestureControl.onGestureEndDel onGestureEnd;

	private void Start()
	{
		HyperGlyph.Init(this.m_GestureSet);
		UISoundManager.instance.Play("AbilityCast-Appear", false);
	}

	private void OnDestroy()
	{
		this.m_GestureTexture.mainTexture = null;
		this.m_SuccessTexture.mainTexture = null;
		this.onGestureEnd = null;
	}

	private void Update()
	{
		if (!this.m_End)
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.m_Start = true;
				this.m_Trailer.gameObject.SetActive(true);
			}
			// m_Start is set only by a press seen here, so a button already held when this
			// component became active adds no points.
			if (Input.GetMouseButton(0) && this.m_Start)
			{
				// The trail gets the UI-camera world position but keeps its own z, so its depth
				// never changes.
				Vector3 position = CameraTool.uiCamera.cachedCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));
				this.m_Trailer.transform.position = new Vector3(position.x, position.y, this.m_Trailer.transform.position.z);
				// The recognizer receives raw screen coordinates, not the converted world point.
				HyperGlyph.AddPoint(Input.mousePosition);
			}
			if (Input.GetMouseButtonUp(0) && this.m_Start)
			{
				this.m_End = true;
				this.m_Trailer.gameObject.SetActive(false);
				base.StartCoroutine(this.end());
			}
		}
	}

	public void Init(int type, GestureControl.onGestureEndDel del)
	{
		this.m_Type = type;
		this.onGestureEnd = del;
		// Type 3 loads "Symbols/Symbol3" and the success image "Symbols/Symbol3s". Both start at
		// alpha 0.
		this.m_GestureTexture.mainTexture = (Resources.Load("Symbols/Symbol" + type, typeof(Texture)) as Texture);
		this.m_GestureTexture.alpha = 0f;
		this.m_SuccessTexture.mainTexture = (Resources.Load("Symbols/Symbol" + type + "s", typeof(Texture)) as Texture);
		this.m_SuccessTexture.alpha = 0f;
	}

	private IEnumerator end()
	{
		HyperGlyphResult result = HyperGlyph.Recognize();
		bool success = false;
		LogManager.Log_Debug(result.glyphname);
		// The match is by decimal string, so type 12 needs glyphname "12".
		if (result.glyphname == this.m_Type.ToString())
		{
			success = true;
		}
		if (success)
		{
			NGUITweener[] tween = this.m_SuccessTexture.GetComponents<NGUITweener>();
			foreach (NGUITweener t in tween)
			{
				t.enabled = true;
			}
			UISoundManager.instance.Play("AbilityCast-Perfect", false);
		}
		else if (MainGameUnity.instance.IsTutorial)
		{
			// On a tutorial miss the flags reset so Update accepts a new stroke, and the callback
			// is not raised.
			this.m_Start = false;
			this.m_End = false;
			yield break;
		}
		// The one-second wait lets the success tweens play before the callback. Outside the
		// tutorial a miss also waits, then reports false.
		yield return new WaitForSeconds(1f);
		if (this.onGestureEnd != null)
		{
			this.onGestureEnd(success);
		}
		yield break;
	}

	private void OnHover()
	{
	}
}
