// The startup job, from the first scene to the game room, against the server stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void SplashLeadsThroughEntryToTheGameRoomShowingTheAccount()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Load("Splash");
			float progress = 0f;
			bool entered = false;
			// The condition also records side observations on every check: whether Entry's slider
			// ever appeared, and the highest value it showed.
			bool opened = game.RunUntil(() =>
			{
				UISlider slider = GameHarness.Find<UISlider>("RootEntry/slider");
				if (slider != null)
				{
					entered = true;
					// Mathf.Max keeps the peak value, since the slider can be gone by the time
					// Main opens.
					progress = Mathf.Max(progress, slider.value);
				}
				RootMain main = Object.FindObjectOfType(typeof(RootMain)) as RootMain;
				// Main counts as open only once the game room is active, a current race exists,
				// and the gold label shows the account's gold in comma format.
				return main != null && main.GetActiveMainFrame() is FrameMainGameRoom && RootData.instance.m_CurrentRaceData != null
					&& game.Account != null
					&& GameHarness.Label("RootMain/CommonView/label_gold") == UtilString.CommaFormat(game.Account.Gold.ToString());
			});

			Assert.True(entered, "Splash did not lead to Entry");
			Assert.True(progress >= 0.8f, "the progress bar stopped at " + progress);
			Assert.True(opened, "Main did not open on the game room with the account's gold");
			GameServer.Account account = game.Account;
			Assert.Equal(account.Cash.ToString(), GameHarness.Label("RootMain/CommonView/label_cash"));
			Assert.Equal(account.Tickets.ToString(), GameHarness.Label("RootMain/CommonView/label_ticket"));
			Assert.Equal(account.VipLevel.ToString(), GameHarness.Label("RootMain/CommonView/label_vip"));
			Assert.Equal(UserData.instance.MyLevelTableData.level.ToString(), GameHarness.Label("RootMain/CommonView/label_level"));
			Assert.Equal(account.Exp, UserData.instance.mExp);
			// FindLastIndex picks the highest class whose limit the gold reaches. For example,
			// with limits 0, 100, 1000 and 500 gold, the result is index 1; it is -1 if the gold
			// is below every limit.
			int classType = MgrTable.GetList<ClassTableData>().FindLastIndex(c => account.Gold >= c.limit);
			Assert.Equal(classType, RootData.instance.m_currentClassType);
			Assert.Equal("[DV]menu_btn(2)-2class_" + classType, GameHarness.Find<UISprite>("RootMain/CommonView/sprite_class").spriteName);
			Assert.False(RootData.instance.isLobbyRoom);
		}
	}

	[Fact]
	public void EntryStopsWhenTheServerRefusesTheStoredAccount()
	{
		using (GameHarness game = new GameHarness())
		{
			EncryptedPlayerPrefs.SetString(UserData.LOCAL_GUEST_ID, "G00000001");
			game.Load("Entry");

			FrameModalAlert alert = null;
			Assert.True(game.RunUntil(() => (alert = Object.FindObjectOfType(typeof(FrameModalAlert)) as FrameModalAlert) != null
				&& alert.IsActive(), 60f), "no alert");
			// Runs on for ten more seconds, so the assertions below can check that nothing moves
			// past the alert.
			game.RunUntil(() => false, 10f);

			Assert.Null(Object.FindObjectOfType(typeof(RootMain)) as RootMain);
			Assert.Equal(StringTable.ALERT_NONE_ACCOUNT, GameHarness.Label("RootEntry/FrameModalAlert(Clone)/contents/label_message"));
			// The refused id is cleared from the player data.
			Assert.Equal("", UserData.instance.GuestId);
			Assert.Single(game.Server.Accounts); // the friend's only: no account was made

			Player.Send("RootEntry/FrameModalAlert(Clone)", "OnConfirm");
			// Confirming this alert asks the player to quit instead of retrying.
			Assert.True(Player.QuitRequested);
		}
	}
}
