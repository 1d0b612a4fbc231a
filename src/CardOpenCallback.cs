/// <summary>
/// 카드 오픈 완료 콜백
/// </summary>
public delegate void CardOpenCallback();
