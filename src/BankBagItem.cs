/*
 * Tracks stacked bank items: BankBag maps each item ID to a BankItem, which records how many units
 * sit in each slot and keeps a running total in Count. Server item updates go through
 * BankBag.Update, and a slot removal is passed to every item because the owner of a slot is not
 * known. The Get overloads pick slots to draw from, but only after GetNum confirms that enough
 * units exist.
 */
using System.Collections.Generic;

public class BankBag
{
    /// <summary>
    /// Keyed by item ID. Update creates entries on first sight, and only Reset removes them, so an
    /// entry can stay with a Count of zero.
    /// </summary>
    public Dictionary<int, BankItem> BagData = new Dictionary<int, BankItem>();
    public BankBag()
    {

    }    
    public void Reset()
    {
        BagData.Clear();
    }
    public void Update(SItemInfo item)
    {
        if (!BagData.ContainsKey(item.ID))
        {
            BagData.Add(item.ID, new BankItem(item.ID));
        }
        BagData[item.ID].Update(item);
    }
    public void Remove(int slot)
    {
        // Every item is asked to drop the slot; an item that does not hold it ignores the call.
        foreach (KeyValuePair<int, BankItem> kv in BagData)
        {
            kv.Value.Remove(slot);
        }
    }
    public int GetNum( int id )
    {
        if (!BagData.ContainsKey(id))
        {
            return 0;
        }
        return BagData[id].Count;
    }
	public int Get( int id)
	{
		if ( GetNum(id) > 0)
		{
			return BagData[id].Get();
		}
		return -1;
	}
	public Dictionary<int,int> Get(int id,int count)
	{
		if (GetNum(id) >= count)
		{
            return BagData[id].Get(count);
		}
		return null;
	}
}
public class BankItem
{
	public int ID;
	public int Count { get; private set; }
    /// <summary>
    /// Slot to units held there. Update and Remove keep Count equal to the sum of these values.
    /// </summary>
    public Dictionary<int, int> SlotData = new Dictionary<int, int>();
	public BankItem( int id )
	{
		ID = id;
		Count = 0;
	}
    public void Update(SItemInfo info)
    {
        if (SlotData.ContainsKey(info.slot))
        {
            // The slot's old amount is swapped out for the new one; e.g. slot 4 going from 10 to 3
            // lowers Count by 7.
            Count -= SlotData[info.slot];
            SlotData[info.slot] = info.count;
            Count += info.count;
        }
        else
        {
            SlotData.Add(info.slot, info.count);
            Count += info.count;
        }
    }
    public void Remove(int slot)
    {
        if (SlotData.ContainsKey(slot))
        {
            Count -= SlotData[slot];
            SlotData.Remove(slot);
        }
    }
    public int Get()
    {
        // Returns the first slot in the dictionary's enumeration order, so callers check Count
        // first.
        Dictionary<int,int>.Enumerator iter = SlotData.GetEnumerator();
        iter.MoveNext();
        return iter.Current.Key;
    }
    public Dictionary<int,int> Get(int count)
    {
        Dictionary<int, int> result = new Dictionary<int, int>();
        // Takes whole slots until one slot can cover the rest. E.g. slots {3:5, 7:4} with count 7
        // yield {3:5, 7:2}. If the slots run out first the result falls short, which is why
        // BankBag.Get checks the total first.
        foreach (KeyValuePair<int, int> kv in SlotData)
        {
            if (kv.Value < count)
            {
                result.Add(kv.Key, kv.Value);
                count -= kv.Value;
            }
            else
            {
                result.Add(kv.Key, count);
                break;
            }
        }
        return result;
    }

}
