/*
 * Defines the kinds of item this helper names and exposes a static Instance.
 */
using UnityEngine;

public class CreatePrefab : MonoBehaviour
{
    public enum ItemType
    {
        BagItem,                //卡牌装备仓库中的标记
        CardSplit,              //卡牌分解页
        Card,                   //卡牌
        Equipment,              //装备
        EquipmnetSplit,         //装备分解页
    }

    public static CreatePrefab Instance;

	// Use this for initialization
    void Start()
    {
        // Instance is null until this component's Start runs. If several exist, the last one to
        // start wins.
        Instance = this;
    }

    public static T CreateItem<T>(ItemType iItemType, Transform pholder)
    {
        switch (iItemType)
        {
            case ItemType.BagItem:
                break;
            case ItemType.CardSplit:
                break;
            case ItemType.Card:
                break;
            case ItemType.Equipment:
                break;
            case ItemType.EquipmnetSplit:
                break;
            default:
                break;
        }
        return default(T);
    }
}
