/// <summary>
/// None is -1, so default(NOTIFICATION_TYPE) is UpdateUserInfo (0); assign None explicitly.
/// </summary>
public enum NOTIFICATION_TYPE
{
	None = -1,

    UpdateUserInfo,
	RaceDataUpdate,
	RacingStateUpdate,
	BettingStateUpdate,
	BettingComplete,
	UpdateMenuInfo,
	RankUpdate,
	RankMe,
	RankDetail,
	AcceptMail,
	EnterGameRoom,
	EnterLobbyRoom,
	ChangeCurrentClassView,
	SetLobbyClassView,
	EffectReward,
	ShowMenu,
	BettingUpdate,
	PlayDerbyRewardAnimation,
	FrameSubShowActive,
	BgmPlaySetting,
    ADUIState,					// Side UI State
    RoulletMenuAni,				// 룰렛 권수 갱신시 메뉴 애니메이션
	EffectCouponReward,			// 출석 보상에서 보상 쿠폰 사용

	/// <summary>
	/// The blank line does not restart numbering: EffectClassUp continues at 23, and inserting
	/// above shifts all later values.
	/// </summary>
	EffectClassUp,				// Lobby Class UI 애니메이션
	ShowIAMPopup,				// 인앱결재 팝업 다이얼로그 보이기
	NeedMoney,					// 소지금액 체크 
	NeedMoneyDerby,				// 더비 지불 금액 보낸 후 
	NeedMoneyClassEnter,		// 이동 하려는 클래스 내 보유 금액 체크
	UpdateRaceHint,				// 더비 베팅 경주 힌트 갱신
	InAppPurchaseSuccess,		// 인앱결재 성공
	ShowProductPackagePopup,	// 제품 패키지 화면을 보여준다.
}
