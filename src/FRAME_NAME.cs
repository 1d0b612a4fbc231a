using System.Security.AccessControl;

/// <summary>
/// None is -1, so MainIntro is 0; values are positional, so inserting a frame shifts every later
/// member.
/// </summary>
public enum FRAME_NAME
{
	None = -1,
	
	// Main frame
	MainIntro,			// 인트로 씬
	MainGameRoom,			// 게임룸 씬
	MainLobbyRoom,			// 로비 씬
	
	// Modal frame
	ModalAlert,			// 확인	
	ModalBetting,			// 배팅
	ModalOption,			// 설정
	ModalShop,			// 상점
	ModalNotice,			// 공지
	ModalClassUp,			// 클래스 UP
	ModalLevelUp,			// 레벨 UP
	ModalTimeReward,		// 접속보상
	ModalEvaluate,			// 평점
	ModalRefill,			// 리필
	ModalAttendMonth,		// 월간출석
	ModalAttendWeek,		// 주간출석
	ModalHelp,			// 도움말
	ModalPIG,			// 저금통
	ModalMail,			// 우편물
	ModalInvite,			// 초대장
	ModalGotcha,			// 가챠
	ModalDaily,			// 매일보상
    ModalRoullet,           // 룰렛
	ModalVip,			// vip
	ModalVipLevelUp,		// vip 레벨업
	ModalRaceDetail,		// 경주 정보
	ModalIAMAlarm,			// 인앱결재 진행 중 다이얼로그
	ModalIAMPopup,			// 인앱결재 상품 팝업 다이얼로그
	ModalIAMProduct,		// 인앱결재 상품
	ModalProductPackage,	// 제품 패키지 정보
	ModalRank,				// 순위 리스트
	ModalPlayerInfo,        // 플레이어 정보
	
	// Sub frame
	SubGame3D,			// 3D 게임룸 Viewer
	SubRacing,			// 레이싱 그래픽
	SubShow,			// 전광판
	SubDerby,			// 더비
	SubRank,			// 랭킹
	SubSlot,			// 슬롯
	SubBaccarat,		// 바카라
	SubBingo,			// 빙고
    SubVideopoker		// 비디오포커
}

/// <summary>
/// Order is Main, Sub, Modal, unlike FRAME_NAME's Main, Modal, Sub grouping.
/// </summary>
public enum FRAME_TYPE
{
	None = -1,

	Main,			// MainFrame
	Sub,			// SubFrame
	Modal,			// ModalFrame
}
