using System.Collections.Generic;

public class UnlockData
{
    /// <summary>
    /// Columns: Id (a player level or a cleared map id), Content (one text line), TutorialId.
    /// DataManager appends the text of later rows with the same id to Content.
    /// </summary>
    public UnlockData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        Content = new List<string>();
        Content.Add(itemInfoList[1]);
        TutorialId = int.Parse(itemInfoList[2]);
    }

    public int Id { get; private set; }
    public List<string> Content { get; private set; }
    public int TutorialId { get; private set; }
}
