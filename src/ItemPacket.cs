/*
 * Per-player item and agent state as sent over the wire: equipment entries, per-key counters, item
 * instances in two layouts, agents, and the lists and maps that group them. Each type has a static
 * Write and a static Read that process the same fields in the same order through a Packet.
 * Composite records hand off to the nested types, so SItemInfo writes its ItemGuid, attribute
 * list, skill map and equipment map inline after its scalar fields. SItemInfo and SItemInfo_Old
 * share their leading fields but differ in the tail, so a stream written with one layout cannot be
 * read back with the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Equipment entry. A new instance starts at level 1 rather than 0.
/// </summary>
public class SCardEquipInfo
{
	  public SCardEquipInfo()
    {  
    	equipID = 0; 
    	equipLevel = 1; 
	}
    public Int32 equipID;
    public Int32 equipLevel;
    public static void Write( Packet os, SCardEquipInfo v )
    {
    	os.WriteInt(v.equipID);
    	os.WriteInt(v.equipLevel);
    }
    public static void Read( Packet ins, out SCardEquipInfo v )
    {
    	v = new SCardEquipInfo();
	    v.equipID = ins.ReadInt();
    	v.equipLevel = ins.ReadInt();
    }
}

/// <summary>
/// Equipment entries keyed by Int32, encoded as a count followed by key/entry pairs. A repeated key
/// on read makes Dictionary.Add throw.
/// </summary>
public class CardEquipMap : Dictionary<Int32,SCardEquipInfo>
{
    public static void Write( Packet os, CardEquipMap v )
    {
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<Int32, SCardEquipInfo> item in v )
			{
				os.WriteInt(item.Key);
				SCardEquipInfo.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out CardEquipMap v )
    {
    	v = new CardEquipMap();
    	Int32 count = ins.ReadInt();
    	for ( Int32 i = 0; i != count; ++i )
    	{
			Int32 key = ins.ReadInt();
			SCardEquipInfo _val;
			SCardEquipInfo.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}

/// <summary>
/// Counter record with two Int32 counts and a 64-bit lastGetTime written with WriteLong. A new
/// instance has all three at 0.
/// </summary>
public class keyValueInfo
{
	  public keyValueInfo()
    {  
    	getnum = 0; 
    	totalnum = 0; 
    	lastGetTime = 0; 
	}
    public Int32 getnum;
    public Int32 totalnum;
    public Int64 lastGetTime;
    public static void Write( Packet os, keyValueInfo v )
    {
    	os.WriteInt(v.getnum);
    	os.WriteInt(v.totalnum);
    	os.WriteLong(v.lastGetTime);
    }
    public static void Read( Packet ins, out keyValueInfo v )
    {
    	v = new keyValueInfo();
	    v.getnum = ins.ReadInt();
    	v.totalnum = ins.ReadInt();
    	v.lastGetTime = ins.ReadLong();
    }
}

public class keyValueInfoMap : Dictionary<Int32,keyValueInfo>
{
    public static void Write( Packet os, keyValueInfoMap v )
    {
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<Int32, keyValueInfo> item in v )
			{
				os.WriteInt(item.Key);
				keyValueInfo.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out keyValueInfoMap v )
    {
    	v = new keyValueInfoMap();
    	Int32 count = ins.ReadInt();
    	for ( Int32 i = 0; i != count; ++i )
    	{
			Int32 key = ins.ReadInt();
			keyValueInfo _val;
			keyValueInfo.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}

/// <summary>
/// Item instance. The constructor sets level and count to 1, but it does not assign guid, property,
/// skillInfoMap or equipmentMap; Read fills them from the stream.
/// </summary>
public class SItemInfo
{
	  public SItemInfo()
    {  
    	ID = 0; 
    	level = 1; 
    	slot = 0; 
    	count = 1; 
    	flag = 0; 
	}
    public Int32 ID;
    public ItemGuid guid;
    public Int32 level;
    public Int32 slot;
    public Int32 count;
    public UInt32 flag;
    public Int64 validTime;
    public vectorSItemAttributeInfos property;
    public ItemSkillInfoMap skillInfoMap;
    public CardEquipMap equipmentMap;
    /// <summary>
    /// Writes the scalar fields first, then validTime as a long, then the three collections in the
    /// order attributes, skills, equipment. Read follows the same order.
    /// </summary>
    public static void Write( Packet os, SItemInfo v )
    {
    	os.WriteInt(v.ID);
    	ItemGuid.Write(os, v.guid);
    	os.WriteInt(v.level);
    	os.WriteInt(v.slot);
    	os.WriteInt(v.count);
    	os.WriteUint(v.flag);
    	os.WriteLong(v.validTime);
    	vectorSItemAttributeInfos.Write(os, v.property);
    	ItemSkillInfoMap.Write(os, v.skillInfoMap);
    	CardEquipMap.Write(os, v.equipmentMap);
    }
    public static void Read( Packet ins, out SItemInfo v )
    {
    	v = new SItemInfo();
	    v.ID = ins.ReadInt();
    	ItemGuid.Read(ins, out v.guid);
    	v.level = ins.ReadInt();
    	v.slot = ins.ReadInt();
    	v.count = ins.ReadInt();
    	v.flag = ins.ReadUint();
    	v.validTime = ins.ReadLong();
    	vectorSItemAttributeInfos.Read(ins, out v.property);
    	ItemSkillInfoMap.Read(ins, out v.skillInfoMap);
    	CardEquipMap.Read(ins, out v.equipmentMap);
    }
}

/// <summary>
/// Item instance in the alternate layout. It has the same leading fields as SItemInfo, then
/// curSkillMap (a mapIntInt) before skillInfoMap, and it has no equipmentMap.
/// </summary>
public class SItemInfo_Old
{
	  public SItemInfo_Old()
    {  
    	ID = 0; 
    	level = 1; 
    	slot = 0; 
    	count = 1; 
    	flag = 0; 
	}
    public Int32 ID;
    public ItemGuid guid;
    public Int32 level;
    public Int32 slot;
    public Int32 count;
    public UInt32 flag;
    public Int64 validTime;
    public vectorSItemAttributeInfos property;
    public mapIntInt curSkillMap;
    public ItemSkillInfoMap skillInfoMap;
    public static void Write( Packet os, SItemInfo_Old v )
    {
    	os.WriteInt(v.ID);
    	ItemGuid.Write(os, v.guid);
    	os.WriteInt(v.level);
    	os.WriteInt(v.slot);
    	os.WriteInt(v.count);
    	os.WriteUint(v.flag);
    	os.WriteLong(v.validTime);
    	vectorSItemAttributeInfos.Write(os, v.property);
    	mapIntInt.Write(os, v.curSkillMap);
    	ItemSkillInfoMap.Write(os, v.skillInfoMap);
    }
    /// <summary>
    /// Must be paired only with data from SItemInfo_Old.Write. Data from SItemInfo.Write would put
    /// the skill map where curSkillMap is expected.
    /// </summary>
    public static void Read( Packet ins, out SItemInfo_Old v )
    {
    	v = new SItemInfo_Old();
	    v.ID = ins.ReadInt();
    	ItemGuid.Read(ins, out v.guid);
    	v.level = ins.ReadInt();
    	v.slot = ins.ReadInt();
    	v.count = ins.ReadInt();
    	v.flag = ins.ReadUint();
    	v.validTime = ins.ReadLong();
    	vectorSItemAttributeInfos.Read(ins, out v.property);
    	mapIntInt.Read(ins, out v.curSkillMap);
    	ItemSkillInfoMap.Read(ins, out v.skillInfoMap);
    }
}

public class vectorItemInfos : System.Collections.ArrayList
{
    /// <summary>
    /// This typed indexer hides ArrayList's object indexer, so callers get an SItemInfo without
    /// casting. The getter's cast throws InvalidCastException if some other type was stored.
    /// </summary>
    public new SItemInfo this[int index] { get { return (SItemInfo)base[index]; } set { base[index] = value; } }
    public static void Write( Packet os, vectorItemInfos v )
    {
    	os.WriteInt(v.Count);
			foreach( SItemInfo item in v )
			{
				SItemInfo.Write(os, item );
			}
    }
    public static void Read( Packet ins, out vectorItemInfos v )
    {
    	v = new vectorItemInfos();
    	int count = ins.ReadInt();
    	for ( int i = 0; i != count; ++i )
    	{
			SItemInfo _val;
			SItemInfo.Read(ins, out _val);
    		v.Add(_val);
    	}
    }
}

/// <summary>
/// List of SItemInfo_Old entries using the same count-then-elements encoding. It has no typed
/// indexer, so callers must cast what they read.
/// </summary>
public class vectorItemInfos_old : System.Collections.ArrayList
{
    public static void Write( Packet os, vectorItemInfos_old v )
    {
    	os.WriteInt(v.Count);
			foreach( SItemInfo_Old item in v )
			{
				SItemInfo_Old.Write(os, item );
			}
    }
    public static void Read( Packet ins, out vectorItemInfos_old v )
    {
    	v = new vectorItemInfos_old();
    	int count = ins.ReadInt();
    	for ( int i = 0; i != count; ++i )
    	{
			SItemInfo_Old _val;
			SItemInfo_Old.Read(ins, out _val);
    		v.Add(_val);
    	}
    }
}

/// <summary>
/// Groups item lists by Int32 key. Each value is a whole vectorItemInfos carrying its own count, so
/// counts nest. For example, one key 3 holding two items writes 1, 3, 2, then the two items.
/// </summary>
public class ItemInfoMap : Dictionary<Int32,vectorItemInfos>
{
    public static void Write( Packet os, ItemInfoMap v )
    {
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<Int32, vectorItemInfos> item in v )
			{
				os.WriteInt(item.Key);
				vectorItemInfos.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out ItemInfoMap v )
    {
    	v = new ItemInfoMap();
    	Int32 count = ins.ReadInt();
    	for ( Int32 i = 0; i != count; ++i )
    	{
			Int32 key = ins.ReadInt();
			vectorItemInfos _val;
			vectorItemInfos.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}

/// <summary>
/// Agent record sharing SItemInfo's tail (flag, attributes, skills, equipment). It is keyed by
/// cardID and has no guid, slot, count or validTime, and its level starts at 0 rather than 1.
/// </summary>
public class SAgentInfo
{
	  public SAgentInfo()
    {  
    	cardID = 0; 
    	level = 0; 
    	flag = 0; 
	}
    public Int32 cardID;
    public Int32 level;
    public UInt32 flag;
    public vectorSItemAttributeInfos property;
    public ItemSkillInfoMap skillInfoMap;
    public CardEquipMap equipmentMap;
    public static void Write( Packet os, SAgentInfo v )
    {
    	os.WriteInt(v.cardID);
    	os.WriteInt(v.level);
    	os.WriteUint(v.flag);
    	vectorSItemAttributeInfos.Write(os, v.property);
    	ItemSkillInfoMap.Write(os, v.skillInfoMap);
    	CardEquipMap.Write(os, v.equipmentMap);
    }
    
    /// <summary>
    /// Reads the three collections in the same attribute, skill, equipment order that Write uses.
    /// </summary>
    public static void Read( Packet ins, out SAgentInfo v )
    {
    	v = new SAgentInfo();
	    v.cardID = ins.ReadInt();
    	v.level = ins.ReadInt();
    	v.flag = ins.ReadUint();
    	vectorSItemAttributeInfos.Read(ins, out v.property);
    	ItemSkillInfoMap.Read(ins, out v.skillInfoMap);
    	CardEquipMap.Read(ins, out v.equipmentMap);
    }
    
  }

/// <summary>
/// List of SAgentInfo entries, prefixed by a count. The foreach cast in Write rejects elements of
/// any other type.
/// </summary>
public class vectorAgentInfos : System.Collections.ArrayList
{
    public static void Write( Packet os, vectorAgentInfos v )
    {
    	os.WriteInt(v.Count);
			foreach( SAgentInfo item in v )
			{
				SAgentInfo.Write(os, item );
			}
    }
    public static void Read( Packet ins, out vectorAgentInfos v )
    {
    	v = new vectorAgentInfos();
    	int count = ins.ReadInt();
    	for ( int i = 0; i != count; ++i )
    	{
			SAgentInfo _val;
			SAgentInfo.Read(ins, out _val);
    		v.Add(_val);
    	}
    }
}
