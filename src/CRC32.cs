/// <summary>
/// CRC-32 (IEEE polynomial) used to fingerprint data files and replays.
/// </summary>
public static class CRC32
{
    static readonly uint[] s_Table = makeTable();

    static uint[] makeTable()
    {
        uint[] table = new uint[256];
        for (uint i = 0; i < 256; i++)
        {
            uint c = i;
            for (int k = 0; k < 8; k++)
                c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            table[i] = c;
        }
        return table;
    }

    static uint update(uint crc, byte[] data)
    {
        crc = ~crc;
        foreach (byte b in data)
            crc = s_Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
        return ~crc;
    }

    public static int GetCRC32(byte[] data)
    {
        return (int)update(0, data);
    }

    /// <summary>
    /// Continues the checksum crc over the four bytes of value, so the order of merges matters.
    /// </summary>
    public static int mergeCRC32(int crc, int value)
    {
        return (int)update((uint)crc, System.BitConverter.GetBytes(value));
    }
}
