/*
 * Shop entry records and their list and map containers, plus integer wrapper types for shop, map,
 * map-time and map-open kinds. SShopItemInfo is written and read through a Packet one field at a
 * time, in one fixed order. The containers write a count before their elements or key/entry pairs.
 * Each wrapper serializes only its single Int32 and accepts any value on read, so its constants
 * only give names to values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Shop entry with non-zero constructor defaults: level 1, moneyType 1, price 10, visible true,
/// shopType 1, and both leftBuyCount and leftBuyTime at -1. The constructor does not assign
/// validTime, limitCardMap or sameid.
/// </summary>
public class SShopItemInfo
{
	  public SShopItemInfo()
    {  
    	ID = 0; 
    	perfrab = 0; 
    	level = 1; 
    	moneyType = 1;
    	price = 10;
    	isVisible = true;
    	shopType = 1;
    	subShopType = 0;
    	leftBuyCount = -1;
    	leftBuyTime = -1;
    	isDiscount = 0;
    	lastRanomCardTime = 0;
    	totalTime = 0;
	}
    public Int32 ID;
    public Int32 perfrab;
    public UInt32 level;
    public Int32 moneyType;
    public Int32 price;
    public bool isVisible;
    public Int32 shopType;
    public Int32 subShopType;
    public Int32 leftBuyCount;
    public Int32 leftBuyTime;
    public Int32 isDiscount;
    public Int64 validTime;
    public mapIntInt limitCardMap;
    public Int32 sameid;
    public Int32 lastRanomCardTime;
    public Int32 totalTime;
    /// <summary>
    /// level is written as an unsigned int, and validTime as a long between isDiscount and
    /// limitCardMap. This order is the layout Read expects.
    /// </summary>
    public static void Write( Packet os, SShopItemInfo v )
    {
    	os.WriteInt(v.ID);
    	os.WriteInt(v.perfrab);
    	os.WriteUint(v.level);
    	os.WriteInt(v.moneyType);
    	os.WriteInt(v.price);
    	os.WriteBool(v.isVisible);
    	os.WriteInt(v.shopType);
    	os.WriteInt(v.subShopType);
    	os.WriteInt(v.leftBuyCount);
    	os.WriteInt(v.leftBuyTime);
    	os.WriteInt(v.isDiscount);
    	os.WriteLong(v.validTime);
    	mapIntInt.Write(os, v.limitCardMap);
    	os.WriteInt(v.sameid);
    	os.WriteInt(v.lastRanomCardTime);
    	os.WriteInt(v.totalTime);
    }
    /// <summary>
    /// The limitCardMap read sits between validTime and sameid, so the three ints after it depend
    /// on mapIntInt.Read consuming exactly what mapIntInt.Write wrote.
    /// </summary>
    public static void Read( Packet ins, out SShopItemInfo v )
    {
    	v = new SShopItemInfo();
	    v.ID = ins.ReadInt();
    	v.perfrab = ins.ReadInt();
    	v.level = ins.ReadUint();
    	v.moneyType = ins.ReadInt();
    	v.price = ins.ReadInt();
    	v.isVisible = ins.ReadBool();
    	v.shopType = ins.ReadInt();
    	v.subShopType = ins.ReadInt();
    	v.leftBuyCount = ins.ReadInt();
    	v.leftBuyTime = ins.ReadInt();
    	v.isDiscount = ins.ReadInt();
    	v.validTime = ins.ReadLong();
    	mapIntInt.Read(ins, out v.limitCardMap);
    	v.sameid = ins.ReadInt();
    	v.lastRanomCardTime = ins.ReadInt();
    	v.totalTime = ins.ReadInt();
    }
}

/// <summary>
/// Shop kinds 0 to 2. A new wrapper holds 0, which is eCountLimit.
/// </summary>
public class EShopType
{
    public const Int32 eCountLimit = 0;
    public const Int32 eCountLimitPersonal = 1;
    public const Int32 eTimeLimit = 2;    
    private Int32 _value;

    public EShopType()
    {
        _value = 0;
    }

    public EShopType(Int32 v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EShopType v)
    {
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out EShopType v)
    {
        v = new EShopType();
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
/// List of shop entries encoded as a count and then the entries. The foreach in Write casts each
/// element to SShopItemInfo.
/// </summary>
public class vectorShopItemInfos : System.Collections.ArrayList
{
    public static void Write( Packet os, vectorShopItemInfos v )
    {
    	os.WriteInt(v.Count);
			foreach( SShopItemInfo item in v )
			{
				SShopItemInfo.Write(os, item );
			}
    }
    public static void Read( Packet ins, out vectorShopItemInfos v )
    {
    	v = new vectorShopItemInfos();
    	int count = ins.ReadInt();
    	for ( int i = 0; i != count; ++i )
    	{
			SShopItemInfo _val;
			SShopItemInfo.Read(ins, out _val);
    		v.Add(_val);
    	}
    }
}

/// <summary>
/// Shop entries keyed by Int32, encoded as a count then key/entry pairs. The key is stored
/// separately from the entry's own ID field, and a repeated key on read makes Dictionary.Add throw.
/// </summary>
public class IDShopItemInfoMap : Dictionary<Int32,SShopItemInfo>
{
    public static void Write( Packet os, IDShopItemInfoMap v )
    {
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<Int32, SShopItemInfo> item in v )
			{
				os.WriteInt(item.Key);
				SShopItemInfo.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out IDShopItemInfoMap v )
    {
    	v = new IDShopItemInfoMap();
    	Int32 count = ins.ReadInt();
    	for ( Int32 i = 0; i != count; ++i )
    	{
			Int32 key = ins.ReadInt();
			SShopItemInfo _val;
			SShopItemInfo.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}

/// <summary>
/// Normal and Difficult are aliases: Normal equals eMapType_simplePvE (1) and Difficult equals
/// eMapType_hardPvE (2). The stored integer therefore cannot show which name was used.
/// </summary>
public class EMapType
{
    public const Int32 eMapType_tutorial = 0;
    public const Int32 eMapType_simplePvE = 1;
    public const Int32 eMapType_hardPvE = 2;
    public const Int32 Normal = eMapType_simplePvE;
    public const Int32 Difficult = eMapType_hardPvE;
    public const Int32 eMapType_Event = 3;
    public const Int32 eMapType_LostIsland = 4;
    
    private Int32 _value;

    public EMapType()
    {
        _value = 0;
    }

    public EMapType(Int32 v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EMapType v)
    {
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out EMapType v)
    {
        v = new EMapType();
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
/// Map time kinds 0 to 5. A new wrapper holds 0, which is eMapTimeType_normal.
/// </summary>
public class EMapTimeType
{
    public const Int32 eMapTimeType_normal = 0;
    public const Int32 eMapTimeType_hour = 1;
    public const Int32 eMapTimeType_day = 2;
    public const Int32 eMapTimeType_week = 3;
    public const Int32 eMapTimeType_month = 4;
    public const Int32 eMapTimeType_date = 5;
    private Int32 _value;

    public EMapTimeType()
    {
        _value = 0;
    }

    public EMapTimeType(Int32 v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EMapTimeType v)
    {
        ins.WriteInt(v._value);
    }

    public static void Read(Packet os, out EMapTimeType v)
    {
        v = new EMapTimeType();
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
/// eMapOpenType_Always and eMapOpenType_Level both equal 0, so after Read a value of 0 matches both
/// names. eMapOpenType_Map is 1.
/// </summary>
public class EMapOpenType
{
    public const Int32 eMapOpenType_Always = 0;
    public const Int32 eMapOpenType_Level = 0;
    public const Int32 eMapOpenType_Map = 1;
    private Int32 _value;

    public EMapOpenType()
    {
        _value = 0;
    }

    public EMapOpenType(Int32 v)
    {
        _value = v;
    }

    public static void Write(Packet ins, EMapOpenType v)
    {
        ins.WriteInt(v._value);
    }

    /// <summary>
    /// Stores any integer read. For example, 7 is kept as is even though no constant names it.
    /// </summary>
    public static void Read(Packet os, out EMapOpenType v)
    {
        v = new EMapOpenType();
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
