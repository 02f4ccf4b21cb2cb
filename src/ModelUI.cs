/*
 * Displays a card's 3D model under a holder transform for a UI screen. SetUIModel clears the old
 * model, stores the card id and asks ResourceManager to load that card's bundle, passing this
 * component. InitModel takes a model transform. It parents the model to the holder, applies the
 * offset, scale and rotation for the chosen UI type, attaches an Animation and starts the idle
 * clip. Update then plays a random attack clip every m_AnimationInteval real-time seconds while
 * m_PlayAnimation is set. Click plays one on demand.
 */
using System;
using UnityEngine;

/// <summary>
/// 选取界面显示的模型
/// </summary>
public class ModelUI : MonoBehaviour
{

    /// <summary>
    /// Selects which set of ModelData offsets InitTrans applies: the plain fields or the ones
    /// suffixed 02.
    /// </summary>
    private enum UIType
    {
        UIType_Home,
        UIType_PveLevel,
    }

    [SerializeField]
    private float m_AnimationInteval = 20f;

    [SerializeField]
    private UIType m_UIType;

    /// <summary>
    /// 父节点
    /// </summary>
    [SerializeField]
    private Transform m_Holder;

    private Transform m_ModelObj;

    [SerializeField]
    private bool m_PlayAnimation;

    /// <summary>
    /// 动作组
    /// </summary>
    public AnimationGroup AnimGroup
    {
        get;
        private set;
    }

    private float m_OldAnimationTime;

    private int m_ModelID;

    /// <summary>
    /// 自身的animation
    /// </summary>
    private Animation m_Anim;

    void Start()
    {
    }



    /// <summary>
    /// Uses realtimeSinceStartup, so the interval is not affected by Time.timeScale.
    /// </summary>
    void Update()
    {
        if (m_Anim != null && m_PlayAnimation)	//不停地 循环动作
        {
            if ((Time.realtimeSinceStartup - m_OldAnimationTime) > m_AnimationInteval)
            {
                m_OldAnimationTime = Time.realtimeSinceStartup;
                RandomAnimation();
            }
        }
    }

    private void RandomAnimation()
    {
        string[] tAniArray = new string[]{AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1),
                                          AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack2),
                                          AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack_Summon)};
        // Random.Range with ints excludes the maximum, so this picks index 0, 1 or 2.
        m_Anim.Play(tAniArray[UnityEngine.Random.Range(0, tAniArray.Length)]);
    }

    private string m_GroupName = string.Empty;

    /// <summary>
    /// Resets the local transform so InitTrans can apply the configured values from a known origin.
    /// </summary>
    private void InitAddModel(Transform _model)	//将这个模型加到 当前的holder
    {
        _model.parent = m_Holder;
        _model.localPosition = Vector3.zero;
        _model.localScale = Vector3.one;
        _model.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Returns silently when the card or its model config is missing, leaving the model at the
    /// identity transform set by InitAddModel.
    /// </summary>
    private void InitTrans()
    {
        if (!DataManager.Instance.CardData.ContainsKey(m_ModelID))
        {
            return;
        }

        CardData tCardData = DataManager.Instance.CardData[m_ModelID];

        if (!DataManager.Instance.ModelData.ContainsKey(tCardData.ModelID))
        {
            return;
        }

        ModelData tModelData = DataManager.Instance.ModelData[tCardData.ModelID];

        if (m_UIType == UIType.UIType_Home)
        {
            m_ModelObj.localPosition = Vector3.up * tModelData.YOffset;
            m_ModelObj.localScale = Vector3.one * tModelData.Scale;
            m_ModelObj.localRotation = Quaternion.Euler(0, tModelData.YRotation, 0);
        }
        else if (m_UIType == UIType.UIType_PveLevel)
        {
            m_ModelObj.localPosition = Vector3.up * tModelData.YOffset02;
            m_ModelObj.localScale = Vector3.one * tModelData.Scale02;
            m_ModelObj.localRotation = Quaternion.Euler(0, tModelData.YRotation02, 0);
        }
    }

    /// <summary>
    /// Picks the first animation group whose name, after "_", appears in the bundle name, ignoring
    /// case. m_GroupName is not reset here, so with no match it keeps its earlier value. The method
    /// returns true on every path.
    /// </summary>
    private bool InitAnimationGroup()
    {
        string tCardBundleName = DataManager.Instance.CardData[m_ModelID].BundleName;

        for (int i = 0; i < GamePrefab.instance.AnimGroups.Length; i++)
        {
            if (tCardBundleName.ToLower().Contains("_" + GamePrefab.instance.AnimGroups[i].GroupName.ToLower()))
            {
                m_GroupName = GamePrefab.instance.AnimGroups[i].GroupName;
                break;
            }
        }

        if (m_ModelObj.animation == null)
        {
            m_ModelObj.gameObject.AddComponent<Animation>();
        }

        m_Anim = m_ModelObj.animation;

        return true;
    }

    /// <summary>
    /// The group is a child object named after m_GroupName. Without that child, AnimGroup stays
    /// unset and no idle clip plays.
    /// </summary>
    private void InitDefaultAnimation()
    {
        if (m_ModelObj.FindChild(m_GroupName) == null)
        {
            return;
        }

        AnimGroup = m_ModelObj.FindChild(m_GroupName).GetComponent<AnimationGroup>();

        AnimationState state = m_Anim[AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1)];
        if (state)
        {
            state.wrapMode = WrapMode.Loop;
            state.layer = -1;
        }

        // AlwaysAnimate keeps the clip playing even when the renderer is not visible.
        m_Anim.cullingType = AnimationCullingType.AlwaysAnimate;
        m_Anim.Play(AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Idle1));

    }

    public void Click()
    {
        if (AnimGroup != null)
        {
            string[] tAniArray = new string[]{AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack1),
                                          AnimGroup.GetClipName(AnimationGroup.ClipType.Clip_Attack2)};
            m_Anim.Play(tAniArray[UnityEngine.Random.Range(0, tAniArray.Length)]);
        }
    }

    /// <summary>
    /// Throws if monsterID is missing from CardData, because the indexer is used without a check.
    /// </summary>
    public void SetUIModel(int monsterID)
    {
        MakeEmpty();
        m_ModelID = monsterID;
        string tName = DataManager.Instance.CardData[monsterID].BundleName;
        ResourceManager.LoadModelInMain(tName, this);
    }

    public void InitModel(Transform _model)
    {
        m_ModelObj = _model;

        //setup
        InitAddModel(_model);
        InitTrans();
        if (!InitAnimationGroup())
        {
            return;
        }

        InitDefaultAnimation();

        m_OldAnimationTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The model is detached before Destroy, so it leaves the holder at once even though
    /// destruction happens at the end of the frame. m_ModelID is reset only when a model existed.
    /// </summary>
    public void MakeEmpty()
    {
        if (m_ModelObj != null)
        {
            m_ModelObj.parent = null;
            Destroy(m_ModelObj.gameObject);
            m_ModelID = 0;
        }
    }

    public void SetUIModelTest()
    {
        ResourceManager.LoadModelInMain("CH_SKArcher02_E_Skeleton1_Archer", this);

    }

    public int GetModelID()
    {
        return m_ModelID;
    }
}
