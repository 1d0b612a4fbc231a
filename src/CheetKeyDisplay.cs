/*
 * Provides a hidden debug overlay that survives scene loads and reacts only while
 * GameDebug.CHEET_KEY is set. Update polls keys each frame: A opens the level-up modal, E grants
 * experience, and a quick run of slash presses toggles the show flag. OnGUI reads that flag and
 * draws the server-time controls plus a load-progress label. Section helpers such as onGUIInfo and
 * onGUIServerTime share posY as a vertical cursor: each draws inside a group at posY and then adds
 * its own height, so helpers called one after another stack downward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CheetKeyDisplay : BaseSingleton<CheetKeyDisplay> {
	/// <summary>
	/// Set by the slash-key unlock sequence; while true, OnGUI draws the overlay.
	/// </summary>
	private bool show;
	/// <summary>
	/// Counts slash presses in the current unlock sequence, with lastTouchTime holding the
	/// Time.time of the latest one; both go back to 0 on hide or after a gap of a second or more.
	/// </summary>
	private int touchActiveCount;
	private float lastTouchTime;
	
	/// <summary>
	/// Cursor shared by the section helpers; OnGUI resets it to 0 after drawing so the next pass
	/// starts at the top.
	/// </summary>
	private float posY;
	
	/// <summary>
	/// Unix epoch; ToLocalTime treats this unspecified-kind value as UTC, so adding
	/// RootData.instance.ServerTime seconds gives a local wall-clock time.
	/// </summary>
	private DateTime dTime = new DateTime (1970, 1, 1, 0, 0, 0, 0).ToLocalTime ();
	
	/// <summary>
	/// Ticket amount sent by the recharge button, edited in the text field beside it; starts at 1.
	/// </summary>
	private int requestTicketCount = 1;
	
	void Awake() {
		// Keeps this object when a new scene loads, so the overlay and its unlock state carry over
		// between scenes.
		DontDestroyOnLoad (this);
	}
	
	void Update() {
		if(GameDebug.CHEET_KEY) { 	
			if(Input.GetKeyDown(KeyCode.A)) {
				// Empty callback handed to the modal, so whatever the modal invokes does nothing
				// further here.
				Action callback1 = () => {
				};
				FrameModalLevelUp frame = RootData.instance.m_RootView.AttachFrame(FRAME_NAME.ModalLevelUp) as FrameModalLevelUp;
				frame.SetReward(20000);
				frame.SetCallback(callback1);						
			}
			
			if( Input.GetKeyDown(KeyCode.E) ) {			
				RootData.instance.m_RootView.ApplyExp(GameType.Derby, 1);
			}
			
			if( ( Input.GetKeyDown(KeyCode.KeypadDivide) || Input.GetKeyDown(KeyCode.Slash) ) ) {
				// While shown, a single press hides the overlay and clears the sequence.
				if(show) { 
					show = false;
					touchActiveCount = 0;
					lastTouchTime = 0f;
					
				} else {
					// Unlock trace: press 1 sets the count to 1; presses 2 to 5, each within 1 s
					// of the previous, raise it to 5 and set show. A gap of 1 s or more resets to
					// 0 without counting that press, so the next press starts over at 1.
					if(touchActiveCount == 0) {
						++touchActiveCount; 
						lastTouchTime = Time.time;
					} else {
						if(Time.time - lastTouchTime < 1f) {
							lastTouchTime = Time.time;
							if(++touchActiveCount >= 5) {
								show = true;
							}
						} else {
							show = false;
							touchActiveCount = 0;
							lastTouchTime = 0f;
						}
					}
				}
			}
		}
	}
	
	void OnGUI() {
		if(show) {
			onGUIServerTime();
			// Reset after drawing rather than before, because OnGUI can run more than once per
			// frame (layout and repaint events) and each later pass then starts at 0.
			posY = 0f;
			if(RootData.instance.m_AsyncOperation != null) {
				// Progress runs from 0 to 1, so 0.456 shows "45.6%"; the '#' format drops zero
				// digits, so a progress of 0 shows only "%".
				GUI.Label(new Rect(Screen.width - 30, Screen.height - 30, 30, 30), (RootData.instance.m_AsyncOperation.progress * 100f).ToString("##.##")+"%" );
			}
		}
	}
	
	void onGUIInfo() {
		string s = dTime.AddSeconds (RootData.instance.ServerTime).ToString ("yyyy-MM-dd HH:mm:ss");
		// Integer division happens before the float conversion: a 1000-pixel screen gives 33, not
		// 33.33.
		float unit = Screen.height / 30;
		GUI.BeginGroup(new Rect(0f, posY, Screen.width, unit*2));
		GUI.TextField(new Rect(0f, 0f, Screen.width/2, unit), "Guest[ "+UserData.instance.GuestId + " ], Facebook[ "+ UserData.instance.FacebookId +" ]");
		GUI.TextField(new Rect(Screen.width/2, 0f, Screen.width/2, unit), "현재시간: "+s+" / server time: "+RootData.instance.ServerTime.ToString("##"));
		GUI.TextField(new Rect(0f, unit, Screen.width/2, unit), "Key[ "+ UserData.instance.mUserKey +" ]");
		GUI.EndGroup();
		// Advances three rows although the group is two rows tall, leaving one empty row below it.
		posY += unit*3;
	}
	
	void onGUIServerTime() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 30;
		float unit2 = unit * 3;
		
		GUI.BeginGroup(new Rect(0f, posY, unitWidth*5, unit2));
		GUI.Label(new Rect(0f,0f, unitWidth, unit), "race time");
		if( GUI.Button(new Rect(0f, unit, unitWidth, unit), "-1hour") ) {
			// The argument's sign is opposite to the label: "-1hour" passes 3600 and "+1hour"
			// passes -3600.
			RootData.instance.SetCheetServerTime(60*60);
		}
		if( GUI.Button(new Rect(unitWidth, unit, unitWidth, unit), "-60sec") ) {
			RootData.instance.SetCheetServerTime(60);
		}
		if( GUI.Button(new Rect(unitWidth*2, unit, unitWidth, unit), "-10sec") ) {
			RootData.instance.SetCheetServerTime(10);
		}
		
		if( GUI.Button(new Rect(unitWidth*3, unit, unitWidth, unit), "+10sec") ) {
			RootData.instance.SetCheetServerTime(-10);
		}
		if( GUI.Button(new Rect(unitWidth*4, unit, unitWidth, unit), "+60sec") ) {
			RootData.instance.SetCheetServerTime(-60);
		}
		if( GUI.Button(new Rect(unitWidth*5, unit, unitWidth, unit), "+1hour") ) {
			RootData.instance.SetCheetServerTime(-60 * 60);
		}
		GUI.EndGroup();
		posY += unit2;
	}
	
	void onGUIDailyMission() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 15;
		GUI.BeginGroup(new Rect(0, 0f, unitWidth, unit*15 ));
		// One button per ENTER_VIEW_TYPE value from 0 through 14; each sends EnterView with that
		// value to the root view through SendMessage.
		for(int i=0; i<15; ++i) {
			ENTER_VIEW_TYPE enterViewType = (ENTER_VIEW_TYPE)i;
			if( GUI.Button(new Rect(0f, unit * i, unitWidth, unit), enterViewType.ToString() ) ) {
				RootData.instance.m_RootView.SendMessage("EnterView", enterViewType);
			}
		}
		GUI.EndGroup();
		
		
		List<DailyTableData> list = MgrTable.GetList<DailyTableData>();
		// Integer division again: 1080 pixels over 12 rows gives 90 per row, and an empty table
		// throws DivideByZeroException here.
		unit = Screen.height / list.Count;
		GUI.BeginGroup(new Rect(unitWidth, 0f, unitWidth, unit*list.Count));
		for(int i=0; i<list.Count; ++i) {
			DailyData data = UserData.instance.GetDailyData(list[i].uid);
			// Clicking a completed mission only refreshes the daily modal; clicking any other
			// mission adds one to its count, notifies the menu and then refreshes.
			if(data != null && data.completed) {
				if( GUI.Button(new Rect(0f, unit*i, unitWidth, unit), list[i].uid + " : COMPLETED") ) {
					// GameObject.Find matches the cloned instance by name and returns null when no
					// daily modal is in the scene.
					GameObject.Find("FrameModalDaily(Clone)").SendMessage("Refresh");
				}
			} else {
				// A mission with no data shows 0 as its count, for example "0/5" for a mission
				// that needs 5.
				if( GUI.Button(new Rect(0f, unit*i, unitWidth, unit), list[i].uid + " : " + (data != null ? data.count : 0)+"/"+list[i].count) ) {
					UserData.instance.AddDailyMissionCount(list[i].uid, 1);
					RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null, null);
					GameObject.Find("FrameModalDaily(Clone)").SendMessage("Refresh");
				}
			}
		}
		GUI.EndGroup();
	}
	
	void onGUITimeout() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 30;
		float unit2 = unit*3;
		
		GUI.BeginGroup( new Rect(0f, posY, unitWidth*2, unit2));
		GUI.Label(new Rect(0f,0f, unitWidth,unit), "test code");
		// Binds ServerProcess.instance.testCode directly, so the edited text is written back on
		// every GUI pass.
		ServerProcess.instance.testCode = GUI.TextField(new Rect(0f,unit, unitWidth,unit), ServerProcess.instance.testCode);
		GUI.EndGroup();
		posY += unit2;
	}
	
	void onGUIMoneySync() {
		float unitWidth = Screen.width / 5;
		float unit = Screen.height / 30;
		float unit2 = unit * 9;
		GUI.BeginGroup( new Rect(0f, posY, Screen.width, unit2));
		GUI.Label(new Rect(0f, 0f, unitWidth/2, unit), "classIndex");
		// The button label shows the current isChangedClass value, and each click flips it.
		if(GUI.Button(new Rect(unitWidth/2f, 0f, unitWidth/2, unit), UserData.instance.isChangedClass.ToString())) {
			UserData.instance.isChangedClass = ! UserData.instance.isChangedClass;
		}
		// int.Parse throws FormatException on text that isn't an integer, including an emptied
		// field.
		UserData.instance.classIndex = int.Parse(GUI.TextField(new Rect(0f,unit, unitWidth,unit), UserData.instance.classIndex.ToString()));
		
		
		GUI.Label(new Rect(0f, unit*3, unitWidth,unit), "sync money");
		GUI.TextField(new Rect(0f,unit*4, unitWidth,unit), "sync money: " + UserData.instance.SyncMoney);
		GUI.TextField(new Rect(0f,unit*5, unitWidth,unit), "addd money: " + UserData.instance.SyncAddMoney);
		GUI.TextField(new Rect(0f,unit*6, unitWidth,unit), "sync exp: " + UserData.instance.mExp);
		GUI.TextField(new Rect(0f,unit*7, unitWidth,unit), "addd exp: " + UserData.instance.SyncAddExp);
		GUI.EndGroup();
		posY += unit2;
	}
	
	void onGUIRaceReward() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 30;
		float unit2 = unit*3;
		GUI.BeginGroup( new Rect(0f, posY, Screen.width, unit2));
		GUI.Label(new Rect(0f,0f,unitWidth, unit), "race reward");
		string rewardTemp = string.Empty;
		foreach(var reward in UserData.instance.m_raceRewardMoney) {
			// Reward keys are strings holding race ids; double.Parse turns each one into the id
			// that GetRaceData looks up, and races it can't find are skipped.
			RaceData raceData = RootData.instance.GetRaceData(double.Parse(reward.Key));
			if(raceData == null) {
				continue;
			}
			// Builds text such as "[3:500], [7:1200], ", with a trailing separator.
			rewardTemp += "["+raceData.idx +":"+ reward.Value+"], ";
		}
		
		GUI.TextField(new Rect(0f,unit, unitWidth*2,unit), rewardTemp);
		GUI.EndGroup();
		posY += unit2;
	}
	
	void onGUIRechargeTicket() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 30;
		float unit2 = unit*4;
		GUI.BeginGroup( new Rect(0f, posY, Screen.width*2, unit2));
		GUI.Label(new Rect(0f,0f,unitWidth, unit), "recharge ticket");
		GUI.TextField(new Rect(0f,unit, unitWidth*2,unit), "현재 티켓 수 : " + UserData.instance.m_ticket );
		if( GUI.Button(new Rect(0f, unit * 2, unitWidth, unit), "recharge") ) {
			// Hides the loading overlay once the ticket request finishes.
			Action endCallback = () => {
				RootData.instance.m_RootView.ShowLoading(false, false);
			};
			// Loading is shown before the request and hidden only by endCallback.
			RootData.instance.m_RootView.ShowLoading(true, false);
			UserData.instance.GetRewardTicket(endCallback, requestTicketCount);
		}
		// Read after the button, so a click sends the value entered on an earlier pass; int.Parse
		// throws on non-integer text.
		requestTicketCount = int.Parse( GUI.TextField(new Rect(unitWidth, unit * 2, unitWidth, unit), requestTicketCount.ToString())  );
		GUI.EndGroup();
	}
	
	void OnGUIPlayerLog() {
		float unitWidth = Screen.width / 10;
		float unit = Screen.height / 10;
		// Drawn at the screen's top-left with rows a tenth of the screen height, independent of
		// posY.
		GUI.BeginGroup( new Rect(0f, 0f, unitWidth*2, unit*10));
		GUI.Label(new Rect(0f, unit * 0f, unitWidth, unit), "horse_win");
		// Each row shows a play-log counter and writes the parsed text back; long.Parse throws on
		// non-numeric text.
		PlayLogManager.instance.data.horse_win = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 0f, unitWidth, unit), PlayLogManager.instance.data.horse_win.ToString()));
	
		GUI.Label(new Rect(0f, unit * 1f, unitWidth, unit), "horse_Fail");
		PlayLogManager.instance.data.horse_fail = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 1f, unitWidth, unit), PlayLogManager.instance.data.horse_fail.ToString()));

		GUI.Label(new Rect(0f, unit * 2f, unitWidth, unit), "horse_single");
		PlayLogManager.instance.data.horse_single = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 2f, unitWidth, unit), PlayLogManager.instance.data.horse_single.ToString()));

		GUI.Label(new Rect(0f, unit * 3f, unitWidth, unit), "horse_single_win");
		PlayLogManager.instance.data.horse_single_win = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 3f, unitWidth, unit), PlayLogManager.instance.data.horse_single_win.ToString()));

		GUI.Label(new Rect(0f, unit * 4f, unitWidth, unit), "horse_double");
		PlayLogManager.instance.data.horse_double = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 4f, unitWidth, unit), PlayLogManager.instance.data.horse_double.ToString()));

		GUI.Label(new Rect(0f, unit * 5f, unitWidth, unit), "horse_doble_win");
		PlayLogManager.instance.data.horse_single_win = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 5f, unitWidth, unit), PlayLogManager.instance.data.horse_single_win.ToString()));

		GUI.Label(new Rect(0f, unit * 6f, unitWidth, unit), "horse_trio");
		PlayLogManager.instance.data.horse_trio = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 6f, unitWidth, unit), PlayLogManager.instance.data.horse_trio.ToString()));

		GUI.Label(new Rect(0f, unit * 7f, unitWidth, unit), "horse_trio_win");
		PlayLogManager.instance.data.horse_single_win = long.Parse(GUI.TextField(new Rect(unitWidth, unit * 7f, unitWidth, unit), PlayLogManager.instance.data.horse_single_win.ToString()));

		GUI.EndGroup();
	}
}
