using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// One codec for every message of both ends. A message is its name (string), its argument count
/// (int) and its arguments in order, each written as the generated code writes its type
/// (Packet.WriteX for a primitive, the type's static Write(Packet, T) otherwise). Dispatch reads a
/// message and calls the method of that name (and argument count) on a receiver.
/// A frame on a stream is its length (int, little-endian), a channel byte and the message bytes.
/// </summary>
public static class ProtocolCodec
{
	public const byte GameChannel = 0;
	public const byte BattleChannel = 1;

	static readonly ConcurrentDictionary<Type, MethodInfo> writers = new ConcurrentDictionary<Type, MethodInfo>();
	static readonly ConcurrentDictionary<Type, MethodInfo> readers = new ConcurrentDictionary<Type, MethodInfo>();

	/// <summary>Writes each argument as its run-time type (a null argument is not allowed here).</summary>
	public static Packet Encode(string name, params object[] args)
	{
		Packet p = new Packet();
		p.WriteString(name);
		p.WriteInt(args.Length);
		foreach (object a in args)
		{
			if (a == null) throw new ArgumentNullException(name, "Encode: null argument; use Encode(Type, ...) to give its type");
			Write(p, a.GetType(), a);
		}
		return p;
	}

	/// <summary>Writes each argument as the parameter type of the method of that name in interfaceType
	/// (numbers are converted, a null value is written as a new instance).</summary>
	public static Packet Encode(Type interfaceType, string name, params object[] args)
	{
		ParameterInfo[] ps = Find(interfaceType, name, args.Length).GetParameters();
		Packet p = new Packet();
		p.WriteString(name);
		p.WriteInt(args.Length);
		for (int i = 0; i < args.Length; i++)
		{
			Type t = ps[i].ParameterType;
			object a = args[i];
			if (a != null && a.GetType() != t && a is IConvertible && t.IsPrimitive) a = Convert.ChangeType(a, t);
			Write(p, t, a);
		}
		return p;
	}

	/// <summary>Reads one message, finds the method of that name and argument count in interfaceType,
	/// reads the arguments by its parameter types and calls the receiver's method of that name and
	/// parameter types. Returns the message name, or null when the receiver has no such method.</summary>
	public static string Dispatch(Packet p, object receiver, Type interfaceType)
	{
		MethodInfo m;
		object[] args = Decode(p, interfaceType, out m);
		MethodInfo target = m;
		if (m.IsStatic || !interfaceType.IsInstanceOfType(receiver))
		{
			target = receiver.GetType().GetMethod(m.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
				null, Array.ConvertAll(m.GetParameters(), x => x.ParameterType), null);
			if (target == null) return null;
		}
		try { target.Invoke(receiver, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return m.Name;
	}

	public static object[] Decode(Packet p, Type interfaceType, out MethodInfo method)
	{
		string name = p.ReadString();
		int count = p.ReadInt();
		method = Find(interfaceType, name, count);
		ParameterInfo[] ps = method.GetParameters();
		object[] args = new object[count];
		for (int i = 0; i < count; i++) args[i] = Read(p, ps[i].ParameterType);
		return args;
	}

	static MethodInfo Find(Type interfaceType, string name, int count)
	{
		foreach (MethodInfo m in interfaceType.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance))
			if (m.Name == name && m.GetParameters().Length == count) return m;
		throw new MissingMethodException(interfaceType.Name, name + "/" + count);
	}

	public static void Write(Packet p, Type t, object v)
	{
		if (t == typeof(int)) p.WriteInt((int)v);
		else if (t == typeof(uint)) p.WriteUint((uint)v);
		else if (t == typeof(long)) p.WriteLong((long)v);
		else if (t == typeof(ulong)) p.WriteUint64((ulong)v);
		else if (t == typeof(short)) p.WriteShort((short)v);
		else if (t == typeof(ushort)) p.WriteUshort((ushort)v);
		else if (t == typeof(byte)) p.WriteByte((byte)v);
		else if (t == typeof(sbyte)) p.WriteSbyte((sbyte)v);
		else if (t == typeof(bool)) p.WriteBool((bool)v);
		else if (t == typeof(float)) p.WriteFloat((float)v);
		else if (t == typeof(string)) p.WriteString((string)v);
		else if (t == typeof(Packet)) p.WritePacket((Packet)v);
		else if (t.IsEnum) p.WriteInt(Convert.ToInt32(v));
		else
		{
			MethodInfo w = writers.GetOrAdd(t, x => x.GetMethod("Write", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Packet), x }, null)
				?? throw new MissingMethodException(x.Name, "Write"));
			Invoke(w, new object[] { p, v ?? Activator.CreateInstance(t) });
		}
	}

	public static object Read(Packet p, Type t)
	{
		if (t == typeof(int)) return p.ReadInt();
		if (t == typeof(uint)) return p.ReadUint();
		if (t == typeof(long)) return p.ReadLong();
		if (t == typeof(ulong)) return p.ReadUint64();
		if (t == typeof(short)) return p.ReadShort();
		if (t == typeof(ushort)) return p.ReadUshort();
		if (t == typeof(byte)) return p.ReadByte();
		if (t == typeof(sbyte)) return p.ReadSbyte();
		if (t == typeof(bool)) return p.ReadBool();
		if (t == typeof(float)) return p.ReadFloat();
		if (t == typeof(string)) return p.ReadString();
		if (t == typeof(Packet)) return p.ReadPacket();
		if (t.IsEnum) return Enum.ToObject(t, p.ReadInt());
		MethodInfo r = readers.GetOrAdd(t, x => x.GetMethod("Read", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(Packet), x.MakeByRefType() }, null)
			?? throw new MissingMethodException(x.Name, "Read"));
		object[] a = new object[] { p, null };
		Invoke(r, a);
		return a[1];
	}

	/// <summary>A value of type t with every nested record and collection created and empty (what a
	/// message of zeros reads as).</summary>
	public static object Blank(Type t) { return Read(new Packet(new byte[1 << 16]), t); }

	static void Invoke(MethodInfo m, object[] a)
	{
		try { m.Invoke(null, a); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	public static void WriteFrame(Stream s, byte channel, Packet p)
	{
		byte[] body = p.ToArray();
		byte[] frame = new byte[5 + body.Length];
		System.Buffers.Binary.BinaryPrimitives.WriteInt32LittleEndian(frame, body.Length + 1);
		frame[4] = channel;
		Buffer.BlockCopy(body, 0, frame, 5, body.Length);
		s.Write(frame, 0, frame.Length);
		s.Flush();
	}

	/// <summary>Reads one frame; null when the stream ends.</summary>
	public static Packet ReadFrame(Stream s, out byte channel)
	{
		channel = 0;
		byte[] head = new byte[4];
		if (!Fill(s, head)) return null;
		int n = System.Buffers.Binary.BinaryPrimitives.ReadInt32LittleEndian(head);
		if (n < 1) throw new InvalidDataException("bad frame length " + n);
		byte[] body = new byte[n];
		if (!Fill(s, body)) return null;
		channel = body[0];
		byte[] msg = new byte[n - 1];
		Buffer.BlockCopy(body, 1, msg, 0, n - 1);
		return new Packet(msg);
	}

	static bool Fill(Stream s, byte[] b)
	{
		int got = 0;
		while (got < b.Length)
		{
			int k = s.Read(b, got, b.Length - got);
			if (k <= 0) return false;
			got += k;
		}
		return true;
	}
}
