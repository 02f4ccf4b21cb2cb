/*
 * Turns one row of string fields into a read-only achievement record. The constructor reads each
 * column by a fixed index, and every property has a private setter, so values cannot change after
 * construction.
 */
using UnityEngine;

public class AchievementData {
    
    public AchievementData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Name = itemInfoList[1];
        Description = itemInfoList[2];
        Point = int.Parse(itemInfoList[3]);
        Category = int.Parse(itemInfoList[4]);
        CriteriaType = int.Parse(itemInfoList[5]);
        CriteriaEntry = int.Parse(itemInfoList[6]);
        // Columns 7 and 8 are skipped. The row must hold at least 14 fields, since index 13 is
        // read last, or indexing throws.
        CriteriaValue = int.Parse(itemInfoList[9]);
        RewardNum = int.Parse(itemInfoList[10]);
        // Any nonzero number counts as true, so "2" gives true and "0" gives false.
        AppleCenter = (int.Parse(itemInfoList[11]) == 0) ? false:true;
        // Entry and value are raised to at least 1, so a row holding 0 or -5 reads back as 1.
        if (CriteriaEntry <= 0)
        {
            CriteriaEntry = 1;
        }
        if (CriteriaValue <= 0)
        {
            CriteriaValue = 1;
        }
        AndroidID = itemInfoList[12];
        RewardID = int.Parse(itemInfoList[13]);
    }

    public int Id {
        get;
        private set;
    }
    
    public string Name {
        get;
        private set;
    }

    public string Description {
        get;
        private set;
    }

    public int Category {
        get;
        private set;
    }

    public int Point {
        get;
        private set;
    }
    
    public int CriteriaType {
        get;
        private set;
    }
    
    public int CriteriaEntry {
        get;
        private set;
    }
    
    public int CriteriaValue {
        get;
        private set;
    }
    
    public int RewardNum {
        get;
        private set;
    }

    public int RewardID {
        get;
        private set;
    }

	public bool AppleCenter {
		get;
		private set;
	}
	
	public string AndroidID {
		get;
   		private set;
    }

    public override string ToString()
    {
        return "AchievementId: " + Id.ToString();
    }
}
