// The tutorial of a first start, from Splash through its steps (taps, its own buttons, the betting and
// racing notifications) to the saved "tutorial" file, Entry and Main.
using System.IO;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// This label shows the current step's text; Step matches against it exactly.
	/// </summary>
	const string Message = "RootTutorial/TutorialUI/object_descript/label_message";

	/// <summary>Waits for the step that shows message, then taps the screen or presses the step's button.</summary>
	static void Step(GameHarness game, string message, string button = null)
	{
		// A null message could compare equal to an absent label straight away and let the step
		// pass without waiting.
		Assert.NotNull(message);
		Assert.True(game.RunUntil(() => GameHarness.Label(Message) == message, 200), "the tutorial did not reach: " + message);
		// With no button given, the step is advanced by a screen tap (Mouse0); otherwise the named
		// handler is sent to RootTutorial.
		if (button == null) Player.Key(KeyCode.Mouse0);
		else Player.Send("RootTutorial", button);
	}

	/// <summary>
	/// The same "startup finished" condition as in StartupTests, minus the currency label check.
	/// </summary>
	static bool MainOnTheGameRoom()
	{
		RootMain main = Object.FindObjectOfType(typeof(RootMain)) as RootMain;
		return main != null && main.GetActiveMainFrame() is FrameMainGameRoom && RootData.instance.m_CurrentRaceData != null;
	}

	[Fact]
	public void FirstStartWalksThroughTheTutorialIntoEntryAndMainWithoutAnException()
	{
		TextWriter stdout = System.Console.Out;
		StringWriter log = new StringWriter();
		// All console output of the walk is captured so the test can look for "Exception:" in it.
		System.Console.SetOut(log);
		try { WalkThroughTheTutorial(); }
		finally { System.Console.SetOut(stdout); stdout.Write(log); }
		Assert.DoesNotContain("Exception:", log.ToString());
	}

	static void WalkThroughTheTutorial()
	{
		using (GameHarness game = new GameHarness(tutorialDone: false))
		{
			// This cache file marks the tutorial as done; the assertions below check when it
			// appears.
			string tutorialFile = Path.Combine(game.DataFolder, "cache", "tutorial");
			game.Load("Splash");
			Assert.True(game.RunUntil(() => Object.FindObjectOfType(typeof(RootTutorial)) != null, 60), "Splash did not load the tutorial");
			Step(game, StringTable.TUTORIAL_STEP_1_1);
			Step(game, StringTable.TUTORIAL_STEP_1_2);
			Step(game, StringTable.TUTORIAL_STEP_1_3);
			// The handler name need not match the step on screen: step 1_4 is answered with
			// OnClickStep_1_5.
			Step(game, StringTable.TUTORIAL_STEP_1_4, "OnClickStep_1_5");
			Step(game, StringTable.TUTORIAL_STEP_2_1);
			Assert.True(RootData.instance.isLobbyRoom);
			Assert.Equal(0, GameLogManager.instance.data.toutorial_start); // its log went with log.php type 1
			Step(game, StringTable.TUTORIAL_STEP_2_2);
			Step(game, StringTable.TUTORIAL_STEP_2_3);
			Step(game, StringTable.TUTORIAL_STEP_2_4, "OnClickStep_2_3");
			Step(game, StringTable.TUTORIAL_STEP_3_1, "OnClickStep_3_1");
			Step(game, StringTable.TUTORIAL_STEP_4_1, "OnClickStep_4_1");
			Step(game, StringTable.TUTORIAL_STEP_4_2);
			Step(game, StringTable.TUTORIAL_STEP_4_3, "OnClickStep_4_3");
			// These four steps each advance with a plain tap.
			foreach (string message in new[] { StringTable.TUTORIAL_STEP_5_1, StringTable.TUTORIAL_STEP_5_2, StringTable.TUTORIAL_STEP_5_3, StringTable.TUTORIAL_STEP_5_4 })
				Step(game, message);
			Step(game, StringTable.TUTORIAL_STEP_5_5, "OnClickStep_5_5");
			Step(game, StringTable.TUTORIAL_STEP_5_6, "OnClickStep_5_6");
			Step(game, StringTable.TUTORIAL_STEP_5_7);
			Step(game, StringTable.TUTORIAL_STEP_6_1);
			Step(game, StringTable.TUTORIAL_STEP_6_2, "OnClickStep_6_3");
			foreach (string message in new[] { StringTable.TUTORIAL_STEP_6_3, StringTable.TUTORIAL_STEP_6_4, StringTable.TUTORIAL_STEP_6_5, StringTable.TUTORIAL_STEP_6_6, StringTable.TUTORIAL_STEP_6_7 })
				Step(game, message);
			Step(game, StringTable.TUTORIAL_STEP_6_8, "OnClickStep_6_8");
			Step(game, StringTable.TUTORIAL_STEP_6_9, "OnClickStep_6_9");
			Step(game, StringTable.TUTORIAL_STEP_6_10);
			Step(game, StringTable.TUTORIAL_STEP_7_1);
			Step(game, StringTable.TUTORIAL_STEP_7_2, "OnClickNextStep");
			foreach (string message in new[] { StringTable.TUTORIAL_STEP_7_3, StringTable.TUTORIAL_STEP_7_4, StringTable.TUTORIAL_STEP_7_5 })
				Step(game, message);
			Step(game, StringTable.TUTORIAL_STEP_7_6, "OnClcickStep_7_6");
			Step(game, StringTable.TUTORIAL_STEP_7_7);
			Step(game, StringTable.TUTORIAL_STEP_7_8);
			Step(game, StringTable.TUTORIAL_STEP_7_9, "OnClickNextStep");
			Step(game, StringTable.TUTORIAL_STEP_7_10, "OnClickStep_7_10");
			Step(game, StringTable.TUTORIAL_STEP_8_1);
			// 3000 - 3 × 500 = 1500 left after the three 500 bets.
			Assert.Equal(3000 - 3 * 500, UserData.instance.mMoney); // single 8, quinella 7-8 and trio 5-7-8, 500 each
			Step(game, StringTable.TUTORIAL_STEP_8_2);

			// Betting closes, the race runs with its pauses, the replay shows the first three places.
			Step(game, StringTable.TUTORIAL_STEP_9_1);
			Step(game, StringTable.TUTORIAL_STEP_9_3);
			// While step 9_3 is shown, the race is frozen with a time scale of 0.
			Assert.Equal(0f, Time.timeScale);
			// The caption at Cap7 must show horse 8, the race's first place.
			Assert.Equal("[DV]monitor-sign_05-horse_no(rank)-8", GameHarness.Find<UISprite>("RootTutorial/TutorialUI/steps/9/3/content/Cap7").spriteName);
			Step(game, StringTable.TUTORIAL_STEP_9_4);
			Step(game, StringTable.TUTORIAL_STEP_9_8);
			Step(game, StringTable.TUTORIAL_STEP_9_10);
			Step(game, StringTable.TUTORIAL_STEP_9_11);
			Step(game, StringTable.TUTORIAL_STEP_9_12);
			// The bets pay the tutorial race's fixed dividends.
			Assert.True(game.RunUntil(() => UserData.instance.mMoney == 1500 + 500 * (2 + 4 + 14), 10), "paid " + UserData.instance.mMoney);
			// Step 9_13 is answered with OnClickStep_8_11.
			Step(game, StringTable.TUTORIAL_STEP_9_13, "OnClickStep_8_11");
			Step(game, StringTable.TUTORIAL_STEP_10_1);
			Step(game, StringTable.TUTORIAL_STEP_10_2);

			const string Alert = "RootTutorial/FrameModalAlert(Clone)";
			Assert.True(game.RunUntil(() => GameHarness.Label(Alert + "/contents/label_message") == StringTable.TUTORIAL_STEP_10_3, 10), "no reward");
			// The completion reward is shown comma-formatted as 10,000.
			Assert.Equal("10,000", GameHarness.Label(Alert + "/contents/reward/item_0/label_message"));
			// The tutorial file must not exist until the reward alert is confirmed; after the
			// confirm it must exist.
			Assert.False(File.Exists(tutorialFile));
			Player.Send(Alert, "OnConfirm");

			Assert.True(game.RunUntil(() => Object.FindObjectOfType(typeof(RootEntry)) != null, 10), "Entry did not load");
			Assert.True(File.Exists(tutorialFile));
			Assert.True(game.RunUntil(MainOnTheGameRoom, 120), "startup did not go on to Main");
		}
	}

	[Fact]
	public void SkipEndsTheTutorialAtOnceIntoEntry()
	{
		using (GameHarness game = new GameHarness(tutorialDone: false))
		{
			game.Load("Splash");
			Assert.True(game.RunUntil(() => Object.FindObjectOfType(typeof(RootTutorial)) != null, 60), "Splash did not load the tutorial");
			// Skipping at the very first step must still end the tutorial properly.
			Step(game, StringTable.TUTORIAL_STEP_1_1, "OnClickSkip");

			Assert.True(game.RunUntil(() => Object.FindObjectOfType(typeof(RootEntry)) != null, 10), "Entry did not load");
			// Skipping writes the same tutorial file that completing the tutorial does.
			Assert.True(File.Exists(Path.Combine(game.DataFolder, "cache", "tutorial")));
			Assert.True(game.RunUntil(MainOnTheGameRoom, 120), "startup did not go on to Main");
		}
	}
}
