public class ModelData
{
    public ModelData(string[] itemInfoList)
    {
        Id = int.Parse(itemInfoList[0]);
        VOSoundBundle = itemInfoList[1];
        WeaponSoundBundle = itemInfoList[2];
        YOffset = float.Parse(itemInfoList[3]);
        Scale = float.Parse(itemInfoList[4]);
        YRotation = float.Parse(itemInfoList[5]);
        YOffset02 = float.Parse(itemInfoList[6]);
        Scale02 = float.Parse(itemInfoList[7]);
        YRotation02 = float.Parse(itemInfoList[8]);
    }

    public int Id { get; private set; }
    public string VOSoundBundle { get; private set; }
    public string WeaponSoundBundle { get; private set; }
    public float YOffset { get; private set; }
    public float Scale { get; private set; }
    public float YRotation { get; private set; }
    public float YOffset02 { get; private set; }
    public float Scale02 { get; private set; }
    public float YRotation02 { get; private set; }
}
