/// <summary>
/// Wire helpers for Packet, where each collection type pairs a static Write with a matching Read. A
/// collection is written as an int count followed by each element in enumeration order, and a map
/// writes key then value for each entry. Read builds a fresh instance, reads the count, then reads
/// exactly that many elements using the same per-element calls. Nested types such as StarRewardMap
/// and vectorMsgRecord delegate to the element type's own Write and Read, so any change in one
/// side's order must be mirrored on the other.
/// </summary>
public class vectorInt : System.Collections.ArrayList
{
	public vectorInt()
	{
	}
	/// <summary>
	/// The getter unboxes, so an element stored as anything other than a boxed int throws
	/// InvalidCastException.
	/// </summary>
	public new int this[int index] { get { return (int)base[index]; } set { base[index] = value; } }
	static public new void Write(Packet os, vectorInt v)
	{
		// A null v throws here before anything is written. The count prefix tells Read how many
		// ints follow.
		os.WriteInt(v.Count);
		foreach (int it in v)
		{
			int cl = (int)it;
			os.WriteInt(cl);
		}
	}
	static public void Read(Packet ins, out vectorInt v)
	{
		v = new vectorInt();
		int len = ins.ReadInt();
		// A zero or negative count leaves the vector empty.
		for (int i = 0; i < len; i++)
		{
			int cl = ins.ReadInt();
			v.Add(cl);
		}
	}
}
public class vectorShort : System.Collections.ArrayList
{
	public vectorShort()
	{
	}
	static public new void Write(Packet os, vectorShort v)
	{
		os.WriteInt(v.Count);
		// Elements must be boxed shorts, since the foreach cast unboxes; a boxed int added through
		// ArrayList.Add throws here even if its value fits.
		foreach (short it in v)
		{
			short cl = (short)it;
			os.WriteShort(cl);
		}
	}
	static public void Read(Packet ins, out vectorShort v)
	{
		v = new vectorShort();
		int len = ins.ReadInt();
		// The count prefix is read as an int, while each element is read as a short.
		for (int i = 0; i < len; i++)
		{
			short cl = ins.ReadShort();
			v.Add(cl);
		}
	}
}
public class vectorInt64 : System.Collections.ArrayList
{
	public vectorInt64()
	{
	}
	static public new void Write(Packet os, vectorInt64 v)
	{
		os.WriteInt(v.Count);
		// Each element must be a boxed long; a boxed int fails this unboxing cast.
		foreach (long it in v)
		{
			long cl = (long)it;
			os.WriteLong(cl);
		}
	}
	static public void Read(Packet ins, out vectorInt64 v)
	{
		v = new vectorInt64();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			long cl = ins.ReadLong();
			v.Add(cl);
		}
	}
}
public class vectorUint64 : System.Collections.ArrayList
{
	public vectorUint64()
	{
	}
	static public new void Write(Packet os, vectorUint64 v)
	{
		os.WriteInt(v.Count);
		// Elements must be boxed ulongs, because a boxed long or int fails the unboxing cast.
		foreach (ulong it in v)
		{
			ulong cl = (ulong)it;
			os.WriteUint64(cl);
		}
	}
	static public void Read(Packet ins, out vectorUint64 v)
	{
		v = new vectorUint64();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			ulong cl = ins.ReadUint64();
			v.Add(cl);
		}
	}
}
public class vectorString : System.Collections.ArrayList
{
	public vectorString()
	{
	}
	static public new void Write(Packet os, vectorString v)
	{
		os.WriteInt(v.Count);
		// Each element is cast to string, so a non-string element throws InvalidCastException.
		foreach (string it in v)
		{
			string cl = (string)it;
			os.WriteString(cl);
		}
	}
	static public void Read(Packet ins, out vectorString v)
	{
		v = new vectorString();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			string cl = ins.ReadString();
			v.Add(cl);
		}
	}
}
public class vectorFloat : System.Collections.ArrayList
{
	public vectorFloat()
	{
	}
	static public new void Write(Packet os, vectorFloat v)
	{
		os.WriteInt(v.Count);
		// Elements must be boxed floats; a boxed double or int fails the unboxing cast.
		foreach (float it in v)
		{
			float cl = (float)it;
			os.WriteFloat(cl);
		}
	}
	static public void Read(Packet ins, out vectorFloat v)
	{
		v = new vectorFloat();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			float cl = ins.ReadFloat();
			v.Add(cl);
		}
	}
}
public class mapIntInt : System.Collections.Generic.Dictionary<int, int>
{
	public mapIntInt()
	{
	}
	static public void Write(Packet os, mapIntInt v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<int, int> it in v)
		{
			int key = it.Key;
			int val = it.Value;
			os.WriteInt(key);
			os.WriteInt(val);
		}
	}
	static public void Read(Packet ins, out mapIntInt v)
	{
		v = new mapIntInt();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			int key = ins.ReadInt();
			int val = ins.ReadInt();
			// Add throws ArgumentException if a packet repeats a key, which stops the read
			// partway.
			v.Add(key, val);
		}
	}
}
public class mapStringString : System.Collections.Generic.Dictionary<string, string>
{
	public mapStringString()
	{
	}
	static public void Write(Packet os, mapStringString v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<string, string> it in v)
		{
			string key = it.Key;
			string val = it.Value;
			os.WriteString(key);
			os.WriteString(val);
		}
	}
	static public void Read(Packet ins, out mapStringString v)
	{
		v = new mapStringString();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			string key = ins.ReadString();
			string val = ins.ReadString();
			v.Add(key, val);
		}
	}
}
public class SMsgRecordItem
{
	public long time;
	public Packet msg;
	public SMsgRecordItem()
	{
	}
	static public void Write(Packet os, SMsgRecordItem v)
	{
		// The timestamp goes first, then the embedded packet; Read consumes them in the same
		// order.
		os.WriteLong(v.time);
		os.WritePacket(v.msg);
	}
	static public void Read(Packet ins, out SMsgRecordItem v)
	{
		v = new SMsgRecordItem();
		v.time = ins.ReadLong();
		v.msg = ins.ReadPacket();
	}
}
public class vectorMsgRecord : System.Collections.ArrayList
{
	public vectorMsgRecord()
	{
	}
	static public new void Write(Packet os, vectorMsgRecord v)
	{
		os.WriteInt(v.Count);
		foreach (SMsgRecordItem it in v)
		{
			SMsgRecordItem cl = it as SMsgRecordItem;
			SMsgRecordItem.Write(os, cl);
		}
	}
	static public void Read(Packet ins, out vectorMsgRecord v)
	{
		v = new vectorMsgRecord();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			SMsgRecordItem cl;
			SMsgRecordItem.Read(ins, out cl);
			v.Add(cl);
		}
	}
}
public class mapInt64Int : System.Collections.Generic.Dictionary<long, int>
{
	public mapInt64Int()
	{
	}
	static public void Write(Packet os, mapInt64Int v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<long, int> it in v)
		{
			long key = it.Key;
			int val = it.Value;
			// The key is written as a long and the value as an int, and Read must use the same
			// widths.
			os.WriteLong(key);
			os.WriteInt(val);
		}
	}
	static public void Read(Packet ins, out mapInt64Int v)
	{
		v = new mapInt64Int();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			long key = ins.ReadLong();
			int val = ins.ReadInt();
			v.Add(key, val);
		}
	}
}
public class mapInt64Int64 : System.Collections.Generic.Dictionary<long, long>
{
	public mapInt64Int64()
	{
	}
	static public void Write(Packet os, mapInt64Int64 v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<long, long> it in v)
		{
			long key = it.Key;
			long val = it.Value;
			os.WriteLong(key);
			os.WriteLong(val);
		}
	}
	static public void Read(Packet ins, out mapInt64Int64 v)
	{
		v = new mapInt64Int64();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			long key = ins.ReadLong();
			long val = ins.ReadLong();
			v.Add(key, val);
		}
	}
}
public class StarRewardMap : System.Collections.Generic.Dictionary<int, vectorInt>
{
	public StarRewardMap()
	{
	}
	static public void Write(Packet os, StarRewardMap v)
	{
		os.WriteInt(v.Count);
		foreach (System.Collections.Generic.KeyValuePair<int, vectorInt> it in v)
		{
			int key = it.Key;
			vectorInt val = it.Value;
			os.WriteInt(key);
			// Each value vector carries its own count, so entries vary in length and can only be
			// read in sequence.
			vectorInt.Write(os, val);
		}
	}
	static public void Read(Packet ins, out StarRewardMap v)
	{
		v = new StarRewardMap();
		int len = ins.ReadInt();
		for (int i = 0; i < len; i++)
		{
			int key = ins.ReadInt();
			vectorInt val;
			vectorInt.Read(ins, out val);
			v.Add(key, val);
		}
	}
}
