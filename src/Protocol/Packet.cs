/*
 * Keeps a growable byte array with a write end (_length) and a read cursor (_pos). The Write
 * methods reserve bytes at the end through Put, which grows the array. The Read methods consume
 * from _pos through Take, which refuses to pass _length. Writes and reads share one buffer, so a
 * packet built by writes can be read back from its start, and an array given to the constructor is
 * read in place.
 */
using System;
using System.Buffers.Binary;
using System.Text;

/// <summary>
/// A byte buffer of the protocol: values are appended by the Write methods and taken from the
/// front by the Read methods, little-endian; a string or a nested packet is its byte count (int)
/// followed by its bytes (UTF-8 for a string).
/// </summary>
public class Packet
{
	private byte[] _data;
	private int _length;
	/// <summary>
	/// Reads never move past _length and writes never move _pos, so a write made between reads
	/// extends what later reads can reach.
	/// </summary>
	private int _pos;

	public Packet() { _data = new byte[64]; }
	/// <summary>
	/// The array is kept, not copied, and all of it counts as written, so the first later write
	/// resizes it into a new array.
	/// </summary>
	public Packet(byte[] data) { _data = data; _length = data.Length; }

	public int Length { get { return _length; } }
	public byte[] ToArray() { byte[] r = new byte[_length]; Buffer.BlockCopy(_data, 0, r, 0, _length); return r; }

	private Span<byte> Put(int n)
	{
		// Grows to at least double: writing a 100-byte string into a new 64-byte packet needs 104
		// bytes, so the array becomes Max(128, 104) = 128 bytes.
		if (_length + n > _data.Length) Array.Resize(ref _data, Math.Max(_data.Length * 2, _length + n));
		Span<byte> s = new Span<byte>(_data, _length, n);
		_length += n;
		return s;
	}
	private ReadOnlySpan<byte> Take(int n)
	{
		// A negative length from a corrupt count prefix fails here as well, instead of reading
		// backwards.
		if (n < 0 || _pos + n > _length) throw new InvalidOperationException("Packet: read past the end");
		ReadOnlySpan<byte> s = new ReadOnlySpan<byte>(_data, _pos, n);
		_pos += n;
		return s;
	}

	public void WriteInt(int v) { BinaryPrimitives.WriteInt32LittleEndian(Put(4), v); }
	public void WriteUint(uint v) { BinaryPrimitives.WriteUInt32LittleEndian(Put(4), v); }
	public void WriteLong(long v) { BinaryPrimitives.WriteInt64LittleEndian(Put(8), v); }
	public void WriteUint64(ulong v) { BinaryPrimitives.WriteUInt64LittleEndian(Put(8), v); }
	public void WriteShort(short v) { BinaryPrimitives.WriteInt16LittleEndian(Put(2), v); }
	public void WriteUshort(ushort v) { BinaryPrimitives.WriteUInt16LittleEndian(Put(2), v); }
	public void WriteByte(byte v) { Put(1)[0] = v; }
	public void WriteSbyte(sbyte v) { Put(1)[0] = (byte)v; }
	public void WriteBool(bool v) { Put(1)[0] = (byte)(v ? 1 : 0); }
	public void WriteFloat(float v) { BinaryPrimitives.WriteSingleLittleEndian(Put(4), v); }
	public void WriteString(string v)
	{
		byte[] b = Encoding.UTF8.GetBytes(v ?? string.Empty);
		WriteInt(b.Length);
		b.CopyTo(Put(b.Length));
	}
	public void WritePacket(Packet v)
	{
		int n = v == null ? 0 : v._length;
		WriteInt(n);
		if (n > 0) new ReadOnlySpan<byte>(v._data, 0, n).CopyTo(Put(n));
	}

	public int ReadInt() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
	public uint ReadUint() { return BinaryPrimitives.ReadUInt32LittleEndian(Take(4)); }
	public long ReadLong() { return BinaryPrimitives.ReadInt64LittleEndian(Take(8)); }
	public ulong ReadUint64() { return BinaryPrimitives.ReadUInt64LittleEndian(Take(8)); }
	public short ReadShort() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
	public ushort ReadUshort() { return BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); }
	public byte ReadByte() { return Take(1)[0]; }
	public sbyte ReadSbyte() { return (sbyte)Take(1)[0]; }
	public bool ReadBool() { return Take(1)[0] != 0; }
	public float ReadFloat() { return BinaryPrimitives.ReadSingleLittleEndian(Take(4)); }
	public string ReadString() { int n = ReadInt(); return Encoding.UTF8.GetString(Take(n)); }
	public Packet ReadPacket() { int n = ReadInt(); return new Packet(Take(n).ToArray()); }
}
