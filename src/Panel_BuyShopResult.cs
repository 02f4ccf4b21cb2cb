/*
 * Plays the reveal sequence for items bought from the shop, then offers a way back to the shop
 * panel. Awake locks the camera and Set starts the coroutine. The coroutine releases the camera
 * only after the last item is shown, when the close button's container also appears. A single item
 * lands in the middle slot, and several items each fly along their own path to the slot with the
 * same index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Panel_BuyShopResult : MonoBehaviour
{

    #region UI

    [SerializeField]
    private GameObject m_guangquan;

    [SerializeField]
    private Transform m_StartPosition;

    [SerializeField]
    private PlayVfxItem m_PlayVfxItem01;

    [SerializeField]
    private PlayVfxItem m_PlayVfxItem02;

    [SerializeField]
    private PlayVfxItem m_PlayVfxItem03;

    [SerializeField]
    private PlayVfxItem m_PlayVfxItem04;

    [SerializeField]
    private XUIButton m_CloseBtn;

    [SerializeField]
    private List<Transform> m_TranList;

    [SerializeField]
    private List<Transform> m_PathList;

    [SerializeField]
    private List<BagShowItem> m_bagItemList;

    [SerializeField]
    private List<GameObject> m_VfxList;

    [SerializeField]
    private NGUILabel m_ItemSummoned;

    [SerializeField]
    private GameObject m_Obj;
    #endregion

    private void Awake()
    {
        CameraTool.Lock(true);
    }

    private void Start()
    {
        m_CloseBtn.AddClickDelegate(CloseDelegate);
    }

    public void Set(VecItemInfoSimple cardVec)
    {
        // The sequence runs over several seconds, and the camera stays locked until it ends.
        StartCoroutine(AnimationCoroutine(cardVec));
    }

    IEnumerator AnimationCoroutine(VecItemInfoSimple cardVec)
    {
        // Waits one frame before the first sound and effect.
        yield return null;
        UISoundManager.instance.Play("Cube-Activate");
        m_PlayVfxItem01.StartVfx();
        yield return new WaitForSeconds(0.5f);
        m_PlayVfxItem03.StartVfx();
        // With the earlier half second, the intro takes 3.4 seconds before the first item moves.
        yield return new WaitForSeconds(2.5f);
        yield return new WaitForSeconds(0.4f);

        // A single item uses fixed indices, slot 2 and path 0, so those lists need at least three
        // entries. With zero items the else loop runs no times and the sequence goes straight to
        // the end.
        if (cardVec.Count == 1)
        {

            int tmpPosition = 2;
            int tmpPath = 0;
            Vector3[] _path = new Vector3[3];
            _path[0] = m_StartPosition.position;
            _path[1] = m_PathList[tmpPath].position;
            _path[2] = m_TranList[tmpPosition].position;
            // Each flying marker is a new copy of m_guangquan, parented under the start point.
            GameObject tGameObject = Instantiate(m_guangquan) as GameObject;
            tGameObject.transform.parent = m_StartPosition;
            tGameObject.transform.localScale = Vector3.one;
            tGameObject.transform.position = m_StartPosition.position;
            // Overrides the world position just set, placing the marker at the parent's origin
            // offset by -10 on local z.
            tGameObject.transform.localPosition = Vector3.forward * -10f;
            // Moves linearly from the start point, through the path point, to the target slot in
            // 0.5 seconds.
            iTween.MoveTo(tGameObject, iTween.Hash("path", _path, "time", 0.5f, "easetype", iTween.EaseType.linear));
            yield return null;
            UISoundManager.instance.Play("Cube-ItemSummon");
            // The item is filled in 0.45 seconds after the move starts, just before the marker
            // arrives.
            yield return new WaitForSeconds(0.45f);

            itemInfoSimple tmpCard = (itemInfoSimple)cardVec[0];
            m_bagItemList[tmpPosition].Set(tmpCard.itemID, tmpCard.Count);
            m_PlayVfxItem02.StartVfx(m_bagItemList[tmpPosition].gameObject);
            m_PlayVfxItem04.StartVfx(m_VfxList[tmpPosition]);
            NGUITools.SetActive(m_ItemSummoned.gameObject, true);
        }
        else
        {

            // Item i uses path i, slot i, bag item i and effect i, so all four lists need at least
            // as many entries as there are items. Items are revealed one after another, about 0.35
            // seconds plus a frame apart.
            for (int i = 0; i < cardVec.Count; i++)
            {
                Vector3[] _path = new Vector3[3];
                _path[0] = m_StartPosition.position;
                _path[1] = m_PathList[i].position;
                _path[2] = m_TranList[i].position;
                GameObject tGameObject = Instantiate(m_guangquan) as GameObject;
                tGameObject.transform.parent = m_StartPosition;
                tGameObject.transform.localScale = Vector3.one;
                tGameObject.transform.position = m_StartPosition.position;
                tGameObject.transform.localPosition = Vector3.forward * -10f;
                iTween.MoveTo(tGameObject, iTween.Hash("path", _path, "time", 0.4f, "easetype", iTween.EaseType.linear));
                yield return null;
                UISoundManager.instance.Play("Cube-ItemSummon");
                yield return new WaitForSeconds(0.35f);

                itemInfoSimple tmpCard = (itemInfoSimple)cardVec[i];
                m_bagItemList[i].Set(tmpCard.itemID, tmpCard.Count);
                m_PlayVfxItem02.StartVfx(m_bagItemList[i].gameObject);

                NGUITools.SetActive(m_ItemSummoned.gameObject, true);

                m_PlayVfxItem04.StartVfx(m_VfxList[i]);
            }
        }

        // Reveals m_Obj and releases the camera only after every item is shown.
        NGUITools.SetActive(m_Obj, true);
        CameraTool.Lock(false);
    }

    private void CloseDelegate(GameObject gObj)
    {
        // Closing shows the top bar again and brings in the shop panel with no transition.
        Panel_Top.Instance.Show(0f);
        PanelManagerCtrl.BringIn("Shop_Panel", SwitchType.None);
    }
}
