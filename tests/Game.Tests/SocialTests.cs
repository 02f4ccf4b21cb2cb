/*
 * Checks friend, energy, mail and chat rules from two sides: the client driven through its screens
 * as one account, and a Peer that speaks the game protocol over TCP as a second account. Peer
 * encodes requests by their ProtocolGame_SendRequest method names and reads replies by
 * ProtocolGame_ICallbackReceiver callback names, passing over those it was not asked for, so a
 * test waits for one named reply at a time. Server-side effects are read on the GameServer.Account
 * records that Find returns, and some are set directly under the store's lock to build a case
 * quickly.
 */
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

// Friends, mail and chat: the existing account typed into the Player, and a second player (Pal)
// on the same server stand-in, connected as its client would be, sending the same requests.
public class SocialTests
{
    const string VeteranAccount = "veteran@example.com", PalAccount = "pal@example.com";
    /// <summary>
    /// Returns the server's live record, so later reads see changes made by requests.
    /// </summary>
    static GameServer.Account Find(string name) => GameServer.ServerHost.Store.Find(name);

    /// <summary>A second client on the server: logs in and asks for its relations, as the game does after login.</summary>
    class Peer
    {
        /// <summary>
        /// One connection per peer, used for both sending and reading.
        /// </summary>
        readonly NetworkStream stream;
        public object[] Relations;

        public Peer(string account, string password)
        {
            stream = new TcpClient("127.0.0.1", GameServer.ServerHost.Ports.GamePort).GetStream();
            // Ten seconds, so a reply that never comes fails the test with a read error instead of
            // hanging it.
            stream.ReadTimeout = 10000;
            Send("RequestToken", account, password, new EThirdPartyUserType(0));
            // The token is the second argument of the RequestToken reply, so the two requests must
            // go in this order.
            Send("UserLogin", account, new EThirdPartyUserType(0), (string)Until("On_RequestTokenResult")[1], 1, false);
            // Login is complete once account details arrive; relations are asked for only after
            // that.
            Until("On_UpdateAccountDetailsInfo");
            Send("GetRelationData");
            // Kept for tests that check pending applications at login.
            Relations = Until("On_GetRelationDataResult");
        }

        /// <summary>
        /// The request is named by its method name and its arguments are encoded in order.
        /// </summary>
        public void Send(string request, params object[] args) =>
            ProtocolCodec.WriteFrame(stream, ProtocolCodec.GameChannel, ProtocolCodec.Encode(typeof(ProtocolGame_SendRequest), request, args));

        /// <summary>The arguments of the next message of that name (earlier ones are passed over).</summary>
        public object[] Until(string callback)
        {
            // Other messages are read and dropped; if the named one never comes, the read timeout
            // ends the loop with an exception.
            while (true)
            {
                // The channel byte of each frame is ignored.
                object[] args = ProtocolCodec.Decode(ProtocolCodec.ReadFrame(stream, out byte _), typeof(ProtocolGame_ICallbackReceiver), out MethodInfo m);
                if (m.Name == callback) return args;
            }
        }

        /// <summary>
        /// index is the position of the error code among that callback's arguments, which differs
        /// per callback.
        /// </summary>
        public int Error(string callback, int index) => ((EServerErrorType)Until(callback)[index]).Get();
    }

    /// <summary>
    /// Passes null as the first argument of PveTests.Login, with the given account and password.
    /// </summary>
    static GamePlayer LogIn(string account, string password) => PveTests.Login(null, account, password);

    static void Popup(GamePlayer player, string text)
    {
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Content: " + text)), player.Screen());
        // Closes the popup so the next click reaches the screen beneath.
        Assert.Null(player.Click("m_OkButton"));
    }

    static void OpenFriends(GamePlayer player)
    {
        // Leaves an open friend panel first, so clicking the social button opens it afresh.
        if (player.Find("m_BackBtn") != null && player.Screen().Contains("[HomeFriend_Panel]")) Assert.Null(player.Click("m_BackBtn"));
        // Clicks are retried until the panel shows.
        Assert.True(player.WaitUntil(() => player.Click("m_SocialBtn") == null && player.Screen().Contains("[HomeFriend_Panel]")));
    }

    /// <summary>The friend list row showing that nickname (rows are sorted by the client).</summary>
    static string Row(GamePlayer player, string nickname)
    {
        // Checks rows Item000 to Item009 only, so a friend beyond the tenth row is not found.
        for (int i = 0; i < 10; i++)
        {
            UnityEngine.GameObject g = player.Find(string.Format("Item{0:000}", i));
            FriendInfoItem f = g == null ? null : g.GetComponent<FriendInfoItem>();
            // The trailing slash makes the result a path prefix for a control inside that row.
            if (f != null && f.Info.Nickname == nickname) return g.name + "/";
        }
        // A text that names no control, so the click built from it fails its assertion.
        return "no row of " + nickname;
    }

    [Fact]
    public void AfterAWinWithAStrangersHelpTheDialogOffersOnlyToAddThem()
    {
        GamePlayer player = PveTests.OpenChapter();
        PveTests.Stage(player, 4);
        PveTests.Tap(player, "m_StartBtn");
        PveTests.Tap(player, "m_SelectBtn#2");
        // Waits until the battle screen shows its turn counter, with a limit of 20.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[GameUI]") && player.Find("m_TurnNum") != null, 20));
        PveTests.AutoWinThroughItsStory(player);
        PveTests.Tap(player, "m_OkButton", 30);
        // The helper from the battle is offered after the win, and as a stranger there is no
        // remove button.
        Assert.True(player.WaitUntil(() => player.Screen().Contains("[NewFriend_Dlg]") && player.Screen().Contains("m_NameLevel: Pal Lv.10"), 10));
        Assert.DoesNotContain("m_RemoveBtn", player.Screen());
        PveTests.Tap(player, "m_AddBtn");
        Popup(player, "Friend request sent.");
        // The server records the application on the helper's account.
        Assert.Contains(VeteranAccount, Find(PalAccount).applicants);
    }

    [Fact]
    public void TwoPlayersBecomeFriendsGiveEnergyAndExchangeMailAndChat()
    {
        GamePlayer player = LogIn(VeteranAccount, "veteran1");
        OpenFriends(player);
        Assert.Null(player.Click("m_AddBtn"));
        Assert.Null(player.Type("m_InputName", "Nobody"));
        Assert.Null(player.Click("m_SearchBtn"));
        // An unknown nickname ends in a popup and no result.
        Popup(player, "That player does not exist.");
        Assert.Null(player.Type("m_InputName", "Pal"));
        Assert.Null(player.Click("m_SearchBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_NameLevel: Pal Lv.10")));
        Assert.Null(player.Click("m_AddBtn#2"));
        Popup(player, "Friend request sent.");

        // Pal logs in later: the application comes with the relations; Pal accepts and the open list shows Pal at once.
        var pal = new Peer(PalAccount, "pal1");
        // The first relations argument carries the waiting application, keyed by the sender's
        // account.
        Assert.True(((SRelationInfo)pal.Relations[0]).beApplyMap.ContainsKey(VeteranAccount));
        // The list is open when the acceptance arrives, so the update must reach it without
        // reopening.
        OpenFriends(player);
        pal.Send("AcceptFriend", VeteranAccount);
        Assert.Equal(EServerError.OPERATE_SUCCESS, pal.Error("On_AcceptFriendResult", 0));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_NameLevel: Pal Lv.10")), player.Screen());
        OpenFriends(player);

        // Veteran gives energy; Pal gets it and gives back; Veteran takes it.
        Assert.Null(player.Click(Row(player, "Pal") + "m_Gift"));
        Popup(player, "You gave 5 energy to Pal.");
        // The notice's second argument is the amount given, 5.
        Assert.Equal(5, (int)pal.Until("On_GiveEnergyNotify")[1]);
        // Read before GetEnergy, so the check is relative to Pal's energy at this point.
        int palEnergy = Find(PalAccount).energy;
        pal.Send("GetEnergy", VeteranAccount);
        Assert.Equal(EServerError.OPERATE_SUCCESS, pal.Error("On_GetEnergyResult", 1));
        Assert.Equal(palEnergy + 5, Find(PalAccount).energy);
        // Times before and after the gift bracket it, so the shown gift time matches either minute
        // if the clock turns over.
        string before = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
        pal.Send("GiveEnergy", VeteranAccount, 5);
        Assert.Equal(EServerError.OPERATE_SUCCESS, pal.Error("On_GiveEnergyResult", 3));
        string after = System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm");
        OpenFriends(player);
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_Label: Receive")));
        Assert.True(player.Screen().Contains("Last gift: " + before) || player.Screen().Contains("Last gift: " + after), player.Screen());
        Assert.Null(player.Click(Row(player, "Pal") + "m_Gift"));
        Popup(player, "You received 5 energy from Pal.");
        // Receiving can take energy past the shown maximum: 75 of 70.
        Assert.Contains("m_Energy: 75/70", player.Screen());

        // A mail each way.
        Assert.Null(player.Click(Row(player, "Pal") + "m_Mail"));
        Assert.Null(player.Type("m_ContentInput", "See you in the arena"));
        Assert.Null(player.Click("m_SendBtn"));
        Assert.True(player.WaitUntil(() => player.Screen().Contains("Send this mail?")));
        Assert.Null(player.Click("m_OkButton"));
        // Exactly one new mail reaches Pal.
        SMailInfo got = ((vectorMailInfos)pal.Until("On_RecvNewMail")[0]).Cast<SMailInfo>().Single();
        Assert.Equal(("Veteran", "See you in the arena"), (got.senderName, got.content));
        // Blank gives an empty SMailInfo; only the receiver and text are filled before sending.
        SMailInfo reply = (SMailInfo)ProtocolCodec.Blank(typeof(SMailInfo));
        reply.recvName = "Veteran";
        reply.content = "Ready when you are";
        pal.Send("SendMail", reply, new vectorInt());
        Assert.Equal(EServerError.OPERATE_SUCCESS, pal.Error("On_SendMailResult", 0));
        Assert.Null(player.Click("m_BackBtn"));
        Assert.True(player.WaitUntil(() => player.Click("m_MailBtn") == null && player.Screen().Contains("[HomeMail_Dlg]")));
        Assert.Contains("m_Content: Ready when you are", player.Screen());
        Assert.Contains("m_Form: From: Pal", player.Screen());
        Assert.Null(player.Click("m_BackBtn"));

        // Chat: Pal's line shows on the home screen's ticker and in the Player's chat, and the Player's line reaches Pal.
        pal.Send("ChatRequest", new EChatType(5), "", 0, "Hi all");
        // Pal reads its own echo before the player's screen is checked.
        pal.Until("On_ChatResponse");
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_ContText: [ Pal ]: Hi all")), player.Screen());
        Assert.True(player.WaitUntil(() => player.Click("m_ShowBtn") == null && player.Screen().Contains("[Chat_Dlg]")));
        pal.Send("ChatRequest", new EChatType(5), "", 0, "Hi Veteran");
        Assert.Equal("Hi Veteran", (string)pal.Until("On_ChatResponse")[2]); // the sender's own line comes back too
        Assert.True(player.WaitUntil(() => player.Screen().Contains("m_ContText: [ Pal ]: Hi Veteran")));
        Assert.Null(player.Type("m_Input", "Hello Pal"));
        Assert.Null(player.Click("m_SubmitBtn"));
        // The reply carries the sender's nickname at index 1 and the text at index 2.
        object[] line = pal.Until("On_ChatResponse");
        Assert.Equal(("Veteran", "Hello Pal"), ((string)line[1], (string)line[2]));
    }

    [Fact]
    public void ARewardMailsAttachmentsGoToTheBag()
    {
        GamePlayer player = LogIn(VeteranAccount, "veteran1");
        GameServer.Account veteran = Find(VeteranAccount);
        // Counted before the mail is opened, so the gain is measured against it.
        int crystals = veteran.bank.Single(i => i.id == 8001).count;
        // The first mail with attachments is the one the dialog opens.
        long mail = veteran.mails.First(m => m.items.Count > 0).id;
        Assert.Null(player.Click("m_MailBtn"));
        Assert.True(player.WaitUntil(() => player.Click("m_DeltailBtn") == null && player.Screen().Contains("[MailDetail_Dlg]")));
        Assert.Contains("m_Content: You received Evolution Crystal x5.", player.Screen());
        Assert.Contains("m_NumText: ×5", player.Screen());
        Assert.Null(player.Click("m_TakeBtn"));
        Assert.True(player.WaitUntil(() => !player.Screen().Contains("[MailDetail_Dlg]")));
        Assert.Equal(crystals + 5, veteran.bank.Single(i => i.id == 8001).count);
        // Taking the attachments removes the mail from the account.
        Assert.DoesNotContain(veteran.mails, m => m.id == mail);
    }

    [Fact]
    public void EnergyIsGivenOnceADayAFullListRefusesAndAttachmentsAreTakenOnce()
    {
        GameServer.ServerHost.Start();
        var veteran = new Peer(VeteranAccount, "veteran1");
        // Goes over the protocol only; the first gift of the day succeeds.
        veteran.Send("GiveEnergy", "rival@example.com", 5);
        Assert.Equal(EServerError.OPERATE_SUCCESS, veteran.Error("On_GiveEnergyResult", 3));
        veteran.Send("GiveEnergy", "rival@example.com", 5);
        // A second gift to the same friend that day is refused.
        Assert.Equal(EServerErrorType.eFriendError_HaveGiveEnergy, veteran.Error("On_GiveEnergyResult", 3));
        // Removing and adding the friend again gives no second gift that day.
        veteran.Send("DeleteFriend", "rival@example.com");
        Assert.Equal(EServerError.OPERATE_SUCCESS, veteran.Error("On_DeleteFriendResult", 1));
        // The friendship is restored on both accounts directly.
        lock (GameServer.ServerHost.Store.Lock) { Find(VeteranAccount).friends.Add("rival@example.com"); Find("rival@example.com").friends.Add(VeteranAccount); }
        veteran.Send("GiveEnergy", "rival@example.com", 5);
        Assert.Equal(EServerErrorType.eFriendError_HaveGiveEnergy, veteran.Error("On_GiveEnergyResult", 3));

        GameServer.Account pal = Find(PalAccount);
        // Fills Pal's list up to 10 + level / 2 entries, for example 15 at level 10, so no room is
        // left.
        lock (GameServer.ServerHost.Store.Lock) while (pal.friends.Count < 10 + pal.level / 2) pal.friends.Add("friend" + pal.friends.Count);
        veteran.Send("ApplyFriend", "Pal");
        Assert.Equal(EServerErrorType.eFriendError_TargetFriendFull, veteran.Error("On_ApplyFriendResult", 1));
        // A refused application leaves no pending entry on Pal.
        Assert.Empty(pal.applicants);

        long mail = Find(VeteranAccount).mails.First(m => m.items.Count > 0).id;
        veteran.Send("GetMailAll", mail);
        Assert.Equal(EServerError.OPERATE_SUCCESS, veteran.Error("On_GetMailAllResult", 1));
        veteran.Send("GetMailAll", mail);
        // Taking the same mail's attachments again is refused.
        Assert.Equal(EServerErrorType.eMailError_MailStateError, veteran.Error("On_GetMailAllResult", 1));
    }
}
