/*
 * Draws one equipment tile from an EquipmentInfo: the icon texture, an evolve marker, a level
 * built from digit sprites, rarity stars and a fragment marker. Set runs Init, which also loads
 * the icon. SetInfo repeats the same steps except the icon load, which suits refreshes where the
 * ID is unchanged, as EqualsIcon checks. In both paths a fragment item stops after switching to
 * the fragment layout, so level, rarity and the evolve marker stay hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentItem : MonoBehaviour
{
    [SerializeField]
    private NGUILabel m_NumLabel;
    [SerializeField]
    private GameObject m_EvoloveObj;
    [SerializeField]
    private NGUILabel m_EvoloveNum;
    [SerializeField]
    private NGUISprite m_RarityList;
    [SerializeField]
    private NGUITexture m_EquipmentIcon;//装备头像
    [SerializeField]
    private List<NGUISprite> m_Level;//等级
    [SerializeField]
    private GameObject m_LevelObj;

    [SerializeField]
    private GameObject m_ObjRarity; //Rarity星星

    [SerializeField]
    private GameObject m_FragmentObj; //碎片兑换是否成功

    // 装备编号
    public int m_ID;

    /// <summary>
    /// Assigned only by Set and SetInfo; every other member reads it, so one of them must run
    /// before the tile is refreshed or compared.
    /// </summary>
    public EquipmentInfo Info { get; private set; } //data is not null;
    private void Start()
    {
    }

    public void Set(EquipmentInfo equipmentInfo)
    {
        Info = equipmentInfo;
        Init();
        m_ID = Info.ID;
    }

    public void Set(EquipmentInfo equipmentInfo, bool flag)
    {
        // The label text comes from the Info already stored on this item; equipmentInfo is only
        // tested for IsFragment and is not stored.
        if (flag && equipmentInfo.IsFragment)
        {
            m_NumLabel.text = string.Format("{0}/{1}", Info.FragmentCount, Info.FragmentMax);
            NGUITools.SetActive(m_NumLabel.gameObject,true);
        }
    }

    public void Set(int pID)
    {
        Set(new EquipmentInfo(pID));
    }

    private void Init()
    {
        // Each Init hides the count label; only Set(EquipmentInfo, true) with a fragment shows it
        // again.
        NGUITools.SetActive(m_NumLabel.gameObject, false);
        InitLoadIcon();
        // The evolve marker is hidden first and shown again by InitCanEvolove only for
        // non-fragment items that can evolve.
        NGUITools.SetActive(m_EvoloveObj, false);
        if (ShowFragment())
        {
            return;
        }
        InitCanEvolove();
        InitLevel();
        InitRarity();
        InitNum();
    }

    private void InitCanEvolove()
    {
        if (Info.CanEvolve)
        {
            NGUITools.SetActive(m_EvoloveObj, true);
        }
    }

    private void InitNum()
    {
    }

    /// <summary>
    /// 碎片显示模式
    /// </summary>
    /// <returns></returns>
    private bool ShowFragment()
    {
        if (Info.IsFragment)
        {
            NGUITools.SetActive(m_LevelObj, false);
            NGUITools.SetActive(m_ObjRarity, false);
            NGUITools.SetActive(m_FragmentObj, true);
        }
        else
        {
            NGUITools.SetActive(m_LevelObj, true);
            NGUITools.SetActive(m_ObjRarity, true);
            NGUITools.SetActive(m_FragmentObj, false);
        }
        // Returns IsFragment so that Init and SetInfo can stop before the level and rarity steps.
        return Info.IsFragment;
    }

    /// <summary>
    /// 设置等级
    /// </summary>
    private void InitLevel()
    {
        int level = Info.Level;

        // Every digit sprite is hidden first, so a shorter level leaves no leftover digit from a
        // previous one.
        for (int i = 0, iMax = m_Level.Count; i < iMax; i++)
        {
            NGUITools.SetActive(m_Level[i].gameObject, false);
        }

        // Digits are laid out right to left, each moved left by the width (localScale.x after
        // MakePixelPerfect) of the sprite to its right plus 2. Example: level 7 gives [0] "7" and
        // [1] "lv". Level 23 gives [0] "3", [1] "2" and [2] "lv".
        if (level < 10)
        {
            //是个位数
            NGUITools.SetActive(m_Level[0].gameObject, true);
            NGUITools.SetActive(m_Level[1].gameObject, true);

            int placeNum = level;
            m_Level[0].spriteName = placeNum.ToString();
            m_Level[0].MakePixelPerfect();

            m_Level[1].spriteName = "lv";
            m_Level[1].MakePixelPerfect();
            m_Level[1].transform.localPosition = new Vector3(-m_Level[0].transform.localScale.x - 2, 0, -2);
        }
        else
        {
            //是10+的数
            NGUITools.SetActive(m_Level[0].gameObject, true);
            NGUITools.SetActive(m_Level[1].gameObject, true);
            NGUITools.SetActive(m_Level[2].gameObject, true);

            // Only two digit positions are used: the ones digit goes to [0] and level / 10 goes to
            // [1], so level 23 gives a ones digit of 3 and a tens value of 2.
            int placeNum = level % 10;
            int tenNum = level / 10;

            m_Level[0].spriteName = placeNum.ToString();
            m_Level[0].MakePixelPerfect();

            m_Level[1].spriteName = tenNum.ToString();
            m_Level[1].MakePixelPerfect();
            m_Level[1].transform.localPosition = new Vector3(-m_Level[0].transform.localScale.x - 2, 0, 0);

            m_Level[2].spriteName = "lv";
            m_Level[2].MakePixelPerfect();
            m_Level[2].transform.localPosition = new Vector3(m_Level[1].transform.localPosition.x - m_Level[1].transform.localScale.x - 2, 0, -2);
        }
    }

    /// <summary>
    /// 加载装备头像
    /// </summary>
    private void InitLoadIcon()
    {        
        LoadEquipmentIcon(Info, m_EquipmentIcon);
    }

    private void InitRarity()
    {
        // The whole rarity step is skipped when m_RarityList is unassigned.
        if (m_RarityList != null)
        {
            EquipmentData data = Info.Data;
            // Evolve 0 hides the stars and any other value shows them. The sprite name joins
            // Rarity with "xing", so Rarity 4 gives "4xing", and the evolve label shows the Evolve
            // value.
            if (data.Evolve == 0)
            {
                NGUITools.SetActive(m_ObjRarity, false);
            }
            else
            {
                NGUITools.SetActive(m_ObjRarity, true);
            }
            m_RarityList.spriteName = data.Rarity + "xing";
            m_RarityList.MakePixelPerfect();
            m_EvoloveNum.text = data.Evolve.ToString();
        }
    }

    /// <summary>
    /// Static, so other code can load an equipment icon into any NGUITexture without having an
    /// EquipmentItem.
    /// </summary>
    public static void LoadEquipmentIcon(EquipmentInfo pEquipmentInfo, NGUITexture pEquipmentIcon)
    {
        EquipmentData pEquipmentData = pEquipmentInfo.Data;
        string name = pEquipmentData.BundleName;
        ResourceManager.LoadTexture(pEquipmentIcon, name, true);
    }

    /// <summary>
    /// 置灰
    /// </summary>
    public void MakeDesaturate()
    {
        // Swaps the shader on every NGUITexture under this tile, the icon included; nothing in
        // this class switches it back.
        NGUITexture[] gradeRenders = transform.GetComponentsInChildren<NGUITexture>();
        foreach (NGUITexture nGUITexture in gradeRenders)
        {
            nGUITexture.shader = Shader.Find("Unlit/Transparent Colored Desaturate");
        }
    }

    public bool EqualsIcon(EquipmentInfo eEquipmentInfo)
    {
        return eEquipmentInfo.ID.Equals(this.Info.ID);
    }

    public void SetInfo(EquipmentInfo eEquipmentInfo)
    {
        Info = eEquipmentInfo;
        NGUITools.SetActive(m_EvoloveObj, false);
        if (ShowFragment())
        {
            return;
        }
        InitCanEvolove();
        InitLevel();
        InitRarity();
        InitNum();
        // Unlike Set, this assigns m_ID only for non-fragment info, because the fragment case
        // returns first.
        m_ID = Info.ID;
    }

}
