/*
 * Parses a string row into a read-only buff record, taking the icon from column 3 and the
 * description from column 2; column 1 is not read.
 */
using UnityEngine;

public class BuffData {
    
    public BuffData(string[] itemInfoList)
    {
		Id = int.Parse(itemInfoList[0]);
		IconName = itemInfoList[3];
		Desc = itemInfoList[2];
    }
    
    public int Id {
        get;
        private set;
    }
    
    public string IconName {
        get;
        private set;
    }

    public string Desc {
        get;
        private set;
    }

}
