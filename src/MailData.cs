using System.Collections.Generic;

public class MailData
{
    /// <summary>
    /// Columns: Type, Title, Content (a format pattern), Num (its argument count), p (for each
    /// argument how the JSON value "p1".."pN" is shown, split by ','; empty when Num is 0).
    /// </summary>
    public MailData(string[] itemInfoList)
    {
        Type = int.Parse(itemInfoList[0]);
        Title = itemInfoList[1];
        Content = itemInfoList[2].Replace("\\n", "\n");
        Num = int.Parse(itemInfoList[3]);
        if (Num > 0)
        {
            p = new List<int>();
            foreach (string s in itemInfoList[4].Split(','))
                p.Add(int.Parse(s));
        }
    }

    public int Type { get; private set; }
    public string Title { get; private set; }
    public string Content { get; private set; }
    public int Num { get; private set; }
    public List<int> p { get; private set; }
}
