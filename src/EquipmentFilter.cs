using System.Collections.Generic;

/// <summary>
/// Equipment filters. FragmentSet true keeps whole equipment, false keeps fragments; an empty part
/// or element set keeps every part or element.
/// </summary>
public class EquipmentFilter
{
    public bool FragmentSet;
    public List<int> EquipmentPartSet = new List<int>();
    public List<int> ElementSet = new List<int>();

    public bool PredicateEquipment(EquipmentInfo info)
    {
        return info.IsFragment != FragmentSet;
    }

    public bool FindPart(EquipmentInfo info)
    {
        return EquipmentPartSet.Count == 0 || EquipmentPartSet.Contains(info.Data.EquipType);
    }

    public bool Predicate(EquipmentInfo info)
    {
        return FindPart(info) && (ElementSet.Count == 0 || ElementSet.Contains(info.Data.Element));
    }
}
