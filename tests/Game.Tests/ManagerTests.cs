/*
 * Unit-level checks of the game's managers against the test engine host: TempData storage,
 * SyncTime offsets, StringLoc lookups, the back-key handler stack, Scene_Main's start panel and
 * the store's unpaid answer. The scene tests build a minimal scene by hand with BuildScene and
 * reset EngineHost before and after. The class sits in the Engine xUnit collection, so its tests
 * do not run in parallel with other tests in that collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Empty behaviour attached to each object that Prefab builds.
/// </summary>
public class BlankScreen : MonoBehaviour { }

[Collection("Engine")]
public class ManagerTests
{
	static GameObject Prefab(string name)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<BlankScreen>();
		return g;
	}

	// A scene with the network owner and a panel manager holding the given prefabs (plus Scene_Main if asked).
	static void BuildScene(GameObject[] panels, GameObject[] dialogs, bool sceneMain)
	{
		new GameObject("CS_Main").AddComponent<CS_Main>();
		GameObject root = new GameObject("UIRoot");
		// The root stays inactive while the prefab arrays are assigned and Scene_Main is added. It
		// is activated only afterwards, so the manager starts with its lists already set.
		root.SetActive(false);
		PanelManagerCtrl ctrl = root.AddComponent<PanelManagerCtrl>();
		ctrl.m_MenuPanels = panels;
		ctrl.m_MenuDialogs = dialogs;
		if (sceneMain) root.AddComponent<Scene_Main>();
		root.SetActive(true);
		// One 0.02 frame lets the new components run their start-up.
		EngineHost.RunFrame(0.02f);
	}

	[Fact]
	public void TempDataAddOverwritesAndReadsTyped()
	{
		TempData.GlobalDatas.AddData("PveBigArena", 10000);
		// The second add replaces 10000 under the same key.
		TempData.GlobalDatas.AddData("PveBigArena", GameEnum.LostIsLandMapID);
		TempData.GlobalDatas.AddData("DevilBloodData", new Dictionary<int, int> { { 7, 2 } });
		Assert.Equal(GameEnum.LostIsLandMapID, TempData.GlobalDatas.GetData<int>("PveBigArena"));
		Assert.Equal(2, TempData.GlobalDatas.GetData<Dictionary<int, int>>("DevilBloodData")[7]);

		// Removing a key that is absent clears everything (PlayerInfoDataTool.RemoveData).
		PlayerInfoDataTool.RemoveData("NoSuchKey");
		Assert.False(TempData.GlobalDatas.HaveData("PveBigArena"));
	}

	[Fact]
	public void SyncTimeCountsFromTheServerClock()
	{
		long local = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		try
		{
			SyncTime.Sync(local + 3600);
			// Syncing one hour ahead moves the game clock by 3600 seconds; the range allows a
			// one-second tick either way.
			Assert.InRange(SyncTime.GetSystemTimeLong() - local, 3599, 3601);
			// Left time is the target minus the game time: (local + 3725) - (local + 3600) = 125,
			// less whatever time has passed.
			Assert.InRange(SyncTime.GetLeftTime(local + 3600 + 125).TotalSeconds, 123, 125.5);
			Assert.True(SyncTime.GetLeftTime(local).TotalSeconds < 0);
			int hour = SyncTime.GetSystemTime().Hour;
			// The current hour has already begun, so today's time left to it is zero or negative.
			// The next occurrence is tomorrow, 23 to 24 hours away.
			Assert.True(SyncTime.GetNowDayLeftTime(hour).Ticks <= 0);
			Assert.InRange(SyncTime.GetHopeNextLeftTime(hour).TotalHours, 23, 24);
		}
		finally { SyncTime.Sync(local); }
	}

	[Fact]
	public void StringLocFormatsLocalisedTextAndKeepsUnknownKeys()
	{
		DataManager.Instance.Localization["tTestLeft"] = "{0} of {1}";
		Assert.Equal("3 of 5", string.Format(StringLoc.Loc("tTestLeft"), 3, 5));
		// A key with no text comes back unchanged.
		Assert.Equal("tNoSuchText", StringLoc.Loc("tNoSuchText"));
		DataManager.Instance.Localization["eGS_LessMoney_Gold"] = "Not enough gold";
		Assert.Equal("Not enough gold", EServerErrorTypeLoc.GetLocalizedString(new EServerErrorType(EServerErrorType.eGS_LessMoney_Gold)));
	}

	[Fact]
	public void BackKeyGoesToTheLastRegisteredHandler()
	{
		EngineHost.Reset();
		List<string> calls = new List<string>();
		InputManager.voidDelegate bar = () => calls.Add("bar");
		InputManager.voidDelegate popup = () => calls.Add("popup");
		InputManager.Instance.Register(bar);
		InputManager.Instance.Register(popup);
		// Escape goes only to the most recently registered handler. Once popup is unregistered,
		// the next press reaches bar.
		Input.PressKey(KeyCode.Escape);
		EngineHost.RunFrame(0.02f);
		InputManager.Instance.UnRegister(popup);
		Input.PressKey(KeyCode.Escape);
		EngineHost.RunFrame(0.02f);
		Assert.Equal(new[] { "popup", "bar" }, calls);
		EngineHost.Reset();
	}

	[Fact]
	public void MainSceneOpensStartPanelOnce()
	{
		try
		{
			EngineHost.Reset();
			Scene_Main.StartPanelName = "Shop_Panel";
			BuildScene(new[] { Prefab("Home_Panel"), Prefab("Shop_Panel") }, new[] { Prefab("TopUI_Dlg") }, true);
			Assert.Equal("Shop_Panel", PanelManagerCtrl.Instance.CurPanelName);
			Assert.NotNull(PanelManagerCtrl.Instance.transform.Find("TopUI_Dlg"));

			EngineHost.Reset();
			BuildScene(new[] { Prefab("Home_Panel"), Prefab("Shop_Panel") }, new[] { Prefab("TopUI_Dlg") }, true);
			// After a Reset and a second build without setting StartPanelName again, Home_Panel
			// opens instead.
			Assert.Equal("Home_Panel", PanelManagerCtrl.Instance.CurPanelName);
		}
		finally { EngineHost.Reset(); }
	}

	[Fact]
	public void StoreAnswersUnpaid()
	{
		try
		{
			EngineHost.Reset();
			BuildScene(new GameObject[0], new GameObject[0], false);
			// The charge is answered as unpaid: after one frame the popup shows the not-paid text
			// and no wait dialog remains.
			ChargeManager.Instance.Charge(60);
			EngineHost.RunFrame(0.02f);
			Transform popup = PanelManagerCtrl.Instance.transform.Find("PopupS_Dlg");
			Assert.Equal(StringLoc.Loc("tStoreNotPaid"), popup.Find("m_Content").GetComponent<NGUILabel>().text);
			Assert.Null(PanelManagerCtrl.Instance.transform.Find("Wait_Dlg"));
		}
		finally { EngineHost.Reset(); }
	}
}
