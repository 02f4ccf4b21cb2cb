/// <summary>
/// Purchase kinds of the conversionnum.change table (column Type). Type 1 is the hard-map attempt
/// purchase, read as a literal by its callers.
/// </summary>
public enum ConversionNumType
{
    JingJi = 2,         // 竞技场次数
    Boss = 3,           // Boss次数
    XinXing = 4,        // 希望(体力)
    IslantReset = 5,    // 失落岛重置
}
