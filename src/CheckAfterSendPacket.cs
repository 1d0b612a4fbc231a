/*
 * Holds one outgoing packet's bytes, length and protocol number.
 */
using UnityEngine;
using System.Net.Sockets;

internal class CheckAfterSendPacket
{
	public byte[] m_SendPacketBuffer;
	public int m_iSize;
	public ushort m_usProtocol = 0xffff;
}
