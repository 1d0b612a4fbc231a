// The modals of Main's game room: the back key on the top one, and the betting modal's close after a bet.
using UnityEngine;
using Xunit;

public class ModalTests
{
	/// <summary>
	/// Scene paths of the modals as Unity names them once instantiated under RootMain, with the
	/// "(Clone)" suffix a copied prefab gets.
	/// </summary>
	const string Offer = "RootMain/FrameModalProductPackage(Clone)";
	const string Shop = "RootMain/FrameModalShop(Clone)";
	const string Alert = "RootMain/FrameModalAlert(Clone)";
	const string Betting = "RootMain/FrameModalBetting(Clone)";

	/// <summary>
	/// Counts as shown only when an object of the type exists at the path and reports itself
	/// active, so a missing modal and a hidden one both give false.
	/// </summary>
	static bool Shows<T>(string path) where T : FrameBase
	{
		T frame = GameHarness.Find<T>(path);
		return frame != null && frame.IsActive();
	}

	/// <summary>
	/// Sends Escape and then runs one second of game time, so the back handling has finished before
	/// the next assertion reads the modals.
	/// </summary>
	static void Back()
	{
		Player.Key(KeyCode.Escape);
		Player.Run(1f);
	}

	[Fact]
	public void TheBackKeyClosesTheOfferWithItsQueueButNotAnAlertOverTheShop()
	{
		using (GameHarness game = new GameHarness())
		{
			game.Load("Splash");
			Assert.True(game.RunUntil(() => Shows<FrameModalProductPackage>(Offer)), "no offer");
			Back();
			Assert.False(Shows<FrameModalProductPackage>(Offer));
			// The popup queue goes on: the side button shows the offer again.
			Player.Send("RootMain", "OnClickProductPackage");
			Assert.True(game.RunUntil(() => Shows<FrameModalProductPackage>(Offer), 5f), "the popup queue stopped");
			Player.Send(Offer, "OnClickClose");

			Player.Send("RootMain", "OnClickMenu", "RootMain/CommonView/button_menus/3_shop");
			Player.Run(1f);
			Player.Send(Shop + "/scrollView/grid/ShopListItem(Clone)", "OnClickBuy");
			// Buying in the shop ends in the purchase-failed alert, which then sits above the shop
			// modal.
			Assert.True(game.RunUntil(() => Shows<FrameModalAlert>(Alert), 10f), "no purchase-failed alert");
			Back();
			// Escape must leave both the alert and the shop beneath it open, not close either of
			// them.
			Assert.True(Shows<FrameModalAlert>(Alert));
			Assert.True(Shows<FrameModalShop>(Shop));
		}
	}

	[Fact]
	public void TheBettingModalClosesAfterABet()
	{
		using (GameHarness game = new GameHarness())
		{
			game.OpenGameRoomOfferClosed();
			Assert.True(game.RunUntil(() => RootData.instance.m_BettingState == BettingState.Betting, 60f), "no betting");
			Player.Send("RootMain/FrameSubDerby/SingleView/BetSingleListItem_3", "OnClickBetting");
			// Picks the first stake button; the modal is still active straight after the send and
			// must close within one second of game time.
			Player.Send(Betting, "OnClickBetting", Betting + "/content/0_BtnBetting");
			Assert.True(Shows<FrameModalBetting>(Betting));
			Assert.True(game.RunUntil(() => !Shows<FrameModalBetting>(Betting), 1f), "the betting modal stayed open");
		}
	}
}
