/*
 * Keeps fixed packet settings and message ids as compile-time constants. PacketDefine holds sizes,
 * field lengths and invalid markers, and EN_PROTOCOL holds the ids. Each login request ends in 0,
 * and its replies take the next one or two ids; for example, 0x6550 is answered by 0x6551 or
 * 0x6552. The two test ids share one value.
 */
using UnityEngine;

static internal class PacketDefine
{
    public const uint PACKET_VERSION = 1403240;
    public const ushort PACKET_HEADER_LEN = 4;
    public const ushort MAX_PACKET_SIZE = 1024;
    
    public const int LEN_USER_ID = 12;
    public const int LEN_USER_PW = 10;
    public const int LEN_USER_NICK = 20;

	public const float	WAITACKTIME = 10.0f;

	/// <summary>
	/// Each INVALID_ constant is its type's maximum value, so no smaller real value can equal it.
	/// </summary>
	public const int INVALID_INT = int.MaxValue;
    public const uint INVALID_UINT = uint.MaxValue;
    public const short INVALID_SINT = short.MaxValue;
    public const ushort INVALID_USINT = ushort.MaxValue;
}

static internal class EN_PROTOCOL
{
	public const ushort C2S_TEST				= 0x5001;
	public const ushort S2C_TEST				= 0x5001;

	public const ushort S2C_SESSION_READY		= 0x6001;

	public const ushort C2S_LOGIN_USER_INFO		= 0x6550;
	public const ushort S2C_LOGIN_USER_INFO_OK	= 0x6551;
	public const ushort S2C_LOGIN_USER_INFO_FAIL	= 0x6552;

	public const ushort C2S_LOGIN_CREATE		= 0x6560;
	public const ushort S2C_LOGIN_CREATE_RESULT	= 0x6561;

	public const ushort C2S_LOGIN_GAME			= 0x6570;
	public const ushort S2C_LOGIN_GAME			= 0x6571;

	public const ushort C2S_UPDATE_USER_INFO	= 0x6580;
	public const ushort S2C_UPDATE_USER_INFO	= 0x6581;

    public const ushort C2S_LOGIN_GUEST_CREATE     = 0x6590;
    public const ushort S2C_LOGIN_GUEST_CREATE     = 0x6591;
}
