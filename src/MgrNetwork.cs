/*
 * Keeps one persistent TCP client, sends serialized packets and handles received packets once per
 * frame. Update drains the byte arrays waiting in m_PacketBuffer and passes each one to
 * ProcessCommands. ProcessCommands first settles any pending acknowledgement and then decodes the
 * message by its protocol number. SendData serializes a packet into a shared buffer, writes it to
 * the socket and records whether that request expects a reply. If that reply does not arrive
 * within ten seconds, Update flags the socket and closes it on the following frame, and
 * CloseSocket resets all this shared state together.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

public class MgrNetwork : MonoBehaviour
{
    private static MgrNetwork s_Instance  = null;
    /// <summary>
    /// Lazy accessor: it reuses a MgrNetwork already in the scene, otherwise it creates a
    /// GameObject named MgrNetwork with the component, so callers never get null.
    /// </summary>
    public  static MgrNetwork instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(MgrNetwork)) as MgrNetwork;
            }

            if (s_Instance == null)
            {
                GameObject gameObject    = new GameObject("MgrNetwork");
                s_Instance = gameObject.AddComponent(typeof(MgrNetwork)) as MgrNetwork;
            }
           
            return s_Instance;
        }
    }

    /// <summary>
    /// Server address; it is null until Init sets the loopback address. The port keeps 57021 unless
    /// it is changed on the component.
    /// </summary>
    public string m_strIP = null;
    public int m_iPort = 57021;
    private TcpClient m_Client = null;
    private byte[] readBuffer = new byte[1024];
    private byte[] sendBuffer = new byte[1024];

    public string res = "";
    /// <summary>
    /// CloseSocket sets this to 0xffffffff.
    /// </summary>
    public uint m_uiNetID;
    // Queue that will store the packets
    private Queue<byte[]> m_PacketBuffer = new Queue<byte[]>();
    /// <summary>
    /// Protocol of the last request still awaiting its reply; 0xffff means nothing is awaited.
    /// </summary>
    private ushort m_usSendProtocolForAck = 0xffff;
    private CheckAfterSendPacket m_CheckAfterSendPacketBuffer;
    /// <summary>
    /// Time.time deadline for that reply, or 0 when nothing is awaited.
    /// </summary>
    public float m_fAckWaitTime;
    private bool m_WaitMark;
    /// <summary>
    /// Setting this true asks the next Update to close the socket; the ACK timeout uses the same
    /// flag.
    /// </summary>
    public bool m_bSetCloseSocket = false;

    // Use this for initialization
    public void Init()
    {
        m_strIP        = "127.0.0.1";
    }

    void Start()
    {
        // Keeps this object alive across scene loads, so the connection and its state persist.
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Close requests are handled before the queue is drained, so packets queued before closing
        // are discarded by CloseSocket rather than processed.
        if (m_bSetCloseSocket)
        {
            m_bSetCloseSocket = false;
            CloseSocket();
        }

        // process all in the buffer
        while (m_PacketBuffer.Count > 0)
        {
            // Take it out of the queue
            byte[] data = m_PacketBuffer.Dequeue();

            // process it
            ProcessCommands(data);
        }


        // Check ACK Message
        if (m_usSendProtocolForAck != 0xffff)
        {
            // A pending protocol normally comes with a deadline from SaveSendProtocolForAck; a
            // zero deadline is only logged, and the timeout check below still runs.
            if (m_fAckWaitTime == 0f)
            {
                Debug.Log("***************Error******************* NetConnector::Update / m_fAckWaitTime == 0.0f");
            }

            // Example: a login request sent at Time.time 50 gets deadline 60. The first Update
            // after 60 with no matching reply sets the flag, and the following Update closes the
            // socket.
            if (m_fAckWaitTime < Time.time)
            {
                m_bSetCloseSocket = true;
            }
        }
    }

    void CloseSocket()
    {
        Debug.Log("CloseSocket!!!!");
        // Resets ACK tracking, the net ID, the queued packets and the post-send check before
        // dropping the client, so IsWaitingAck returns false and no stale packet is processed
        // afterward.
        m_usSendProtocolForAck = 0xffff;
        m_fAckWaitTime = 0;
        m_uiNetID = 0xffffffff;
        m_PacketBuffer.Clear();
        m_CheckAfterSendPacketBuffer = null;

        // The client is closed only while Connected, but the reference is cleared in every case,
        // so IsConnected reports false afterward.
        if (m_Client != null)
        {
            if (m_Client.Connected)
            {
                m_Client.Close();
            }
        }
        
        m_Client = null;
    }

    //====================================================================================
    //
    //      공개된 멤버
    //
    //====================================================================================
    public bool IsConnected()
    {
        // Connected reflects the last socket operation, not a live check of the link.
        if ((m_Client != null) && (m_Client.Connected == true))
        {
            return true;
        }

        return false;
    }

    //====================================================================================
    //
    //      패킷 전송
    //
    //====================================================================================
    public void SendData(CPacketHeader packetHeader)
    {
        // The shared 1024-byte send buffer is zeroed before each packet. ConvertToByte fills it
        // from index 0, and iIndex is then used as the byte count, so only that many bytes reach
        // the stream.
        Array.Clear(sendBuffer, 0, 1024);

        int     iIndex = 0;
        packetHeader.ConvertToByte(ref sendBuffer, ref iIndex);
        m_Client.GetStream().Write(sendBuffer, 0, iIndex);
        m_Client.GetStream().Flush();

        // Recorded after the write, so every send replaces the pending ACK state, and a protocol
        // that is not tracked clears it.
        SaveSendProtocolForAck(packetHeader.GetProtocol());
    }



    //====================================================================================
    //
    //      ACK 메시지
    //
    //====================================================================================
    private void SaveSendProtocolForAck(ushort usC2SProtocol)
    {
        // Sending while a reply is still awaited is only logged; the new protocol then overwrites
        // the old one, so the earlier request is no longer tracked.
        if (m_usSendProtocolForAck != 0xffff)
        {
            Debug.Log("************Error*************** m_usSendProtocolForAck :  " + m_usSendProtocolForAck);
        }

        // Only these five requests expect a reply, each with a ten-second deadline. Any other
        // protocol clears tracking, so sending one during a login cancels that login's timeout.
        switch(usC2SProtocol)
        {
            case (ushort)EN_PROTOCOL.C2S_LOGIN_USER_INFO:
            case (ushort)EN_PROTOCOL.C2S_LOGIN_CREATE:
            case (ushort)EN_PROTOCOL.C2S_LOGIN_GAME:
            case (ushort)EN_PROTOCOL.C2S_LOGIN_GUEST_CREATE:
            case (ushort)EN_PROTOCOL.C2S_UPDATE_USER_INFO:
            {
                m_usSendProtocolForAck  = usC2SProtocol;
                m_fAckWaitTime          = Time.time + 10.0f;
                break;
            }
            default:
            {
                m_usSendProtocolForAck  = 0xffff;
                m_fAckWaitTime          = 0f;
                break;
            }
        }
    }

    private void CheckForAck(ushort usS2CProtocol)
    {
        if (m_usSendProtocolForAck == 0xffff)
        {
            return;
        }
        
        bool bIsAck  = false;
        
        // Each tracked request accepts specific replies: the user-info login accepts either OK or
        // FAIL, and the others accept their one matching S2C protocol. Any other incoming protocol
        // leaves the wait in place.
        switch(m_usSendProtocolForAck)
        {
            case (ushort)EN_PROTOCOL.C2S_LOGIN_USER_INFO:
            {
                if (usS2CProtocol == (ushort)EN_PROTOCOL.S2C_LOGIN_USER_INFO_OK
                    || usS2CProtocol == (ushort)EN_PROTOCOL.S2C_LOGIN_USER_INFO_FAIL)
                {
                    bIsAck  = true;
                }
                break;
            }
            case (ushort)EN_PROTOCOL.C2S_LOGIN_CREATE:
            {
                if (usS2CProtocol == (ushort)EN_PROTOCOL.S2C_LOGIN_CREATE_RESULT)
                {
                    bIsAck  = true;
                }
                break;
            }
            case (ushort)EN_PROTOCOL.C2S_LOGIN_GUEST_CREATE:
            {
                if (usS2CProtocol == (ushort)EN_PROTOCOL.S2C_LOGIN_GUEST_CREATE)
                {
                    bIsAck  = true;
                }


                break;
            }
            case (ushort)EN_PROTOCOL.C2S_LOGIN_GAME:
            {
                if (usS2CProtocol == (ushort)EN_PROTOCOL.S2C_LOGIN_GAME)
                {
                    bIsAck  = true;
                }

                break;
            }
            case (ushort)EN_PROTOCOL.C2S_UPDATE_USER_INFO:
            {
                if (usS2CProtocol == (ushort)EN_PROTOCOL.S2C_UPDATE_USER_INFO)                
                {
                    bIsAck  = true;
                }

                break;
            }
        }
        

        if (bIsAck == true)
        {
            m_usSendProtocolForAck  = 0xffff;
            m_fAckWaitTime          = 0f;
        }
    }



    /// <summary>
    /// True while a tracked reply is outstanding. Either field being set counts, and every path
    /// that clears one also clears the other.
    /// </summary>
    public bool IsWaitingAck()
    {
        if ((m_usSendProtocolForAck != 0xffff) 
            || (m_fAckWaitTime != 0f))
        {
            return true;
        }

        return false;
    }



    //====================================================================================
    //
    //      패킷 처리
    //
    //====================================================================================
    private void ProcessCommands(byte[] data)
    {
        // Get the header number
        ushort usProtocol   = CPacketHeader.GetProtocolFromByte(data);

        // The ACK check runs before decoding, so a matching reply clears the wait even though the
        // cases below only deserialize and log it. Protocol numbers without a case are ignored
        // after this check.
        CheckForAck(usProtocol);


        switch (usProtocol)
        {
            case (ushort)EN_PROTOCOL.S2C_TEST:
            {
                // Each case builds the message class for its protocol and lets ConvertToClass fill
                // it from the raw bytes.
                MSG_S2C_TEST psPacket = new MSG_S2C_TEST();
                psPacket.ConvertToClass(ref data);
                UnityEngine.Debug.Log("S2C_TEST" +psPacket.ss);                
                break;
            }
           
            #region 접속 응답
            case (ushort)EN_PROTOCOL.S2C_SESSION_READY:
            {
                MSG_S2C_SESSION_READY pPacket = new MSG_S2C_SESSION_READY();
                pPacket.ConvertToClass(ref data);
                UnityEngine.Debug.Log("Receive  S2C_SESSION_READY : "  + pPacket.m_uiNetID);
                break;
            }
            #endregion
            #region 로그인 응답
            case (ushort)EN_PROTOCOL.S2C_LOGIN_USER_INFO_OK:
            {
                MSG_S2C_LOGIN_USER_INFO_OK pPacket = new MSG_S2C_LOGIN_USER_INFO_OK();
                pPacket.ConvertToClass(ref data);
                UnityEngine.Debug.Log("Receive S2C_LOGIN_USER_INFO_OK");
                break;
            }
            case (ushort)EN_PROTOCOL.S2C_LOGIN_USER_INFO_FAIL:
            {
                MSG_S2C_LOGIN_USER_INFO_FAIL pPacket = new MSG_S2C_LOGIN_USER_INFO_FAIL();
                pPacket.ConvertToClass(ref data);
                UnityEngine.Debug.Log("Receive S2C_LOGIN_USER_INFO_FAIL");

                break;
            }
            case (ushort)EN_PROTOCOL.S2C_LOGIN_CREATE_RESULT:
                {
                    MSG_S2C_LOGIN_CREATE_RESULT pPacket = new MSG_S2C_LOGIN_CREATE_RESULT();
                    pPacket.ConvertToClass(ref data);
                    UnityEngine.Debug.Log("Receive S2C_LOGIN_CREATE_RESULT");

                    break;
                }
            case (ushort)EN_PROTOCOL.S2C_LOGIN_GUEST_CREATE:
                {
                    MSG_S2C_LOGIN_GUEST_CREATE pPacket = new MSG_S2C_LOGIN_GUEST_CREATE();
                    pPacket.ConvertToClass(ref data);
                    UnityEngine.Debug.Log("Receive S2C_LOGIN_GUEST_CREATE");

                    break;
                }
            case (ushort)EN_PROTOCOL.S2C_LOGIN_GAME:
                {
                    MSG_S2C_LOGIN_GAME pPacket = new MSG_S2C_LOGIN_GAME();
                    pPacket.ConvertToClass(ref data);
                    UnityEngine.Debug.Log("Receive S2C_LOGIN_GAME");

                    break;
                }
            case (ushort)EN_PROTOCOL.S2C_UPDATE_USER_INFO:
                {
                    MSG_S2C_UPDATE_USER_INFO pPacket    = new MSG_S2C_UPDATE_USER_INFO();
                    pPacket.ConvertToClass(ref data);

                    UnityEngine.Debug.Log("Receive S2C_UPDATE_USER_INFO" + pPacket.m_nRetCode);
            
                    break;
                }
                #endregion
            

        }
    }
}
