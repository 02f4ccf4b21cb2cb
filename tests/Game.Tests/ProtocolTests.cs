/*
 * Tests the client's connection module and the protocol codec with no game server: a loopback
 * TcpListener plays the server side, and EngineHost runs the engine frame by frame. StartMain
 * resets the engine, builds a MenuObject and CS_Main, then runs one 0.02 s frame. Callbacks read
 * from the socket take effect only inside RunFrame, so tests run frames until a condition holds.
 * The network tests reset the engine in finally, so their objects do not reach the next test.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProtocolTests
{
	static CS_Main StartMain()
	{
		EngineHost.Reset();
		new GameObject("MenuObject").AddComponent<MenuObject>();
		CS_Main main = new GameObject("CS_Main").AddComponent<CS_Main>();
		EngineHost.RunFrame(0.02f);
		return main;
	}

	/// <summary>
	/// Polls the condition, sleeping 5 ms and running one 0.02 s frame between checks. The test
	/// fails with "timed out" after 5 s of real time.
	/// </summary>
	static void RunFramesUntil(Func<bool> done)
	{
		Stopwatch sw = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(sw.Elapsed.TotalSeconds < 5, "timed out");
			Thread.Sleep(5);
			EngineHost.RunFrame(0.02f);
		}
	}

	/// <summary>
	/// Builds T through the codec, so nested members such as lists and bags exist before the test
	/// fills them.
	/// </summary>
	static T Blank<T>() { return (T)ProtocolCodec.Blank(typeof(T)); }

	/// <summary>
	/// Encodes arg as a call to the named callback, wraps the bytes in a Packet and decodes them
	/// against the same interface. The decoded method must have the same name, and its first
	/// argument is returned for comparison.
	/// </summary>
	static object RoundTrip(string callback, object arg)
	{
		Packet p = new Packet(ProtocolCodec.Encode(typeof(ProtocolGame_ICallbackReceiver), callback, arg).ToArray());
		MethodInfo m;
		object[] args = ProtocolCodec.Decode(p, typeof(ProtocolGame_ICallbackReceiver), out m);
		Assert.Equal(callback, m.Name);
		return args[0];
	}

	[Fact]
	public void RequestAndCallbackCrossTheConnection()
	{
		// Port 0 lets the system pick a free loopback port, read back from LocalEndpoint for the
		// client to connect to.
		TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
		peer.Start();
		try
		{
			CS_Main main = StartMain();
			main.g_commModule.Connect("127.0.0.1", ((IPEndPoint)peer.LocalEndpoint).Port);
			main.g_commModule.SendMessageByGameProtocol(ProtocolGame_SendRequest.CreateMissionGame(10001, "friend"));
			using TcpClient client = peer.AcceptTcpClient();
			NetworkStream s = client.GetStream();

			byte channel;
			MethodInfo m;
			// The client's first frame must be on the game channel and decode to CreateMissionGame
			// with both arguments unchanged.
			object[] args = ProtocolCodec.Decode(ProtocolCodec.ReadFrame(s, out channel), typeof(ProtocolGame_SendRequest), out m);
			Assert.Equal(ProtocolCodec.GameChannel, channel);
			Assert.Equal("CreateMissionGame", m.Name);
			Assert.Equal(new object[] { 10001, "friend" }, args);

			// After the callback frame is written and 100 ms have passed, the value is still 0. It
			// reaches 35 only once frames run.
			PlayerInfomation.Instance.FriendMaxNum = 0;
			ProtocolCodec.WriteFrame(s, ProtocolCodec.GameChannel, ProtocolCodec.Encode("On_UpdateFriendMaxNum", 35));
			Thread.Sleep(100);
			Assert.Equal(0, PlayerInfomation.Instance.FriendMaxNum);
			RunFramesUntil(() => PlayerInfomation.Instance.FriendMaxNum == 35);
		}
		finally { peer.Stop(); EngineHost.Reset(); }
	}

	[Fact]
	public void RefusedConnectionIsReported()
	{
		// Starting and stopping a listener yields a port with nothing listening, so the connect is
		// refused.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		try
		{
			CS_Main main = StartMain();
			bool failed = false;
			// The failure arrives through onConnectServerFailed while frames run; afterwards the
			// module reports not connected.
			MenuObject.Instance.onConnectServerFailed += () => failed = true;
			main.g_commModule.Connect("127.0.0.1", port);
			RunFramesUntil(() => failed);
			Assert.False(main.g_commModule.IsConnected);
		}
		finally { EngineHost.Reset(); }
	}

	[Fact]
	public void JobRecordsRoundTrip()
	{
		SAccountDetailInfo account = Blank<SAccountDetailInfo>();
		// ulong.MaxValue checks that createTime keeps its full 64-bit range through the round
		// trip.
		account.ID = 77; account.nickname = "Ann"; account.level = 12; account.createTime = ulong.MaxValue;
		SAccountDetailInfo a2 = (SAccountDetailInfo)RoundTrip("On_UpdateAccountDetailsInfo", account);
		Assert.Equal((77L, "Ann", 12u, ulong.MaxValue), (a2.ID, a2.nickname, a2.level, a2.createTime));

		SItemInfo card = Blank<SItemInfo>();
		card.ID = 1201; card.level = 7; card.slot = 3;
		SBagGroup bag = Blank<SBagGroup>();
		bag.cardbag.capacity = 40;
		bag.cardbag.iteminfos.Add(card);
		SBagGroup b2 = (SBagGroup)RoundTrip("On_SendBagInfo", bag);
		Assert.Equal(40u, b2.cardbag.capacity);
		Assert.Equal((1201, 7, 3), (b2.cardbag.iteminfos[0].ID, b2.cardbag.iteminfos[0].level, b2.cardbag.iteminfos[0].slot));

		SCardArry team = Blank<SCardArry>();
		// The team is a map of maps: team 1, then key 2, holding slot 3 and the captain flag.
		CardArrayCardInfoMap slots = new CardArrayCardInfoMap();
		slots.Add(2u, new SCardArrayCardInfo { slot = 3, isCaptain = true });
		team.carArray.Add(1u, slots);
		SCardArry t2 = (SCardArry)RoundTrip("On_SendCardArrayInfo", team);
		Assert.True(t2.carArray[1u][2u].isCaptain);
		Assert.Equal(3u, t2.carArray[1u][2u].slot);

		SMailInfo mail = Blank<SMailInfo>();
		// The mail carries state 1 and the card above as an attachment, inside a vectorMailInfos
		// list, so the nested item's ID 1201 must also survive.
		mail.id = 5; mail.title = "Gift"; mail.state.Set(1); mail.time = 1700000000;
		mail.itemVec.Add(card);
		vectorMailInfos mails = new vectorMailInfos();
		mails.Add(mail);
		SMailInfo m2 = (SMailInfo)((vectorMailInfos)RoundTrip("On_GetPlayerMailResult", mails))[0];
		Assert.Equal((5L, "Gift", 1, 1700000000L, 1201), (m2.id, m2.title, m2.state.Get(), m2.time, m2.itemVec[0].ID));
	}
}
