/// <summary>
/// Binary serialization for game data records: maps, friends and friend requests, bags, card
/// arrays, extend entries and mail codes. Each record class pairs public fields with a static Write
/// that pushes them into a Packet and a static Read that builds a new instance and pulls the same
/// values back in the same order. Collection classes subclass Dictionary or ArrayList and write an
/// int count followed by each entry, delegating every element to its own type's Write/Read, so
/// nested records serialize recursively. The _old classes hold a parallel layout built on the
/// _Old/_old item and bag types, and the small E-classes wrap a single int code.
/// </summary>
public class SMapInfoData
{
    /// <summary>
    /// Sets each numeric field to zero, which matches what the language already gives; mapType,
    /// timeType, timeVec and fixedDropVec are left null, so a locally built instance passes nulls
    /// to those types' writers unless the caller fills them first.
    /// </summary>
    public SMapInfoData()
    {
        ID = 0;
        baseMapID = 0;
        levelLimit = 0;
        suggestPower = 0;
        coinMin = 0;
        coinMax = 0;
        loseCoin = 0;
        lootRate = 0.0F;
        expReward = 0;
        bossID = 0;
        nextMapID = 0;
        dropCardMinNum = 0;
        dropCardMaxNum = 0;
        dropEquipMinNum = 0;
        dropEquipMaxNum = 0;
        dropMaterialMinNum = 0;
        dropMaterialMaxNum = 0;
        chestChance = 0;
        chestLevel = 0;
        eventPoint = 0;
        energyPoint = 0;
        HardDropMaterialNum = 0;
        attackNum = 0;
        buyCount = 0;
        honourCoin = 0;
        hardDropEquipNum = 0;
        energyStone = 0;
        energyStoneChance = 0;
        specialDropAttackNum = 0;
        specialDropID = 0;
        cardExp = 0;
        soulDust = 0;
    }

    public int ID;
    public int baseMapID;
    public EMapType mapType;
    public int levelLimit;
    public int suggestPower;
    public int coinMin;
    public int coinMax;
    public int loseCoin;
    public float lootRate;
    public int expReward;
    public int bossID;
    public int nextMapID;
    public int dropCardMinNum;
    public int dropCardMaxNum;
    public int dropEquipMinNum;
    public int dropEquipMaxNum;
    public int dropMaterialMinNum;
    public int dropMaterialMaxNum;
    public int chestChance;
    public int chestLevel;
    public int eventPoint;
    public int energyPoint;
    public int HardDropMaterialNum;
    public int attackNum;
    public int buyCount;
    public int honourCoin;
    public int hardDropEquipNum;
    public int energyStone;
    public int energyStoneChance;
    public int specialDropAttackNum;
    public int specialDropID;
    public int cardExp;
    public EMapTimeType timeType;
    public vectorInt timeVec;
    public int soulDust;
    /// <summary>
    /// The three drop strings start empty rather than null, so Write hands WriteString an empty
    /// string for any drop the caller never set.
    /// </summary>
    public string drop1 = string.Empty;
    public string drop2 = string.Empty;
    public string drop3 = string.Empty;

    /// <summary>
    /// Written last and read last; it is the tail of the SMapInfoData layout.
    /// </summary>
    public vectorInt fixedDropVec;

    /// <summary>
    /// The sequence of calls here is the wire format: Read below consumes values in exactly this
    /// order, so adding, removing or reordering a field in one method but not the other shifts
    /// every later value, e.g. a float read where an int was written.
    /// </summary>
    public static void Write(Packet os, SMapInfoData v)
    {
        os.WriteInt(v.ID);
        os.WriteInt(v.baseMapID);
        // Enum-like fields delegate to their own type's Write, so their byte width is set by that
        // type, not here.
        EMapType.Write(os, v.mapType);
        os.WriteInt(v.levelLimit);
        os.WriteInt(v.suggestPower);
        os.WriteInt(v.coinMin);
        os.WriteInt(v.coinMax);
        os.WriteInt(v.loseCoin);
        // lootRate is the only float in the record; Read uses ReadFloat at the same position to
        // stay aligned.
        os.WriteFloat(v.lootRate);
        os.WriteInt(v.expReward);
        os.WriteInt(v.bossID);
        os.WriteInt(v.nextMapID);
        os.WriteInt(v.dropCardMinNum);
        os.WriteInt(v.dropCardMaxNum);
        os.WriteInt(v.dropEquipMinNum);
        os.WriteInt(v.dropEquipMaxNum);
        os.WriteInt(v.dropMaterialMinNum);
        os.WriteInt(v.dropMaterialMaxNum);
        os.WriteInt(v.chestChance);
        os.WriteInt(v.chestLevel);
        os.WriteInt(v.eventPoint);
        os.WriteInt(v.energyPoint);
        os.WriteInt(v.HardDropMaterialNum);
        os.WriteInt(v.attackNum);
        os.WriteInt(v.buyCount);
        os.WriteInt(v.honourCoin);
        os.WriteInt(v.hardDropEquipNum);
        os.WriteInt(v.energyStone);
        os.WriteInt(v.energyStoneChance);
        os.WriteInt(v.specialDropAttackNum);
        os.WriteInt(v.specialDropID);
        os.WriteInt(v.cardExp);
        // timeType and timeVec sit between cardExp and soulDust in the layout; their position
        // matters, not their grouping with the other reference fields.
        EMapTimeType.Write(os, v.timeType);
        vectorInt.Write(os, v.timeVec);
        os.WriteInt(v.soulDust);
        os.WriteString(v.drop1);
        os.WriteString(v.drop2);
        os.WriteString(v.drop3);
        vectorInt.Write(os, v.fixedDropVec);
    }

    /// <summary>
    /// Builds a fresh instance and fills it field by field from the packet; constructor defaults
    /// are overwritten by whatever the stream holds, so a zeroed stream yields the same values as
    /// the constructor.
    /// </summary>
    public static void Read(Packet ins, out SMapInfoData v)
    {
        v = new SMapInfoData();
        v.ID = ins.ReadInt();
        v.baseMapID = ins.ReadInt();
        // Passing out v.mapType lets EMapType.Read assign the field directly; this works because
        // SMapInfoData is a class with plain fields, not properties.
        EMapType.Read(ins, out v.mapType);
        v.levelLimit = ins.ReadInt();
        v.suggestPower = ins.ReadInt();
        v.coinMin = ins.ReadInt();
        v.coinMax = ins.ReadInt();
        v.loseCoin = ins.ReadInt();
        v.lootRate = ins.ReadFloat();
        v.expReward = ins.ReadInt();
        v.bossID = ins.ReadInt();
        v.nextMapID = ins.ReadInt();
        v.dropCardMinNum = ins.ReadInt();
        v.dropCardMaxNum = ins.ReadInt();
        v.dropEquipMinNum = ins.ReadInt();
        v.dropEquipMaxNum = ins.ReadInt();
        v.dropMaterialMinNum = ins.ReadInt();
        v.dropMaterialMaxNum = ins.ReadInt();
        v.chestChance = ins.ReadInt();
        v.chestLevel = ins.ReadInt();
        v.eventPoint = ins.ReadInt();
        v.energyPoint = ins.ReadInt();
        v.HardDropMaterialNum = ins.ReadInt();
        v.attackNum = ins.ReadInt();
        v.buyCount = ins.ReadInt();
        v.honourCoin = ins.ReadInt();
        v.hardDropEquipNum = ins.ReadInt();
        v.energyStone = ins.ReadInt();
        v.energyStoneChance = ins.ReadInt();
        v.specialDropAttackNum = ins.ReadInt();
        v.specialDropID = ins.ReadInt();
        v.cardExp = ins.ReadInt();
        EMapTimeType.Read(ins, out v.timeType);
        vectorInt.Read(ins, out v.timeVec);
        v.soulDust = ins.ReadInt();
        v.drop1 = ins.ReadString();
        v.drop2 = ins.ReadString();
        v.drop3 = ins.ReadString();
        vectorInt.Read(ins, out v.fixedDropVec);
    }
}
/// <summary>
/// Keys and values are serialized independently, so nothing here ties the int key to the ID stored
/// inside the SMapInfoData value.
/// </summary>
public class IDSMapInfoDataMap : System.Collections.Generic.Dictionary<int, SMapInfoData>
{
    public static void Write(Packet os, IDSMapInfoDataMap v)
    {
        // The count prefix tells Read how many key/value pairs follow; Write emits them in the
        // dictionary's enumeration order.
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<int, SMapInfoData> item in v)
        {
            os.WriteInt(item.Key);
            SMapInfoData.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out IDSMapInfoDataMap v)
    {
        v = new IDSMapInfoDataMap();
        // size is read once and counted down, so a stream count of 0 or any negative number yields
        // an empty map; with count 2 the loop reads key, value, key, value and stops.
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            int tmpKey = ins.ReadInt();
            SMapInfoData tmpValue;
            SMapInfoData.Read(ins, out tmpValue);
            // Dictionary.Add throws ArgumentException if the stream repeats a key, leaving the
            // remaining entries unread.
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Holds only a vectorInt, so its bytes are exactly those of vectorInt.Write with nothing added
/// before or after.
/// </summary>
public class SOnceShopItemInfo
{
    public vectorInt itemlist;

    public static void Write(Packet os, SOnceShopItemInfo v)
    {
        vectorInt.Write(os, v.itemlist);
    }

    public static void Read(Packet ins, out SOnceShopItemInfo v)
    {
        v = new SOnceShopItemInfo();
        vectorInt.Read(ins, out v.itemlist);
    }
}
/// <summary>
/// reward is not set in the constructor and defaults to false; on the wire it follows ID as one
/// WriteBool.
/// </summary>
public class SCardSetCollectInfo
{
    public SCardSetCollectInfo()
    {
        ID = 0;
    }

    public int ID;
    public bool reward;

    public static void Write(Packet os, SCardSetCollectInfo v)
    {
        os.WriteInt(v.ID);
        os.WriteBool(v.reward);
    }

    public static void Read(Packet ins, out SCardSetCollectInfo v)
    {
        v = new SCardSetCollectInfo();
        v.ID = ins.ReadInt();
        v.reward = ins.ReadBool();
    }
}
/// <summary>
/// Same count-then-pairs layout as IDSMapInfoDataMap, with SCardSetCollectInfo values.
/// </summary>
public class CardSetCollectInfoMap : System.Collections.Generic.Dictionary<int, SCardSetCollectInfo>
{
    public static void Write(Packet os, CardSetCollectInfoMap v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<int, SCardSetCollectInfo> item in v)
        {
            os.WriteInt(item.Key);
            SCardSetCollectInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out CardSetCollectInfoMap v)
    {
        v = new CardSetCollectInfoMap();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            int tmpKey = ins.ReadInt();
            SCardSetCollectInfo tmpValue;
            SCardSetCollectInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// A single-int record; its wire form is one WriteInt.
/// </summary>
public class SCardCollectInfo
{
    public SCardCollectInfo()
    {
        ID = 0;
    }

    public int ID;

    public static void Write(Packet os, SCardCollectInfo v)
    {
        os.WriteInt(v.ID);
    }

    public static void Read(Packet ins, out SCardCollectInfo v)
    {
        v = new SCardCollectInfo();
        v.ID = ins.ReadInt();
    }
}
/// <summary>
/// Count, then for each entry the int key followed by the value's own ID, so each ID-like number
/// appears twice per entry.
/// </summary>
public class CardCollectInfoMap : System.Collections.Generic.Dictionary<int, SCardCollectInfo>
{
    public static void Write(Packet os, CardCollectInfoMap v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<int, SCardCollectInfo> item in v)
        {
            os.WriteInt(item.Key);
            SCardCollectInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out CardCollectInfoMap v)
    {
        v = new CardCollectInfoMap();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            int tmpKey = ins.ReadInt();
            SCardCollectInfo tmpValue;
            SCardCollectInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Wraps one SItemInfo; cardinfo is null until Read assigns it or the caller sets it.
/// </summary>
public class SFriendCardInfo
{
    public SItemInfo cardinfo;

    public static void Write(Packet os, SFriendCardInfo v)
    {
        SItemInfo.Write(os, v.cardinfo);
    }

    public static void Read(Packet ins, out SFriendCardInfo v)
    {
        v = new SFriendCardInfo();
        SItemInfo.Read(ins, out v.cardinfo);
    }
}
/// <summary>
/// Uses SItemInfo_Old instead of SItemInfo, so its bytes follow the SItemInfo_Old format and it is
/// read only by the _old friend types below.
/// </summary>
public class SFriendCardInfo_Old
{
    public SItemInfo_Old cardinfo;

    public static void Write(Packet os, SFriendCardInfo_Old v)
    {
        SItemInfo_Old.Write(os, v.cardinfo);
    }

    public static void Read(Packet ins, out SFriendCardInfo_Old v)
    {
        v = new SFriendCardInfo_Old();
        SItemInfo_Old.Read(ins, out v.cardinfo);
    }
}
public class SFriendInfo_old
{
    /// <summary>
    /// level starts at 1 and the rest at zero or false; these defaults last only for locally built
    /// instances, since Read overwrites every field.
    /// </summary>
    public SFriendInfo_old()
    {
        level = 1;
        onlineflag = false;
        sendValue = 0;
        sendTime = 0;
        recvValue = 0;
        recvTime = 0;
        lastLoginTime = 0;
        cardUsedTime = 0;
    }

    public string nickname = string.Empty;
    public string account = string.Empty;
    public int level;
    public bool onlineflag;
    public string serverName = string.Empty;
    public int sendValue;
    public long sendTime;
    public int recvValue;
    public long recvTime;
    public long lastLoginTime;
    public long cardUsedTime;
    public SFriendCardInfo_Old cardInfo;

    /// <summary>
    /// Layout: three strings and a bool interleaved with ints and longs, then the old card info;
    /// sendTime, recvTime, lastLoginTime and cardUsedTime are 64-bit (WriteLong).
    /// </summary>
    public static void Write(Packet os, SFriendInfo_old v)
    {
        os.WriteString(v.nickname);
        os.WriteString(v.account);
        os.WriteInt(v.level);
        os.WriteBool(v.onlineflag);
        os.WriteString(v.serverName);
        os.WriteInt(v.sendValue);
        os.WriteLong(v.sendTime);
        os.WriteInt(v.recvValue);
        os.WriteLong(v.recvTime);
        os.WriteLong(v.lastLoginTime);
        os.WriteLong(v.cardUsedTime);
        SFriendCardInfo_Old.Write(os, v.cardInfo);
    }

    public static void Read(Packet ins, out SFriendInfo_old v)
    {
        v = new SFriendInfo_old();
        v.nickname = ins.ReadString();
        v.account = ins.ReadString();
        v.level = ins.ReadInt();
        v.onlineflag = ins.ReadBool();
        v.serverName = ins.ReadString();
        v.sendValue = ins.ReadInt();
        v.sendTime = ins.ReadLong();
        v.recvValue = ins.ReadInt();
        v.recvTime = ins.ReadLong();
        v.lastLoginTime = ins.ReadLong();
        v.cardUsedTime = ins.ReadLong();
        SFriendCardInfo_Old.Read(ins, out v.cardInfo);
    }
}
/// <summary>
/// Same leading layout as SFriendInfo_old up to cardUsedTime, then adds expeditionUsedTime, uses
/// SFriendCardInfo for the card, and appends totalSendEnergy.
/// </summary>
public class SFriendInfo
{
    public SFriendInfo()
    {
        level = 1;
        onlineflag = false;
        sendValue = 0;
        sendTime = 0;
        recvValue = 0;
        recvTime = 0;
        lastLoginTime = 0;
        cardUsedTime = 0;
        // expeditionUsedTime and totalSendEnergy are the two fields absent from SFriendInfo_old.
        expeditionUsedTime = 0;
        totalSendEnergy = 0;
    }

    public string nickname = string.Empty;
    public string account = string.Empty;
    public int level;
    public bool onlineflag;
    public string serverName = string.Empty;
    public int sendValue;
    public long sendTime;
    public int recvValue;
    public long recvTime;
    public long lastLoginTime;
    public long cardUsedTime;
    public long expeditionUsedTime;
    public SFriendCardInfo cardInfo;
    public int totalSendEnergy;

    public static void Write(Packet os, SFriendInfo v)
    {
        os.WriteString(v.nickname);
        os.WriteString(v.account);
        os.WriteInt(v.level);
        os.WriteBool(v.onlineflag);
        os.WriteString(v.serverName);
        os.WriteInt(v.sendValue);
        os.WriteLong(v.sendTime);
        os.WriteInt(v.recvValue);
        os.WriteLong(v.recvTime);
        os.WriteLong(v.lastLoginTime);
        os.WriteLong(v.cardUsedTime);
        // Inserted before the card info, so bytes written by SFriendInfo_old.Write cannot be read
        // with this Read: the card data would be taken as this long.
        os.WriteLong(v.expeditionUsedTime);
        SFriendCardInfo.Write(os, v.cardInfo);
        // totalSendEnergy closes the record; Read takes it after the nested card info has consumed
        // its own bytes.
        os.WriteInt(v.totalSendEnergy);
    }

    public static void Read(Packet ins, out SFriendInfo v)
    {
        v = new SFriendInfo();
        v.nickname = ins.ReadString();
        v.account = ins.ReadString();
        v.level = ins.ReadInt();
        v.onlineflag = ins.ReadBool();
        v.serverName = ins.ReadString();
        v.sendValue = ins.ReadInt();
        v.sendTime = ins.ReadLong();
        v.recvValue = ins.ReadInt();
        v.recvTime = ins.ReadLong();
        v.lastLoginTime = ins.ReadLong();
        v.cardUsedTime = ins.ReadLong();
        v.expeditionUsedTime = ins.ReadLong();
        SFriendCardInfo.Read(ins, out v.cardInfo);
        v.totalSendEnergy = ins.ReadInt();
    }
}
/// <summary>
/// String-keyed friend map; each key string is written before its SFriendInfo, and Read rejects a
/// repeated key via Dictionary.Add.
/// </summary>
public class mapFriendInfos : System.Collections.Generic.Dictionary<string, SFriendInfo>
{
    public static void Write(Packet os, mapFriendInfos v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<string, SFriendInfo> item in v)
        {
            os.WriteString(item.Key);
            SFriendInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out mapFriendInfos v)
    {
        v = new mapFriendInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            string tmpKey = ins.ReadString();
            SFriendInfo tmpValue;
            SFriendInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Untyped ArrayList of SFriendInfo; no count other than the list's own is stored.
/// </summary>
public class vectorFriendInfos : System.Collections.ArrayList
{
    public static void Write(Packet os, vectorFriendInfos v)
    {
        os.WriteInt(v.Count);
        // foreach casts each element to SFriendInfo; an element of another type throws
        // InvalidCastException partway through, after earlier elements were already written to the
        // packet.
        foreach (SFriendInfo tmpValue in v)
        {
            SFriendInfo.Write(os, tmpValue);
        }
    }

    public static void Read(Packet ins, out vectorFriendInfos v)
    {
        v = new vectorFriendInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            SFriendInfo tmpValue;
            SFriendInfo.Read(ins, out tmpValue);
            // Elements are appended in stream order, so list order survives the round trip.
            v.Add(tmpValue);
        }
    }
}
/// <summary>
/// applyTime is not set in the constructor and starts at 0; it is written last, after the nested
/// card info.
/// </summary>
public class SFriendApplyInfo
{
    public SFriendApplyInfo()
    {
        level = 1;
    }

    public string nickname = string.Empty;
    public int level;
    public string account = string.Empty;
    public SFriendCardInfo cardInfo;
    public long applyTime;

    public static void Write(Packet os, SFriendApplyInfo v)
    {
        os.WriteString(v.nickname);
        os.WriteInt(v.level);
        os.WriteString(v.account);
        SFriendCardInfo.Write(os, v.cardInfo);
        os.WriteLong(v.applyTime);
    }

    public static void Read(Packet ins, out SFriendApplyInfo v)
    {
        v = new SFriendApplyInfo();
        v.nickname = ins.ReadString();
        v.level = ins.ReadInt();
        v.account = ins.ReadString();
        SFriendCardInfo.Read(ins, out v.cardInfo);
        v.applyTime = ins.ReadLong();
    }
}
/// <summary>
/// Same string-keyed layout as mapFriendInfos, with SFriendApplyInfo values.
/// </summary>
public class mapFriendApplyInfos : System.Collections.Generic.Dictionary<string, SFriendApplyInfo>
{
    public static void Write(Packet os, mapFriendApplyInfos v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<string, SFriendApplyInfo> item in v)
        {
            os.WriteString(item.Key);
            SFriendApplyInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out mapFriendApplyInfos v)
    {
        v = new mapFriendApplyInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            string tmpKey = ins.ReadString();
            SFriendApplyInfo tmpValue;
            SFriendApplyInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Same as SFriendApplyInfo up to the card info but without applyTime, and with the old card type.
/// </summary>
public class SFriendApplyInfo_old
{
    public SFriendApplyInfo_old()
    {
        level = 1;
    }

    public string nickname = string.Empty;
    public int level;
    public string account = string.Empty;
    public SFriendCardInfo_Old cardInfo;

    public static void Write(Packet os, SFriendApplyInfo_old v)
    {
        os.WriteString(v.nickname);
        os.WriteInt(v.level);
        os.WriteString(v.account);
        SFriendCardInfo_Old.Write(os, v.cardInfo);
    }

    public static void Read(Packet ins, out SFriendApplyInfo_old v)
    {
        v = new SFriendApplyInfo_old();
        v.nickname = ins.ReadString();
        v.level = ins.ReadInt();
        v.account = ins.ReadString();
        SFriendCardInfo_Old.Read(ins, out v.cardInfo);
    }
}
/// <summary>
/// Count then string key and SFriendApplyInfo_old pairs.
/// </summary>
public class mapFriendApplyInfos_old : System.Collections.Generic.Dictionary<string, SFriendApplyInfo_old>
{
    public static void Write(Packet os, mapFriendApplyInfos_old v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<string, SFriendApplyInfo_old> item in v)
        {
            os.WriteString(item.Key);
            SFriendApplyInfo_old.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out mapFriendApplyInfos_old v)
    {
        v = new mapFriendApplyInfos_old();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            string tmpKey = ins.ReadString();
            SFriendApplyInfo_old tmpValue;
            SFriendApplyInfo_old.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// friendMaxNum defaults to 10 only for instances built locally; Read replaces it with the stream
/// value, and the three maps stay null until Read or the caller sets them.
/// </summary>
public class SRelationInfo
{
    public SRelationInfo()
    {
        deleteNum = 0;
        friendMaxNum = 10;
        getEnergyNum = 0;
        curFriendNum = 0;
        curBeApplyNum = 0;
    }

    public int deleteNum;
    public int friendMaxNum;
    public int getEnergyNum;
    public int curFriendNum;
    public int curBeApplyNum;
    /// <summary>
    /// friendMap, applyMap and beApplyMap are serialized in this order; applyMap and beApplyMap
    /// share a type, so only their position tells them apart on the wire.
    /// </summary>
    public mapFriendInfos friendMap;
    public mapFriendApplyInfos applyMap;
    public mapFriendApplyInfos beApplyMap;

    /// <summary>
    /// Five ints first, then three maps, each carrying its own count; curFriendNum and
    /// curBeApplyNum are written as stored, not computed from the maps' sizes.
    /// </summary>
    public static void Write(Packet os, SRelationInfo v)
    {
        os.WriteInt(v.deleteNum);
        os.WriteInt(v.friendMaxNum);
        os.WriteInt(v.getEnergyNum);
        os.WriteInt(v.curFriendNum);
        os.WriteInt(v.curBeApplyNum);
        mapFriendInfos.Write(os, v.friendMap);
        mapFriendApplyInfos.Write(os, v.applyMap);
        mapFriendApplyInfos.Write(os, v.beApplyMap);
    }

    public static void Read(Packet ins, out SRelationInfo v)
    {
        v = new SRelationInfo();
        v.deleteNum = ins.ReadInt();
        v.friendMaxNum = ins.ReadInt();
        v.getEnergyNum = ins.ReadInt();
        v.curFriendNum = ins.ReadInt();
        v.curBeApplyNum = ins.ReadInt();
        mapFriendInfos.Read(ins, out v.friendMap);
        mapFriendApplyInfos.Read(ins, out v.applyMap);
        mapFriendApplyInfos.Read(ins, out v.beApplyMap);
    }
}
/// <summary>
/// bagID is a byte and capacity and flag are unsigned; they use WriteByte and WriteUint, so their
/// widths differ from the int fields elsewhere.
/// </summary>
public class SBagInfo
{
    public SBagInfo()
    {
        bagID = 0;
        capacity = 0;
        flag = 0;
    }

    public byte bagID;
    public uint capacity;
    public uint flag;
    /// <summary>
    /// iteminfos is null until Read fills it; its layout comes from vectorItemInfos.
    /// </summary>
    public vectorItemInfos iteminfos;

    public static void Write(Packet os, SBagInfo v)
    {
        os.WriteByte(v.bagID);
        os.WriteUint(v.capacity);
        os.WriteUint(v.flag);
        vectorItemInfos.Write(os, v.iteminfos);
    }

    public static void Read(Packet ins, out SBagInfo v)
    {
        v = new SBagInfo();
        v.bagID = ins.ReadByte();
        v.capacity = ins.ReadUint();
        v.flag = ins.ReadUint();
        vectorItemInfos.Read(ins, out v.iteminfos);
    }
}
/// <summary>
/// Count, then each SBagInfo in list order; elements must be SBagInfo or the cast in foreach
/// throws.
/// </summary>
public class vectorBagInfos : System.Collections.ArrayList
{
    public static void Write(Packet os, vectorBagInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SBagInfo tmpValue in v)
        {
            SBagInfo.Write(os, tmpValue);
        }
    }

    public static void Read(Packet ins, out vectorBagInfos v)
    {
        v = new vectorBagInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            SBagInfo tmpValue;
            SBagInfo.Read(ins, out tmpValue);
            v.Add(tmpValue);
        }
    }
}
/// <summary>
/// Same header layout as SBagInfo, but items go through vectorItemInfos_old.
/// </summary>
public class SBagInfo_old
{
    public SBagInfo_old()
    {
        bagID = 0;
        capacity = 0;
        flag = 0;
    }

    public byte bagID;
    public uint capacity;
    public uint flag;
    public vectorItemInfos_old iteminfos;

    public static void Write(Packet os, SBagInfo_old v)
    {
        os.WriteByte(v.bagID);
        os.WriteUint(v.capacity);
        os.WriteUint(v.flag);
        vectorItemInfos_old.Write(os, v.iteminfos);
    }

    public static void Read(Packet ins, out SBagInfo_old v)
    {
        v = new SBagInfo_old();
        v.bagID = ins.ReadByte();
        v.capacity = ins.ReadUint();
        v.flag = ins.ReadUint();
        vectorItemInfos_old.Read(ins, out v.iteminfos);
    }
}
/// <summary>
/// List counterpart for SBagInfo_old, with the same count-then-elements layout.
/// </summary>
public class vectorBagInfos_old : System.Collections.ArrayList
{
    public static void Write(Packet os, vectorBagInfos_old v)
    {
        os.WriteInt(v.Count);
        foreach (SBagInfo_old tmpValue in v)
        {
            SBagInfo_old.Write(os, tmpValue);
        }
    }

    public static void Read(Packet ins, out vectorBagInfos_old v)
    {
        v = new vectorBagInfos_old();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            SBagInfo_old tmpValue;
            SBagInfo_old.Read(ins, out tmpValue);
            v.Add(tmpValue);
        }
    }
}
/// <summary>
/// Three bags in fixed order; Read assigns them by position, so the bagID inside each bag plays no
/// part in which field it lands in.
/// </summary>
public class SBagGroup
{
    public SBagInfo cardbag;
    public SBagInfo bankbag;
    public SBagInfo realEquipbag;

    public static void Write(Packet os, SBagGroup v)
    {
        SBagInfo.Write(os, v.cardbag);
        SBagInfo.Write(os, v.bankbag);
        SBagInfo.Write(os, v.realEquipbag);
    }

    public static void Read(Packet ins, out SBagGroup v)
    {
        v = new SBagGroup();
        SBagInfo.Read(ins, out v.cardbag);
        SBagInfo.Read(ins, out v.bankbag);
        SBagInfo.Read(ins, out v.realEquipbag);
    }
}
/// <summary>
/// isCaptain defaults to false; slot is unsigned and is written before the flag.
/// </summary>
public class SCardArrayCardInfo
{
    public SCardArrayCardInfo()
    {
        isCaptain = false;
    }

    public uint slot;
    public bool isCaptain;

    public static void Write(Packet os, SCardArrayCardInfo v)
    {
        os.WriteUint(v.slot);
        os.WriteBool(v.isCaptain);
    }

    public static void Read(Packet ins, out SCardArrayCardInfo v)
    {
        v = new SCardArrayCardInfo();
        v.slot = ins.ReadUint();
        v.isCaptain = ins.ReadBool();
    }
}
/// <summary>
/// uint-keyed map of card entries; the key is written with WriteUint and read back with ReadUint.
/// </summary>
public class CardArrayCardInfoMap : System.Collections.Generic.Dictionary<uint, SCardArrayCardInfo>
{
    public static void Write(Packet os, CardArrayCardInfoMap v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<uint, SCardArrayCardInfo> item in v)
        {
            os.WriteUint(item.Key);
            SCardArrayCardInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out CardArrayCardInfoMap v)
    {
        v = new CardArrayCardInfoMap();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            uint tmpKey = ins.ReadUint();
            SCardArrayCardInfo tmpValue;
            SCardArrayCardInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Two-level map: each outer uint key is followed by a whole inner CardArrayCardInfoMap with its
/// own count, e.g. outer count 1, key, inner count 2, then two key/entry pairs.
/// </summary>
public class CardArrayMap : System.Collections.Generic.Dictionary<uint, CardArrayCardInfoMap>
{
    public static void Write(Packet os, CardArrayMap v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<uint, CardArrayCardInfoMap> item in v)
        {
            os.WriteUint(item.Key);
            CardArrayCardInfoMap.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out CardArrayMap v)
    {
        v = new CardArrayMap();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            uint tmpKey = ins.ReadUint();
            CardArrayCardInfoMap tmpValue;
            // The inner map's Read consumes exactly its own count of entries, which leaves the
            // stream positioned at the next outer key.
            CardArrayCardInfoMap.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Holds just the nested map, so its wire form is CardArrayMap's.
/// </summary>
public class SCardArry
{
    public CardArrayMap carArray;

    public static void Write(Packet os, SCardArry v)
    {
        CardArrayMap.Write(os, v.carArray);
    }

    public static void Read(Packet ins, out SCardArry v)
    {
        v = new SCardArry();
        CardArrayMap.Read(ins, out v.carArray);
    }
}
/// <summary>
/// Four bags where SBagGroup has three: equipbag_old comes first, so the two group layouts differ
/// in length and order.
/// </summary>
public class SBagGroup_old
{
    public SBagInfo_old equipbag_old;
    public SBagInfo_old cardbag_old;
    public SBagInfo_old bankbag_old;
    public SBagInfo_old realEquipbag_old;

    public static void Write(Packet os, SBagGroup_old v)
    {
        SBagInfo_old.Write(os, v.equipbag_old);
        SBagInfo_old.Write(os, v.cardbag_old);
        SBagInfo_old.Write(os, v.bankbag_old);
        SBagInfo_old.Write(os, v.realEquipbag_old);
    }

    public static void Read(Packet ins, out SBagGroup_old v)
    {
        v = new SBagGroup_old();
        SBagInfo_old.Read(ins, out v.equipbag_old);
        SBagInfo_old.Read(ins, out v.cardbag_old);
        SBagInfo_old.Read(ins, out v.bankbag_old);
        SBagInfo_old.Read(ins, out v.realEquipbag_old);
    }
}
/// <summary>
/// leaderSlot is written as a signed int ahead of the item list.
/// </summary>
public class SDefCardArrayInfo
{
    public SDefCardArrayInfo()
    {
        leaderSlot = 0;
    }

    public int leaderSlot;
    public vectorItemInfos iteminfos;

    public static void Write(Packet os, SDefCardArrayInfo v)
    {
        os.WriteInt(v.leaderSlot);
        vectorItemInfos.Write(os, v.iteminfos);
    }

    public static void Read(Packet ins, out SDefCardArrayInfo v)
    {
        v = new SDefCardArrayInfo();
        v.leaderSlot = ins.ReadInt();
        vectorItemInfos.Read(ins, out v.iteminfos);
    }
}
/// <summary>
/// Wraps an int code; the constants run from 0 to 3, with eMin and eMax as bounds, but neither the
/// constructor nor Set checks the range, so any int is stored and serialized.
/// </summary>
public class EExtendType
{
    public const int EExtendType_eMin = 0;
    public const int EExtendType_Card = 1;
    public const int EExtendType_Friend = 2;
    public const int EExtendType_eMax = 3;

    public EExtendType()
    {
        _value = 0;
    }

    public EExtendType(int v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EExtendType v)
    {
        // The code is written as a plain int; a null v throws NullReferenceException here.
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out EExtendType v)
    {
        v = new EExtendType();
        v._value = os.ReadInt();
    }

    /// <summary>
    /// Returns the raw code, to be compared against the constants above.
    /// </summary>
    public int Get()
    {
        return _value;
    }

    public void Set(int v)
    {
        _value = v;
    }

    /// <summary>
    /// Returns the code as a decimal number such as "1", not a constant's name.
    /// </summary>
    public string GetString()
    {
        return _value.ToString();
    }

    private int _value;
}
/// <summary>
/// count starts at 1 for locally built instances; Read overwrites it.
/// </summary>
public class SExtendInfo
{
    public SExtendInfo()
    {
        count = 1;
    }

    public EExtendType extendtype;
    public int count;

    public static void Write(Packet os, SExtendInfo v)
    {
        // The type code comes before count; a null extendtype makes EExtendType.Write throw
        // NullReferenceException.
        EExtendType.Write(os, v.extendtype);
        os.WriteInt(v.count);
    }

    public static void Read(Packet ins, out SExtendInfo v)
    {
        v = new SExtendInfo();
        EExtendType.Read(ins, out v.extendtype);
        v.count = ins.ReadInt();
    }
}
/// <summary>
/// Count then SExtendInfo elements; non-SExtendInfo elements throw during the foreach cast.
/// </summary>
public class vectorExtendInfos : System.Collections.ArrayList
{
    public static void Write(Packet os, vectorExtendInfos v)
    {
        os.WriteInt(v.Count);
        foreach (SExtendInfo tmpValue in v)
        {
            SExtendInfo.Write(os, tmpValue);
        }
    }

    public static void Read(Packet ins, out vectorExtendInfos v)
    {
        v = new vectorExtendInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            SExtendInfo tmpValue;
            SExtendInfo.Read(ins, out tmpValue);
            v.Add(tmpValue);
        }
    }
}
/// <summary>
/// int-keyed SExtendInfo map; the key is stored separately from the extendtype inside each value.
/// </summary>
public class mapExtendInfos : System.Collections.Generic.Dictionary<int, SExtendInfo>
{
    public static void Write(Packet os, mapExtendInfos v)
    {
        os.WriteInt(v.Count);
        foreach (System.Collections.Generic.KeyValuePair<int, SExtendInfo> item in v)
        {
            os.WriteInt(item.Key);
            SExtendInfo.Write(os, item.Value);
        }
    }

    public static void Read(Packet ins, out mapExtendInfos v)
    {
        v = new mapExtendInfos();
        for (int size = ins.ReadInt(); size > 0; size--)
        {
            int tmpKey = ins.ReadInt();
            SExtendInfo tmpValue;
            SExtendInfo.Read(ins, out tmpValue);
            v.Add(tmpKey, tmpValue);
        }
    }
}
/// <summary>
/// Int wrapper for mail kinds; constants 0 to 4, and the two eType_ names are aliases with no wire
/// values of their own.
/// </summary>
public class EMailType
{
    public const int eMailType_System = 0;
    public const int eMailType_User = 1;
    public const int eMail_Special = 2;
    public const int eMailType_Reject = 3;
    public const int eMailType_GuildAuction = 4;
    /// <summary>
    /// eType_RewardMail equals eMailType_System (0) and eType_PlayerMail equals eMailType_User (1),
    /// so comparisons with either name match the same code.
    /// </summary>
    public const int eType_RewardMail = eMailType_System;
    public const int eType_PlayerMail = eMailType_User;

    public EMailType()
    {
        // A default-constructed EMailType holds 0, which is eMailType_System.
        _value = 0;
    }

    public EMailType(int v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EMailType v)
    {
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out EMailType v)
    {
        v = new EMailType();
        v._value = os.ReadInt();
    }

    public int Get()
    {
        return _value;
    }

    public void Set(int v)
    {
        _value = v;
    }

    public string GetString()
    {
        return _value.ToString();
    }

    private int _value;
}
/// <summary>
/// Int wrapper for mail state; a default instance holds 0, eMailState_Unread, and Set accepts
/// values outside 0 to 2 unchecked.
/// </summary>
public class EMailState
{
    public const int eMailState_Unread = 0;
    public const int eMailState_Read = 1;
    public const int eMailState_Deleted = 2;

    public EMailState()
    {
        _value = 0;
    }

    public EMailState(int v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EMailState v)
    {
        ins.WriteInt(v._value);
    }

    /// <summary>
    /// Reads one int from the stream into a new instance, mirroring Write.
    /// </summary>
    public static void Read(Packet os, out EMailState v)
    {
        v = new EMailState();
        v._value = os.ReadInt();
    }

    public int Get()
    {
        return _value;
    }

    public void Set(int v)
    {
        _value = v;
    }

    public string GetString()
    {
        return _value.ToString();
    }

    private int _value;
}
