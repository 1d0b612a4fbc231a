/// <summary>
/// Return codes with every value written out: n_OK is 0, n_Fail is 1, and the rest run from 2 to 25
/// with no gaps or repeats, grouped by account, channel and room, and receive states.
/// </summary>
public enum NRetCode
{
	n_OK	=	0 ,
	n_Fail	=	1 ,
 
	n_UnknowError		=	2 ,
	n_DBError			=	3 ,
	n_IncorrectVersion	=	4 ,
	n_InvalidID			=	5 ,
	n_InvalidPW			=	6 ,
	n_InvalidSN			=	7,

	n_IDDuplicate		=  8 ,
	n_LoginBlocked		=  9 ,
	n_Register			=  10 ,
	n_AlreaderExist			=	11,

	n_StrEmpty				= 12,

	// channel
	n_NoDefaultChannel		= 13,

	n_RoomPointerNull		= 14,
	n_NoMoreRoom			= 15,
	n_NoWaitRoom			= 16,
	n_RoomClosed			= 17, 
	n_RoomFull				= 18, 
	n_RoomPlay				= 19, 	 
	n_RoomLock				= 20,
	n_StartNotAllReady		= 21,

	n_NotRecvSessionIn	= 22,
	n_NotRecvPlay		= 23,
	n_NotRecvResume		= 24,

	n_LOGIN_CHANGE_FLAG	= 25,
}
