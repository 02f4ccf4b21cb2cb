/*
 * Model table row holding two sound bundle names and two sets of vertical offset, scale and Y
 * rotation, parsed column by column.
 */
using System.Globalization;
public class ModelData
{
    public ModelData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        VOSoundBundle = itemInfoList[1];
        WeaponSoundBundle = itemInfoList[2];
        // Invariant culture makes "1.5" parse as 1.5 on every device, including those whose locale
        // writes decimals with a comma.
        YOffset = float.Parse(itemInfoList[3], CultureInfo.InvariantCulture);
        Scale = float.Parse(itemInfoList[4], CultureInfo.InvariantCulture);
        YRotation = float.Parse(itemInfoList[5], CultureInfo.InvariantCulture);
        YOffset02 = float.Parse(itemInfoList[6], CultureInfo.InvariantCulture);
        Scale02 = float.Parse(itemInfoList[7], CultureInfo.InvariantCulture);
        YRotation02 = float.Parse(itemInfoList[8], CultureInfo.InvariantCulture);
    }

    public int Id { get; private set; }
    public string VOSoundBundle { get; private set; }
    public string WeaponSoundBundle { get; private set; }
    public float YOffset { get; private set; }
    public float Scale { get; private set; }
    public float YRotation { get; private set; }
    /// <summary>
    /// The 02 set comes from columns 6 to 8, after the first set's columns 3 to 5.
    /// </summary>
    public float YOffset02 { get; private set; }
    public float Scale02 { get; private set; }
    public float YRotation02 { get; private set; }
}
