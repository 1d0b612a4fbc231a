// Navigation, ranking, Facebook and options in the Main scene, against the server and Facebook stand-ins.
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	const string Lobby = "RootMain/FrameMainLobbyRoom(Clone)";
	const string Alert = "RootMain/FrameModalAlert(Clone)";

	/// <summary>
	/// Goes home through the Home button and waits up to 30 s until the game marks the lobby room
	/// and no loading overlay shows. It is internal so that RewardTests can reuse it.
	/// </summary>
	internal static void ToLobby(GameHarness game, RootMain main)
	{
		Player.Send("RootMain", "OnClickHome");
		Assert.True(game.RunUntil(() => RootData.instance.isLobbyRoom && !main.IsLoadingActive(), 30f), "the lobby did not open");
	}

	/// <summary>Another player on the server, with a Facebook identity and this week's score.</summary>
	static GameServer.Account Rival(GameHarness game, string fbId, string name, long score)
	{
		// Connecting as a new device makes the server create the account. The account is then
		// found by the same device id, for example "device-201" for fbId "201", and its Facebook
		// fields and score are set on it directly, outside the game.
		game.Server.Handle("connect", "{\"type\":\"0\",\"device_id\":\"device-" + fbId + "\"}");
		GameServer.Account a = game.Server.FindAccount(deviceId: "device-" + fbId);
		a.FacebookId = fbId;
		a.FacebookName = name;
		a.RankScore = score;
		return a;
	}

	/// <summary>
	/// Keeps only child rows that carry the component and are active, and sorts them by data index.
	/// The result therefore follows the list's data order rather than the order of the children.
	/// </summary>
	static T[] Rows<T>(string list) where T : RecycleListItem
	{
		Transform t = Player.FindPath(list).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>())
			.Where(r => r != null && r.gameObject.activeSelf).OrderBy(r => r.m_dataIndex).ToArray();
	}

	static void LogIn(GameHarness game, RootMain main)
	{
		Player.Send(Lobby, "OnClickFacebookLogin");
		Assert.True(game.RunUntil(() => FB.IsLoggedIn && !RootData.instance.m_isFacebookLoginProcess && !main.IsLoadingActive(), 30f), "login did not finish");
	}

	[Fact]
	public void TabSwitchShowsTheChosenGamesFrame()
	{
		using (GameHarness game = new GameHarness())
		{
			RootMain main = game.OpenGameRoomOfferClosed();
			// The path of the slot tab goes with the click as its argument.
			Player.Send("RootMain", "OnClickGame", "RootMain/CommonView/button_games/2_slot");
			Player.Run(1f);

			Assert.True(main.GetFrame(FRAME_NAME.SubSlot).IsActive());
			// The chosen game frame sits at the origin while the derby frame is moved off it, so
			// the test checks position as well as the active state.
			Assert.Equal(Vector3.zero, main.GetFrame(FRAME_NAME.SubSlot).transform.localPosition);
			Assert.NotEqual(Vector3.zero, main.GetFrame(FRAME_NAME.SubDerby).transform.localPosition);
			Assert.True(Player.FindPath("RootMain/CommonView/button_games/2_slot/on").activeSelf);
			Assert.False(Player.FindPath("RootMain/FrameSubSlot/panel_lock").activeSelf);

			Player.Send("RootMain", "OnClickGame", "RootMain/CommonView/button_games/3_baccarat");
			Player.Run(1f);
			Assert.Equal(Vector3.zero, main.GetFrame(FRAME_NAME.SubBaccarat).transform.localPosition);
			// Baccarat stays locked at the starting class, and its lock panel shows the gold-class
			// text.
			Assert.True(Player.FindPath("RootMain/FrameSubBaccarat/panel_lock").activeSelf);
			Assert.Equal(StringTable.CLASS_LOCK_GOLD, GameHarness.Label("RootMain/FrameSubBaccarat/panel_lock/label_descript"));
		}
	}

	[Fact]
	public void BackInTheGameRoomReturnsToTheLobbyAfterOk()
	{
		using (GameHarness game = new GameHarness())
		{
			RootMain main = game.OpenGameRoomOfferClosed();
			// In the game room Escape first asks before leaving, and the room stays open until the
			// alert is confirmed.
			Player.Key(KeyCode.Escape);
			Player.Run(0.5f);
			Assert.Equal(StringTable.ALERT_BACK_LOBBY_ESC, GameHarness.Label(Alert + "/contents/label_message"));
			Assert.False(RootData.instance.isLobbyRoom);

			Player.Send(Alert, "OnConfirm");
			Assert.True(game.RunUntil(() => RootData.instance.isLobbyRoom && !main.IsLoadingActive(), 30f));
			Assert.IsType<FrameMainLobbyRoom>(main.GetActiveMainFrame());

			// In the lobby the same key offers to quit instead, and confirming asks the player to
			// quit.
			Player.Key(KeyCode.Escape);
			Player.Run(0.5f);
			Assert.Equal(StringTable.ALERT_GAME_QUIT, GameHarness.Label(Alert + "/contents/label_message"));
			Player.Send(Alert, "OnConfirm");
			Assert.True(Player.QuitRequested);
		}
	}

	[Fact]
	public void RankingListsTheServersPlayersInOrder()
	{
		using (GameHarness game = new GameHarness())
		{
			// The rival is registered before the game opens, so the first ranking the lobby loads
			// already includes it.
			Rival(game, "201", "Rival", 2000);
			RootMain main = game.OpenGameRoomOfferClosed();
			ToLobby(game, main);

			// The friend the server starts with leads; a player who has not scored has no rank.
			RankListItem[] rows = Rows<RankListItem>(Lobby + "/contents_rank/scroll_rank");
			Assert.Equal(new[] { FB.FriendName, "Rival" }, rows.Select(r => r.m_rankData.nickName));
			Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.transform.FindChild("label_rank").GetComponent<UILabel>().text));
			Assert.False(Player.FindPath(Lobby + "/contents_rank/myInfo/label_rank").activeSelf);
			// The end time is hh:mm:ss, with a day count in front when one applies; the pattern
			// accepts both forms.
			Assert.Matches(@"^(\d+day )?\d\d:\d\d:\d\d$", GameHarness.Label(Lobby + "/RankInfo/label_end_time"));

			// Opening the leader's Facebook home loads that player's stats, and the test waits for
			// the loading overlay to clear before reading the tooltip.
			rows[0].SendMessage("OnClickFacebookHome");
			Assert.True(game.RunUntil(() => !main.IsLoadingActive(), 10f));
			Assert.Equal("25%", rows[0].transform.FindChild("tooltip_score/label_win_hit_rate").GetComponent<UILabel>().text);

			Player.Send(Lobby, "OnClickRankReward");
			// The reward modal's last-rank list holds only the friend the server starts with.
			Assert.True(game.RunUntil(() => main.GetFrame(FRAME_NAME.ModalRank) != null && main.GetFrame(FRAME_NAME.ModalRank).IsActive(), 10f));
			Assert.Equal(new[] { FB.FriendName }, Rows<RankListItem>("RootMain/FrameModalRank(Clone)/scroll_last_rank").Select(r => r.m_rankData.nickName));
		}
	}

	[Fact]
	public void FacebookLoginLinksTheAccountAndATicketGoesToTheFriend()
	{
		FB.Reset();
		try
		{
			using (GameHarness game = new GameHarness())
			{
				RootMain main = game.OpenGameRoomOfferClosed();
				ToLobby(game, main);
				// The server account object is kept, and the test reads its Facebook id, tickets
				// and friends after login.
				GameServer.Account me = game.Account;
				int tickets = me.Tickets;
				LogIn(game, main);

				Assert.Equal(FB.TestUserId, me.FacebookId);
				// Linking adds the link reward to the server's tickets, and the HUD ticket label
				// shows the server's new count.
				Assert.Equal(tickets + GameDefine.FACEBOOK_LINK_REWARD_TICKET, me.Tickets);
				Assert.Equal(me.Tickets.ToString(), GameHarness.Label("RootMain/CommonView/label_ticket"));
				Assert.Contains(FB.FriendId, me.Friends);
				Assert.True(Player.FindPath(Lobby + "/contents_rank/button_friend").activeSelf);

				Player.Send(Lobby, "OnClickRankTab", Lobby + "/contents_rank/button_friend");
				// Single fails if the friend row is missing or appears more than once.
				RankListItem row = Rows<RankListItem>(Lobby + "/contents_rank/scroll_friend").Single(r => r.m_rankData.fb_id == FB.FriendId);
				Assert.Equal(FB.FriendName, row.m_rankData.fb_name);
				row.SendMessage("OnClickSendTicket");
				// The test waits on the alert's message text, so only the send-complete message
				// ends the wait.
				Assert.True(game.RunUntil(() => GameHarness.Label(Alert + "/contents/label_message") == StringTable.ALERT_SEND_TICKET_COMPLETE, 10f), "no alert");
				Assert.Equal(new[] { FB.FriendId }, FB.Requests.Single().To);
				// The friend's server account must hold a mail worth 2 sent from the logged-in
				// test user.
				Assert.Contains(game.Server.FindAccount(facebookId: FB.FriendId).Mails, m => m.Reward == 2 && m.From == FB.TestUserName);
			}
		}
		finally { FB.Reset(); }
	}

	[Fact]
	public void AnInviteCreditsItsTicket()
	{
		FB.Reset();
		try
		{
			using (GameHarness game = new GameHarness())
			{
				RootMain main = game.OpenGameRoomOfferClosed();
				ToLobby(game, main);
				LogIn(game, main);
				// After login the account is looked up by the Facebook id that login linked to it.
				GameServer.Account me = game.Server.FindAccount(facebookId: FB.TestUserId);
				int tickets = me.Tickets;

				Player.Send(Lobby, "OnClickRankTab", Lobby + "/contents_rank/button_invite");
				// Single requires the invite list to show exactly one row.
				InviteListItem row = Rows<InviteListItem>(Lobby + "/contents_rank/scroll_invite").Single();
				Assert.Equal(FB.InvitableName, row.m_userData.name);
				row.SendMessage("OnClickInvite");
				Assert.True(game.RunUntil(() => !main.IsLoadingActive(), 10f));

				Assert.Equal(new[] { FB.InvitableId }, FB.Requests.Single().To);
				// The invite adds one ticket on the server at once, while the HUD label may lag,
				// hence the wait that follows.
				Assert.Equal(tickets + 1, me.Tickets);
				Assert.True(game.RunUntil(() => GameHarness.Label("RootMain/CommonView/label_ticket") == me.Tickets.ToString(), 10f), "the ticket was not shown");
				// Once the invite is sent, the row's invite button is hidden.
				Assert.False(row.transform.FindChild("button_invite").gameObject.activeSelf);
			}
		}
		finally { FB.Reset(); }
	}

	[Fact]
	public void BgmOffIsKeptAfterARestart()
	{
		using (GameHarness game = new GameHarness())
		{
			game.OpenGameRoomOfferClosed();
			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/4_option");
			Player.Run(0.5f);
			// BGM starts switched on for a fresh player.
			Assert.True(GameHarness.Find<UIToggle>("RootMain/FrameModalOption(Clone)/Toggle_BGM").value);
			Player.Send("RootMain/FrameModalOption(Clone)/Toggle_BGM", "OnClick");
			Player.Run(0.5f);
			Assert.False(MgrSound.Instance.IsPlaying(CommonSound.BGM, SoundLayer.Bgm));

			// After the restart only saved settings can keep the BGM off, both in the game room
			// and in the option toggle.
			Player.Reset();
			game.OpenGameRoomOfferClosed();
			Assert.False(MgrSound.Instance.IsPlaying(CommonSound.BGM, SoundLayer.Bgm));
			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/4_option");
			Player.Run(0.5f);
			Assert.False(GameHarness.Find<UIToggle>("RootMain/FrameModalOption(Clone)/Toggle_BGM").value);

			// Switched back on in the lobby, it stays on when the options open again.
			Player.Send("RootMain/FrameModalOption(Clone)", "OnClickClose");
			// The game was opened again after the reset, so the current root view is fetched from
			// RootData rather than reused.
			ToLobby(game, (RootMain)RootData.instance.m_RootView);
			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/4_option");
			Player.Run(0.5f);
			// The toggle is switched back on and the modal closed; reopening checks that the value
			// was kept.
			Player.Send("RootMain/FrameModalOption(Clone)/Toggle_BGM", "OnClick");
			Player.Send("RootMain/FrameModalOption(Clone)", "OnClickClose");
			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/4_option");
			Player.Run(0.5f);
			Assert.True(GameHarness.Find<UIToggle>("RootMain/FrameModalOption(Clone)/Toggle_BGM").value);
		}
	}

	[Fact]
	public void ChoosingAnotherLanguageSavesIt()
	{
		using (GameHarness game = new GameHarness())
		{
			game.OpenGameRoomOfferClosed();
			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/4_option");
			Player.Run(0.5f);
			// set_value is sent with the language's formal name. The game must then store the
			// short language code in plain PlayerPrefs and show the switched-language alert, whose
			// confirm asks to quit.
			Player.Send("RootMain/FrameModalOption(Clone)/languageList", "set_value", Language.convertLanguageFormalName(Language.JAPANESE));
			Player.Run(0.5f);

			Assert.Equal(Language.JAPANESE, PlayerPrefs.GetString(UserData.LOCAL_LANGUAGE));
			Assert.Equal(StringTable.switchedLanguage(Language.JAPANESE), GameHarness.Label(Alert + "/contents/label_message"));
			Player.Send(Alert, "OnConfirm");
			Assert.True(Player.QuitRequested);
		}
	}
}
