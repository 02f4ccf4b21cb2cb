/*
 * Extension methods that write an SAgentInfo to a BinaryWriter and read it back in the same order:
 * card ID, level, then the skill, property and equipment collections, each as an Int32 count
 * followed by its entries. ReplayManager uses them for deck data in replay headers, so a change to
 * one method must be matched in the other or later fields will be misread.
 */
using System.Collections.Generic;
using System.IO;

public static class SAgentInfoWriter
{
    public static void WriteStream(this SAgentInfo aInfo, BinaryWriter writer)
    {
        writer.Write(aInfo.cardID);
        writer.Write(aInfo.level);
        // A null collection is written as count 0 and reads back as one that was never created.
        int mapSize = 0;
        if (aInfo.skillInfoMap != null)
        {
            mapSize = aInfo.skillInfoMap.Count;
        }
        writer.Write(mapSize);
        if (mapSize > 0)
        {
            foreach (KeyValuePair<int, SItemSkillInfo> skillKV in aInfo.skillInfoMap)
            {
                writer.Write(skillKV.Key);
                writer.Write(skillKV.Value.skillID);
            }
        }

        mapSize = 0;
        if (aInfo.property != null)
        {
            mapSize = aInfo.property.Count;
        }
        writer.Write(mapSize);
        if (mapSize > 0)
        {
            foreach (SItemAttributeInfo pInfo in aInfo.property)
            {
                writer.Write(pInfo.attrID);
                // ReadStream takes attrID as one byte and attrVal as a UInt32, so these fields
                // must write at those sizes for the stream to stay aligned.
                writer.Write(pInfo.attrVal);
            }
        }

        mapSize = 0;
        if (aInfo.equipmentMap != null)
        {
            mapSize = aInfo.equipmentMap.Count;
        }
        writer.Write(mapSize);
        if (mapSize > 0)
        {
            foreach (KeyValuePair<int, SCardEquipInfo> equipKV in aInfo.equipmentMap)
            {
                writer.Write(equipKV.Key);
                writer.Write(equipKV.Value.equipID);
                writer.Write(equipKV.Value.equipLevel);
            }
        }
    }

    public static void ReadStream(this SAgentInfo aInfo, BinaryReader reader)
    {
        aInfo.cardID = reader.ReadInt32();
        aInfo.level = reader.ReadInt32();
        int mapSize = reader.ReadInt32();
        // With a count of 0 no collection is created, so the instance keeps whatever value it
        // already held.
        if (mapSize > 0)
        {
            aInfo.skillInfoMap = new ItemSkillInfoMap();
            for (int i = 0; i < mapSize; ++i)
            {
                int k = reader.ReadInt32();
                SItemSkillInfo v = new SItemSkillInfo();
                v.skillID = reader.ReadInt32();
                aInfo.skillInfoMap[k] = v;
            }
        }

        mapSize = reader.ReadInt32();
        if (mapSize > 0)
        {
            aInfo.property = new vectorSItemAttributeInfos();
            for (int i = 0; i < mapSize; ++i)
            {
                SItemAttributeInfo pInfo = new SItemAttributeInfo();
                pInfo.attrID = reader.ReadByte();
                pInfo.attrVal = reader.ReadUInt32();
                aInfo.property.Add(pInfo);
            }
        }

        mapSize = reader.ReadInt32();
        if (mapSize > 0)
        {
            aInfo.equipmentMap = new CardEquipMap();
            for (int i = 0; i < mapSize; ++i)
            {
                int k = reader.ReadInt32();
                SCardEquipInfo v = new SCardEquipInfo();
                v.equipID = reader.ReadInt32();
                v.equipLevel = reader.ReadInt32();
                aInfo.equipmentMap.Add(k, v);
            }
        }
    }
}
