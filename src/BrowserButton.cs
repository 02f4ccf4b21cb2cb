using UnityEngine;

/// <summary>
/// On click, opens a promo page by appending the configured relative path to GameEnum.PROMO_URL. An
/// empty path is reset to the default page at Start.
/// </summary>
public class BrowserButton : MonoBehaviour
{
    [SerializeField]
    private string m_Url = "index.html";

    // Use this for initialization
    void Start()
    {
        if (m_Url==string.Empty)
        {
            m_Url = "index.html";
        }
    }

    void OnClick()
    {
        if (m_Url != string.Empty)
        {
            Browser.Open(GameEnum.PROMO_URL + m_Url);
        }
    }
}
