/*
 * Parses a string row into a read-only charge item, keeping the price as text and flagging the
 * month card by its value.
 */
using UnityEngine;

public class ChargeItemData {
    
    public ChargeItemData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Value = int.Parse(itemInfoList[1]);
        Price = itemInfoList[2];
        // The month card is matched on Value, not Id, so any row whose value column is 1024 gets
        // the flag.
        if (Value == 1024)//月卡ID
        {
            IsMonthCard = true;
        }
        else
        {
            IsMonthCard = false;
        }
    }

    public int Id {
        get;
        private set;
    }
    
    public int Value {
        get;
        private set;
    }
    
    public string Price {
        get;
        private set;
    }

    public bool IsMonthCard {
        get;
        private set;
    }

    public override string ToString()
    {
        return "Id: " + Id.ToString();
    }
}
