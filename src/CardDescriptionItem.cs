/*
 * Shows the name of the item data entry whose id equals the card's data id. Start clears the
 * label, so text from a Set call that runs before Start is wiped.
 */
using UnityEngine;

public class CardDescriptionItem : MonoBehaviour
{

    [SerializeField]
    private NGUILabel m_Description;
    private CardInfo m_CardInfo;

    // Use this for initialization
    void Start()
    {
        m_Description.text = string.Empty;
    }

    public void Set(CardInfo pCardInfo)
    {
        m_CardInfo = pCardInfo;
        Init();
    }

    private void Init()
    {
        // Indexer lookup; the card's data id must exist in item data.
        UseItemData tUseCardItemData = DataManager.Instance.ItemData[m_CardInfo.Data.Id];
        m_Description.text = tUseCardItemData.Name;
    }

}
