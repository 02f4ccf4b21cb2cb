/*
 * A checkbox that stores a share preference under "FBCheck" in PlayerPrefs, and hides itself when
 * the Facebook SDK reports no login. Start restores the box from the stored value, and every
 * change writes 1 or 0 and saves it.
 */
using UnityEngine;

public class ShareObject : MonoBehaviour
{
    [SerializeField]
    private NGUICheckbox m_Check;


	// Use this for initialization
	void Start () {
        if(!FB.IsLoggedIn)
        {
            gameObject.SetActive(false);
            return;
        }
        m_Check.onStateChange += checkDelegate;

        // A missing key counts as checked, and so does a stored 1; any other stored value unchecks
        // the box.
        if (!PlayerPrefs.HasKey("FBCheck"))
        {
            m_Check.isChecked = true;
        }
        else if (PlayerPrefs.GetInt("FBCheck") == 1)
        {
            m_Check.isChecked = true;
        }
        else
        {
            m_Check.isChecked = false;
        }

    }

    private void checkDelegate(bool val)
    {
        if (val)
        {
            PlayerPrefs.SetInt("FBCheck", 1);
        }
        else
        {
            PlayerPrefs.SetInt("FBCheck", 0);
        }
        PlayerPrefs.Save();
    }
}
