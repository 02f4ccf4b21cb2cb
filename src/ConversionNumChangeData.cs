/*
 * Parses a four-column string row into a read-only record of id, type, count and gold cost; any
 * non-integer column makes int.Parse throw, and no object is created.
 */
using UnityEngine;

public class ConversionNumChangeData {
    
    public ConversionNumChangeData(string[] itemInfoList)
    {
		ID = int.Parse(itemInfoList[0]);
		Type = int.Parse(itemInfoList[1]);
		Num = int.Parse(itemInfoList[2]);
		NeedGold = int.Parse(itemInfoList[3]);
    }
    
    public int ID {
        get;
        private set;
    }
    
    public int Type {
        get;
        private set;
    }

    public int Num {
        get;
        private set;
    }

    public int NeedGold {
        get;
        private set;
    }
}
