using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The connection to the game server (CS_Main.Instance.g_commModule): one TCP connection carries
/// the game and the battle protocol as frames (ProtocolCodec.WriteFrame). A background thread
/// connects and reads; what it gets waits in a queue until Update, on the main thread, dispatches
/// it to the sessions and reports a refused or lost connection through MenuObject.
/// </summary>
public class CommModule
{
	enum Kind { Failed, Lost, Message }
	struct Event { public int gen; public Kind kind; public byte channel; public Packet packet; }

	readonly object sendLock = new object();
	readonly ConcurrentQueue<Event> inbox = new ConcurrentQueue<Event>();
	readonly List<KeyValuePair<byte, Packet>> pending = new List<KeyValuePair<byte, Packet>>();
	readonly Stopwatch clock = Stopwatch.StartNew();
	TcpClient client;
	NetworkStream stream;
	bool connecting;
	int generation;
	double lastPing, pingSent = -1;

	/// <summary>Seconds (real time) between pings, and how long a ping may stay unanswered.</summary>
	public float PingInterval = 10f;
	public float PingTimeout = 30f;

	/// <summary>When the last request went out and the last message came in (Stopwatch ticks).</summary>
	public long LastSendTicks, LastReceiveTicks;
	public bool IsConnected { get { lock (sendLock) return stream != null; } }

	/// <summary>Opens the connection (ChargeManager.SelectServer calls it with ServerIP and ServerPort).
	/// Requests sent before it is open go out as soon as it opens.</summary>
	public void Connect(string host, int port)
	{
		Shutdown();
		int gen;
		lock (sendLock) { gen = ++generation; connecting = true; }
		lastPing = clock.Elapsed.TotalSeconds;
		Thread t = new Thread(() => Run(gen, host, port));
		t.IsBackground = true;
		t.Name = "CommModule";
		t.Start();
	}

	void Run(int gen, string host, int port)
	{
		TcpClient c = new TcpClient();
		NetworkStream s;
		try
		{
			c.NoDelay = true;
			c.Connect(host, port);
			s = c.GetStream();
			lock (sendLock)
			{
				if (gen != generation) { c.Close(); return; }
				client = c; stream = s; connecting = false;
				foreach (KeyValuePair<byte, Packet> m in pending) ProtocolCodec.WriteFrame(s, m.Key, m.Value);
				pending.Clear();
			}
		}
		catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException)
		{
			c.Close();
			lock (sendLock) { if (gen == generation) { connecting = false; pending.Clear(); } }
			inbox.Enqueue(new Event { gen = gen, kind = Kind.Failed });
			return;
		}
		try
		{
			byte channel;
			Packet p;
			while ((p = ProtocolCodec.ReadFrame(s, out channel)) != null)
			{
				inbox.Enqueue(new Event { gen = gen, kind = Kind.Message, channel = channel, packet = p });
				LastReceiveTicks = System.Diagnostics.Stopwatch.GetTimestamp();
			}
		}
		catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException) { }
		inbox.Enqueue(new Event { gen = gen, kind = Kind.Lost });
	}

	public void SendMessageByGameProtocol(Packet p) { Send(ProtocolCodec.GameChannel, p); }
	public void SendMessage(Packet p) { Send(ProtocolCodec.GameChannel, p); }
	public void SendMessageByBattleProtocol(Packet p) { Send(ProtocolCodec.BattleChannel, p); }

	/// <summary>Without a connection (open or opening) the request is dropped.</summary>
	void Send(byte channel, Packet p)
	{
		lock (sendLock)
		{
			if (stream == null)
			{
				if (connecting) pending.Add(new KeyValuePair<byte, Packet>(channel, p));
				return;
			}
			try { ProtocolCodec.WriteFrame(stream, channel, p); LastSendTicks = System.Diagnostics.Stopwatch.GetTimestamp(); }
			catch (Exception e) when (e is IOException || e is ObjectDisposedException)
			{
				int gen = generation;
				Close();
				inbox.Enqueue(new Event { gen = gen, kind = Kind.Lost });
			}
		}
	}

	/// <summary>Closes the connection; nothing more of it is dispatched or reported.</summary>
	public void Shutdown()
	{
		lock (sendLock) { generation++; Close(); }
	}

	void Close()
	{
		connecting = false;
		pending.Clear();
		if (client != null) client.Close();
		client = null;
		stream = null;
		pingSent = -1;
	}

	void Drop(bool refused)
	{
		Shutdown();
		if (MenuObject.Instance == null) return;
		if (refused) MenuObject.Instance.On_ConnectServerFailed();
		else MenuObject.Instance.On_LogOut();
	}

	public void OnPong() { pingSent = -1; }

	/// <summary>Main thread: dispatches what arrived to the game (channel 0) or battle (channel 1)
	/// receiver, reports a refused connection (MenuObject.On_ConnectServerFailed) or a lost one
	/// (MenuObject.On_LogOut), and pings.</summary>
	public void Update(ProtocolGame_ICallbackReceiver game, ProtocolBattle_ICallbackReceiver battle)
	{
		Event ev;
		while (inbox.TryDequeue(out ev))
		{
			if (ev.gen != generation) continue;
			try
			{
				if (ev.kind == Kind.Message)
				{
					if (ev.channel == ProtocolCodec.BattleChannel) ProtocolCodec.Dispatch(ev.packet, battle, typeof(ProtocolBattle_ICallbackReceiver));
					else ProtocolCodec.Dispatch(ev.packet, game, typeof(ProtocolGame_ICallbackReceiver));
				}
				else Drop(ev.kind == Kind.Failed);
			}
			catch (Exception e) { UnityEngine.Debug.LogError(e.ToString()); }
		}
		if (!IsConnected) return;
		double now = clock.Elapsed.TotalSeconds;
		if (pingSent >= 0 && now - pingSent > PingTimeout)
		{
			try { Drop(false); }
			catch (Exception e) { UnityEngine.Debug.LogError(e.ToString()); }
		}
		else if (now - lastPing >= PingInterval)
		{
			lastPing = now;
			if (pingSent < 0) pingSent = now;
			SendMessageByGameProtocol(ProtocolGame_SendRequest.Ping());
		}
	}
}
