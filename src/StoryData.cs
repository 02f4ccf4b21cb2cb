using System.Collections.Generic;

public class StoryData
{
    /// <summary>
    /// Columns: map id, line ("name:icon:iconPosIndex:text"), 0 before or 1 after the battle.
    /// DataManager appends the line of later rows with the same key to Content.
    /// </summary>
    public StoryData(string[] itemInfoList)
    {
        Content = new List<string>();
        Content.Add(itemInfoList[1]);
    }

    public List<string> Content { get; private set; }
}
