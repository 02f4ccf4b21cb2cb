// Stand-in for NGUI's ByteReader: reads the lines of a UTF-8 text buffer and the `key = value` dictionary of Localization.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
    readonly byte[] mBuffer;
    int mOffset;

    public ByteReader(byte[] bytes)
    {
        mBuffer = bytes ?? new byte[0];
        // A UTF-8 byte order mark is not part of the text.
        if (mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
    }

    public ByteReader(TextAsset asset) : this(asset != null ? asset.bytes : null) { }

    public bool canRead { get { return mOffset < mBuffer.Length; } }

    /// <summary>Next non-empty line without its line end, or null at the end.</summary>
    public string ReadLine()
    {
        while (canRead && (mBuffer[mOffset] == '\n' || mBuffer[mOffset] == '\r')) ++mOffset;
        if (!canRead) return null;
        int start = mOffset;
        while (mOffset < mBuffer.Length && mBuffer[mOffset] != '\n' && mBuffer[mOffset] != '\r') ++mOffset;
        return Encoding.UTF8.GetString(mBuffer, start, mOffset - start);
    }

    /// <summary>Reads `key = value` lines; lines starting with // are comments, and "\n" in a value is a line break.</summary>
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        string line;
        while ((line = ReadLine()) != null)
        {
            if (line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq < 0) continue;
            string key = line.Substring(0, eq).Trim();
            if (key.Length == 0) continue;
            dict[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
        return dict;
    }
}
