/*
 * Shared item wire types: integer wrapper classes that act as enums for item kinds and attribute
 * kinds, the static item prototype, a three-part item identifier, and per-item attribute and skill
 * collections. Every type pairs a static Write with a static Read that walk the same fields in the
 * same order through a Packet. Composite types call the nested types' methods, so an item
 * prototype or an attribute list is serialized as one continuous run. Collections are encoded as
 * an int count followed by that many elements, each preceded by its key in the case of maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Wraps an Int32 so it can be passed and serialized like an enum. The constants name the known
/// values, and SITEMTYPE_MAX = 21 sits one past the last named value (SITEMTYPE_Other = 20).
/// Nothing limits _value to that range.
/// </summary>
public class SItemType
{
    public const Int32 SITEMTYPE_NULL = 0;
    public const Int32 SITEMTYPE_Card = 1;
    public const Int32 SITEMTYPE_DevilFruit = 2;
    public const Int32 SITEMTYPE_Energy = 3;
    public const Int32 SITEMTYPE_CardTicket = 4;
    public const Int32 SITEMTYPE_BossChest = 5;
    public const Int32 SITEMTYPE_Shop = 6;
    public const Int32 SITEMTYPE_BossEnergy = 7;
    public const Int32 SITEMTYPE_PvPTicket = 8;
    public const Int32 SITEMTYPE_Gold = 9;
    public const Int32 SITEMTYPE_ReviveTicket = 10;
    public const Int32 SITEMTYPE_Material = 11;
    public const Int32 SITEMTYPE_Equipment = 12;
    public const Int32 SITEMTYPE_EquipmentSplit = 13;
    public const Int32 SITEMTYPE_MagicStone = 14;
    public const Int32 SITEMTYPE_FastEndCard = 15;
    public const Int32 SITEMTYPE_CardSplit = 16;
    public const Int32 SITEMTYPE_Money = 17;
    public const Int32 SITEMTYPE_Hope = 18;
    public const Int32 SITEMTYPE_Exp = 19;
    public const Int32 SITEMTYPE_Other = 20;
    public const Int32 SITEMTYPE_MAX = 21;
    private Int32 _value;

    public SItemType()
    {
        _value = 0;
    }

    public SItemType(Int32 v)
    {
        _value = v;
    }

    /// <summary>
    /// Serializes only the wrapped integer. The constant names are never written.
    /// </summary>
    public static void Write(Packet ins, SItemType v)
    {
        ins.WriteInt(v._value);
    }

    /// <summary>
    /// Stores whatever integer is read, including values outside the named constants. For example,
    /// 99 is kept as is.
    /// </summary>
    public static void Read(Packet os, out SItemType v)
    {
        v = new SItemType();
        v._value = os.ReadInt();
    }

    public Int32 Get()
    {
        return _value;
    }

    public void Set(Int32 v)
    {
        _value = v;
    }

    /// <summary>
    /// Returns the decimal number, not a constant name: a wrapper holding 9 yields "9".
    /// </summary>
    public string GetString()
    {
        return _value.ToString();
    }
}

/// <summary>
/// Static description of an item kind. Type is an SItemType wrapper, and MergeIDVec is an integer
/// list serialized through vectorInt.
/// </summary>
public class SItemPrototype
{
	  public SItemPrototype()
    {  
    	ID = 0; 
    	Name = string.Empty; 
    	PicID = string.Empty; 
    	rarity = 0; 
    	Des = string.Empty; 
    	IntParam = 0; 
	}
    public Int32 ID;
    public string Name = string.Empty;
    public string PicID = string.Empty;
    public Int32 rarity;
    public string Des = string.Empty;
    public Int32 CoinSell;
    public bool CanTransaction;
    public Int32 Accumulation;
    public Int32 LevelRequirement;
    public Int32 PvPLevelRequirement;
    public SItemType Type;
    public Int32 EquipPoint;
    public Int32 MaxCount;
    public Single FloatParam;
    public Int32 IntParam;
    public vectorInt MergeIDVec;
    /// <summary>
    /// This field order is the wire layout that Read must repeat exactly. That includes the bool
    /// CanTransaction between CoinSell and Accumulation, and the single FloatParam just before
    /// IntParam.
    /// </summary>
    public static void Write( Packet os, SItemPrototype v )
    {
    	os.WriteInt(v.ID);
    	os.WriteString(v.Name);
    	os.WriteString(v.PicID);
    	os.WriteInt(v.rarity);
    	os.WriteString(v.Des);
    	os.WriteInt(v.CoinSell);
    	os.WriteBool(v.CanTransaction);
    	os.WriteInt(v.Accumulation);
    	os.WriteInt(v.LevelRequirement);
    	os.WriteInt(v.PvPLevelRequirement);
    	SItemType.Write(os, v.Type);
    	os.WriteInt(v.EquipPoint);
    	os.WriteInt(v.MaxCount);
    	os.WriteFloat(v.FloatParam);
    	os.WriteInt(v.IntParam);
    	vectorInt.Write(os, v.MergeIDVec);
    }
    public static void Read( Packet ins, out SItemPrototype v )
    {
    	v = new SItemPrototype();
	    v.ID = ins.ReadInt();
    	v.Name = ins.ReadString();
    	v.PicID = ins.ReadString();
    	v.rarity = ins.ReadInt();
    	v.Des = ins.ReadString();
    	v.CoinSell = ins.ReadInt();
    	v.CanTransaction = ins.ReadBool();
    	v.Accumulation = ins.ReadInt();
    	v.LevelRequirement = ins.ReadInt();
    	v.PvPLevelRequirement = ins.ReadInt();
    	SItemType.Read(ins, out v.Type);
    	v.EquipPoint = ins.ReadInt();
    	v.MaxCount = ins.ReadInt();
    	v.FloatParam = ins.ReadFloat();
    	v.IntParam = ins.ReadInt();
    	vectorInt.Read(ins, out v.MergeIDVec);
    }
}

/// <summary>
/// Identifies an item instance by two 16-bit parts and one 32-bit serial.
/// </summary>
public class ItemGuid
{
	  public ItemGuid()
    {  
    	worldID = 0; 
    	gameID = 0; 
    	serialID = 0; 
	}
    public UInt16 worldID;
    public UInt16 gameID;
    public Int32 serialID;
    /// <summary>
    /// worldID and gameID are written with WriteUshort. The reader must use ReadUshort for both, or
    /// serialID would be taken from the wrong position in the stream.
    /// </summary>
    public static void Write( Packet os, ItemGuid v )
    {
    	os.WriteUshort(v.worldID);
    	os.WriteUshort(v.gameID);
    	os.WriteInt(v.serialID);
    }
    public static void Read( Packet ins, out ItemGuid v )
    {
    	v = new ItemGuid();
	    v.worldID = ins.ReadUshort();
    	v.gameID = ins.ReadUshort();
    	v.serialID = ins.ReadInt();
    }
}

/// <summary>
/// Integer wrapper for attribute kinds: values 1 to 14 are named, and SITEMATTR_MAX is 15. As with
/// SItemType, the stored value is not checked against the range.
/// </summary>
public class SItemAttribTypeEnum
{
    public const Int32 SITEMATTR_NULL = 0;
    public const Int32 SITEMATTR_HP = 1;
    public const Int32 SITEMATTR_ATK = 2;
    public const Int32 SITEMATTR_DEF = 3;
    public const Int32 SITEMATTR_CRI = 4;
    public const Int32 SITEMATTR_EXP = 5;
    public const Int32 SITEMATTR_MAXEXP = 6;
    public const Int32 SITEMATTR_PVPCOOLDOWNTIME = 7;
    public const Int32 SITEMATTR_BaseHP = 8;
    public const Int32 SITEMATTR_BaseATK = 9;
    public const Int32 SITEMATTR_BaseDEF = 10;
    public const Int32 SITEMATTR_HPRate = 11;
    public const Int32 SITEMATTR_ATKRate = 12;
    public const Int32 SITEMATTR_DEFRate = 13;
    public const Int32 SITEMATTR_LostIslandTime = 14;
    public const Int32 SITEMATTR_MAX = 15;
    private Int32 _value;

    public SItemAttribTypeEnum()
    {
        _value = 0;
    }

    public SItemAttribTypeEnum(Int32 v)
    {
        _value = v;
    }

    public static void Write(Packet ins, SItemAttribTypeEnum v)
    {
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out SItemAttribTypeEnum v)
    {
        v = new SItemAttribTypeEnum();
        v._value = os.ReadInt();
    }

    public Int32 Get()
    {
        return _value;
    }

    public void Set(Int32 v)
    {
        _value = v;
    }

    public string GetString()
    {
        return _value.ToString();
    }
}

/// <summary>
/// One attribute entry. attrID is a Byte while the kinds in SItemAttribTypeEnum are Int32
/// constants, so a kind above 255 cannot be stored here. attrVal is unsigned.
/// </summary>
public class SItemAttributeInfo
{
	  public SItemAttributeInfo()
    {  
    	attrID = 0; 
    	attrVal = 0; 
	}
    public Byte attrID;
    public UInt32 attrVal;
    public static void Write( Packet os, SItemAttributeInfo v )
    {
    	os.WriteByte(v.attrID);
    	os.WriteUint(v.attrVal);
    }
    public static void Read( Packet ins, out SItemAttributeInfo v )
    {
    	v = new SItemAttributeInfo();
	    v.attrID = ins.ReadByte();
    	v.attrVal = ins.ReadUint();
    }
}

/// <summary>
/// Untyped ArrayList meant to hold SItemAttributeInfo entries. The foreach in Write casts each
/// element, so an element of any other type makes Write throw InvalidCastException.
/// </summary>
public class vectorSItemAttributeInfos : System.Collections.ArrayList
{
    public static void Write( Packet os, vectorSItemAttributeInfos v )
    {
    	os.WriteInt(v.Count);
			foreach( SItemAttributeInfo item in v )
			{
				SItemAttributeInfo.Write(os, item );
			}
    }
    public static void Read( Packet ins, out vectorSItemAttributeInfos v )
    {
    	v = new vectorSItemAttributeInfos();
    	// The element count is read first. A count of 0 yields an empty list, and the loop stops
    	// exactly when i reaches count.
    	int count = ins.ReadInt();
    	for ( int i = 0; i != count; ++i )
    	{
			SItemAttributeInfo _val;
			SItemAttributeInfo.Read(ins, out _val);
    		v.Add(_val);
    	}
    }
}

public class SItemSkillInfo
{
	  public SItemSkillInfo()
    {  
    	skillID = 0; 
	}
    public Int32 skillID;
    public static void Write( Packet os, SItemSkillInfo v )
    {
    	os.WriteInt(v.skillID);
    }
    public static void Read( Packet ins, out SItemSkillInfo v )
    {
    	v = new SItemSkillInfo();
	    v.skillID = ins.ReadInt();
    }
}

/// <summary>
/// Skill entries keyed by Int32. On the wire each pair is the key followed by the entry's single
/// skillID, so the key and skillID are stored separately even when they are equal.
/// </summary>
public class ItemSkillInfoMap : Dictionary<Int32,SItemSkillInfo>
{
    public static void Write( Packet os, ItemSkillInfoMap v )
    {
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<Int32, SItemSkillInfo> item in v )
			{
				os.WriteInt(item.Key);
				SItemSkillInfo.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out ItemSkillInfoMap v )
    {
    	v = new ItemSkillInfoMap();
    	Int32 count = ins.ReadInt();
    	for ( Int32 i = 0; i != count; ++i )
    	{
			// The key is read before the value, matching Write. If a key repeats, Dictionary.Add
			// throws ArgumentException.
			Int32 key = ins.ReadInt();
			SItemSkillInfo _val;
			SItemSkillInfo.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}
