// Stand-in for the NGUI widgets (UIWidget, UILabel, UIFont, UISprite, UITexture, UIPanel), renamed NGUI*.
// Nothing is drawn: each widget keeps the state the game sets and reads.
using UnityEngine;

public class NGUIWidget : MonoBehaviour
{
    [SerializeField] protected Color mColor = Color.white;
    public int depth;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = Mathf.Clamp01(value); mColor = c; } }

    /// <summary>Size of the widget in its own scaled units (NGUI 2: one unit, scaled by the transform).</summary>
    public virtual Vector2 relativeSize { get { return Vector2.one; } }

    /// <summary>Places the widget on whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
    }
}

/// <summary>Stand-in of NGUI's UIFont: only the pixel size is read.</summary>
public class NGUIFont
{
    public int size = 20;
}

public class NGUILabel : NGUIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize;
    public int lineWidth;
    public NGUIFont font = new NGUIFont();

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize > 0 ? mFontSize : font.size; } set { mFontSize = value; } }

    /// <summary>Width of the widest line in font-size units, colour codes left out (full-width letters count 1, others 0.5).</summary>
    public float LineWidthBase
    {
        get
        {
            float best = 0f, w = 0f;
            string s = StripEncoding(mText);
            foreach (char c in s)
            {
                if (c == '\n') { best = Mathf.Max(best, w); w = 0f; continue; }
                w += c < 0x1100 ? 0.5f : 1f;
            }
            return Mathf.Max(best, w);
        }
    }

    public override Vector2 relativeSize { get { return new Vector2(LineWidthBase, mText.Split('\n').Length); } }

    /// <summary>Shrinks the label so its text fits in lineWidth pixels; a label that fits keeps scale 1.</summary>
    public void FitLabel()
    {
        float w = LineWidthBase * fontSize;
        float s = (lineWidth > 0 && w > lineWidth) ? lineWidth / w : 1f;
        transform.localScale = new Vector3(s, s, 1f);
    }

    /// <summary>Removes NGUI colour codes: [rrggbb] and [-].</summary>
    public static string StripEncoding(string s)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < s.Length; ++i)
        {
            if (s[i] == '[')
            {
                if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
                if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s.Substring(i + 1, 6))) { i += 7; continue; }
            }
            sb.Append(s[i]);
        }
        return sb.ToString();
    }

    static bool IsHex(string s)
    {
        foreach (char c in s) if (!System.Uri.IsHexDigit(c)) return false;
        return true;
    }
}

public class NGUISprite : NGUIWidget
{
    public string spriteName;
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class NGUITexture : NGUIWidget
{
    public Texture mainTexture;
    public Shader shader;
}

public class NGUIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    /// <summary>Clip area in the panel's space: x, y centre, z, w size (zero size: no clipping).</summary>
    public Vector4 clipRange;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
