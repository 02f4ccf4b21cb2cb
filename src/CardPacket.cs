/*
 * Defines a card prototype record and a map of such records keyed by integer, each with static
 * Write and Read methods that move the data through a Packet one field at a time. Read repeats
 * Write call for call, so the sequence of calls in Write is itself the binary layout. CardDataMap
 * writes a count and then key/record pairs, and hands each record to SCardPrototype for the
 * field-level work. Nested values such as the card type, star type and skill list go through their
 * own types' static Write and Read methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Plain data holder with public fields. A new instance has ID, teamSkillID and primitiveID at 0
/// and both strings set to empty rather than null.
/// </summary>
public class SCardPrototype
{
	  public SCardPrototype()
    {  
    	ID = 0; 
    	teamSkillID = 0; 
    	primitiveID = 0; 
    	CardName = string.Empty;
    	BundleName = string.Empty;
	}
    public int ID;
    public string CardName = string.Empty;
    public string BundleName = string.Empty;
    public int ModelID;
    public int Element;
    public int Rarity;
    public ECardType Type;
    public int HP;
    public int ATK;
    public int DEF;
    public int Lucky;
    public int CaptionBay;
    public float ATKDuration;
    public float MovementSpeed;
    public int teamSkillID;
    public vectorInt SkillIDVec;
    public int ClientScale;
    public int EvolveID;
    public int EvolveNum;
    public int EvolveMaterialID;
    public int EvolveMaterialNum;
    public int Area;
    public ECardStarType starType;
    public int HpBuff;
    public int AtkBuff;
    public int Defbuff;
    public int primitiveID;
    public int IsEvent;
    public int DeathFinger;
    public int Split;
    public int Fury;
    /// <summary>
    /// Writes the fields in a fixed sequence that Read consumes in the same sequence. Adding,
    /// removing or reordering a call here without the matching change in Read shifts every later
    /// field on the reading side.
    /// </summary>
    public static void Write( Packet os, SCardPrototype v )
    {
    	os.WriteInt(v.ID);
    	os.WriteString(v.CardName);
    	os.WriteString(v.BundleName);
    	os.WriteInt(v.ModelID);
    	os.WriteInt(v.Element);
    	os.WriteInt(v.Rarity);
    	ECardType.Write(os, v.Type);
    	os.WriteInt(v.HP);
    	os.WriteInt(v.ATK);
    	os.WriteInt(v.DEF);
    	os.WriteInt(v.Lucky);
    	os.WriteInt(v.CaptionBay);
    	os.WriteFloat(v.ATKDuration);
    	os.WriteFloat(v.MovementSpeed);
    	os.WriteInt(v.teamSkillID);
    	vectorInt.Write(os, v.SkillIDVec);
    	os.WriteInt(v.ClientScale);
    	os.WriteInt(v.EvolveID);
    	os.WriteInt(v.EvolveNum);
    	os.WriteInt(v.EvolveMaterialID);
    	os.WriteInt(v.EvolveMaterialNum);
    	os.WriteInt(v.Area);
    	ECardStarType.Write(os, v.starType);
    	os.WriteInt(v.HpBuff);
    	os.WriteInt(v.AtkBuff);
    	os.WriteInt(v.Defbuff);
    	os.WriteInt(v.primitiveID);
    	os.WriteInt(v.IsEvent);
    	os.WriteInt(v.DeathFinger);
    	os.WriteInt(v.Split);
    	os.WriteInt(v.Fury);
    }
    public static void Read( Packet ins, out SCardPrototype v )
    {
    	// Builds a fresh instance, then assigns every field from the stream in Write's order, so
    	// the constructor's defaults are all overwritten.
    	v = new SCardPrototype();
	    v.ID = ins.ReadInt();
    	v.CardName = ins.ReadString();
    	v.BundleName = ins.ReadString();
    	v.ModelID = ins.ReadInt();
    	v.Element = ins.ReadInt();
    	v.Rarity = ins.ReadInt();
    	ECardType.Read(ins, out v.Type);
    	v.HP = ins.ReadInt();
    	v.ATK = ins.ReadInt();
    	v.DEF = ins.ReadInt();
    	v.Lucky = ins.ReadInt();
    	v.CaptionBay = ins.ReadInt();
    	v.ATKDuration = ins.ReadFloat();
    	v.MovementSpeed = ins.ReadFloat();
    	v.teamSkillID = ins.ReadInt();
    	// The skill list is read in the middle of the scalar fields, so the ints after it depend
    	// on vectorInt.Read consuming exactly what vectorInt.Write produced.
    	vectorInt.Read(ins, out v.SkillIDVec);
    	v.ClientScale = ins.ReadInt();
    	v.EvolveID = ins.ReadInt();
    	v.EvolveNum = ins.ReadInt();
    	v.EvolveMaterialID = ins.ReadInt();
    	v.EvolveMaterialNum = ins.ReadInt();
    	v.Area = ins.ReadInt();
    	ECardStarType.Read(ins, out v.starType);
    	v.HpBuff = ins.ReadInt();
    	v.AtkBuff = ins.ReadInt();
    	v.Defbuff = ins.ReadInt();
    	v.primitiveID = ins.ReadInt();
    	v.IsEvent = ins.ReadInt();
    	v.DeathFinger = ins.ReadInt();
    	v.Split = ins.ReadInt();
    	v.Fury = ins.ReadInt();
    }
}

public class CardDataMap : Dictionary<int,SCardPrototype>
{
    public static void Write( Packet os, CardDataMap v )
    {
    	// The count comes first so Read knows how many key/record pairs follow. The pairs follow
    	// in the dictionary's enumeration order.
    	os.WriteInt(v.Count);
			foreach( KeyValuePair<int, SCardPrototype> item in v )
			{
				os.WriteInt(item.Key);
				SCardPrototype.Write(os, item.Value );
			}
    }
    public static void Read( Packet ins, out CardDataMap v )
    {
    	v = new CardDataMap();
    	int count = ins.ReadInt();
    	// Reads exactly count pairs, so a count of 0 gives an empty map. Dictionary.Add throws
    	// ArgumentException if the stream repeats a key, which ends the read.
    	for ( int i = 0; i != count; ++i )
    	{
			int key = ins.ReadInt();
			SCardPrototype _val;
			SCardPrototype.Read(ins, out _val);
    		v.Add(key, _val);
    	}
    }
}
