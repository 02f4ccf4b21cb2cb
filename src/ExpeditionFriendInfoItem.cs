/*
 * A friend variant of ExpeditionCardInfoItem with an empty Start and no members of its own.
 */
using XUI;
using UnityEngine;

public class ExpeditionFriendInfoItem : ExpeditionCardInfoItem
{
    void Start()
    {
    }
}
