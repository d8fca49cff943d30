using System;

using ZENSATIA.Common;
using ZENSATIA.Ubiquity.Network;

using LocalizationResources;

namespace Runtime
{
#pragma warning disable 0219

	//
	// RemoteDesktopIPCMessageHandler
	//
	internal class RemoteDesktopIPCMessageHandler: IDisposable
	{
		private RemoteDesktopBase	remoteDesktop = null;
		/// <summary>
		/// Static, so every instance shares one pipe; creating a second handler replaces the peer
		/// the first one disposes.
		/// </summary>
		private static IPCPeerBase	pipeClient = null;

		/// <summary>
		/// Handlers are attached before Connect so the OnConnect that sends RuntimeHelperStarted
		/// cannot be missed.
		/// </summary>
		public RemoteDesktopIPCMessageHandler (RemoteDesktopBase remoteDesktop_)
		{
			remoteDesktop = remoteDesktop_;

			Logger.Info ("Initializing client pipe");
			pipeClient = IPCPeerFactory.Instance.CreateIPCPeer ();
			pipeClient.MessageReceived += PipeClient_MessageReceived;
			pipeClient.OnDisconnect += PipeClient_OnDisconnect;
			pipeClient.OnConnect += PipeClient_OnConnect;
			// The pipe name is the runtime app name under the pipe namespace; the service must
			// listen on the same name.
			pipeClient.PipeName = @"\\.\pipe\" + AppResources.RuntimeAppName;
			pipeClient.Connect ();
		}

		/// <summary>
		/// Handlers are detached before disposing the peer so no message or disconnect event
		/// reaches a half torn-down object.
		/// </summary>
		public void Dispose()
		{
			Logger.Info ("Finalize client pipe");
			pipeClient.MessageReceived -= PipeClient_MessageReceived;
			pipeClient.OnDisconnect -= PipeClient_OnDisconnect;
			pipeClient.OnConnect -= PipeClient_OnConnect;
			pipeClient.Dispose ();
		}

		public void SendMessage(IPCMessageType msgCode, Object payload)
		{
			pipeClient.SendMessage (msgCode, payload);
		}

		public void SendMessage(IPCMessage message)
		{
			pipeClient.SendMessage (message);
		}

		/// <summary>
		/// The sequence number travels in the header Extra field as well as inside the payload, so
		/// the receiver can read it without decoding the payload.
		/// </summary>
		public void SendScreenMessage(ECScreenBulkRefresh msg)
		{
			IPCMessage pmsg = new IPCMessage();
			pmsg.header.messageCode		= IPCMessageType.ScreenBulkRefresh;
			pmsg.header.Extra			= msg.SequenceNumber;
			pmsg.payload				= Payload2.Write(msg, false);
			// The payload size must match the written bytes, so it is set after serialisation.
			pmsg.header.payloadSize		= pmsg.payload.Length;

			SendMsg< IPCMessageType, IPCMessage >( IPCMessageType.ScreenBulkRefresh, pmsg );
		}

		/// <summary>
		/// Copies the protocol message into the IPC form; the message code is sent as a plain int.
		/// </summary>
		public void SendMouseInputSyncMessage(ECMouseSync msg)
		{
			IPCMouseSync mouseSyncMessage	= new IPCMouseSync();
			mouseSyncMessage.MsgCode	= (int)msg.MsgCode;
			mouseSyncMessage.X			= msg.X;
			mouseSyncMessage.Y			= msg.Y;
			mouseSyncMessage.Cursor		= msg.Cursor;

			IPCMessage pmsg = new IPCMessage();
			pmsg.header.messageCode		= IPCMessageType.MouseInputSync;
			pmsg.payload				= IPCProtocol.WritePayload(mouseSyncMessage);
			pmsg.header.payloadSize		= pmsg.payload.Length;

			SendMsg< IPCMessageType, IPCMessage >( IPCMessageType.MouseInputSync, pmsg );
		}

		/// <summary>
		/// The type arguments are not used; msg is cast to IPCMessage and a non-IPCMessage argument
		/// would send null.
		/// </summary>
		private void SendMsg<MT, MSG>(MT messageType, MSG msg)
		{
			IPCMessage message = msg as IPCMessage;
			SendMessage (message);
		}

		//
		// PipeClient_MessageReceived
		//
		private void PipeClient_MessageReceived (IPCMessage message)
		{
			// Message codes not listed here are ignored without logging.
			switch (message.header.messageCode)
			{
			case IPCMessageType.RuntimeHelperStartedReply:
				{
					IPCMessageInt msg = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
				}
				break;
			case IPCMessageType.QuitRuntimeHelper:
				{
					Logger.Info ("Received QuitRuntimeHelper message");
					remoteDesktop.StopLoop ();
				}
				break;
			case IPCMessageType.MouseMessage:
				{
					// Input is dropped until screen refresh is running, so the view offset and
					// screen geometry are valid.
					if (remoteDesktop.IsScreenRefreshInited ()) 
					{
						IPCMouseInput msg = IPCProtocol.ReadPayload<IPCMouseInput>( message.payload );
						int XOffset = 0, YOffset = 0;
						// Incoming coordinates are relative to the viewed display; the offset
						// turns them into desktop coordinates.
						remoteDesktop.GetCurrentViewOffset(out XOffset, out YOffset);						
						// Code 1 is a move; every other code is passed through with primary
						// display size.
						if (msg.MsgCode == (int)MouseMessageCode.Move)
						{
						   RemoteDesktopBase.UpdateMousePosition( msg.X + XOffset, msg.Y + YOffset);

                            int VirtualScreenX = 0, VirtualScreenY = 0, VirtualScreenWidth = 0, VirtualScreenHeight = 0;
                            remoteDesktop.GetVirtualScreenCoordinates(out VirtualScreenX, out VirtualScreenY, out VirtualScreenWidth, out VirtualScreenHeight);
                            
                           // Moves are sent relative to the virtual screen origin. For example,
                           // offset 1920, virtual X 0 and message X 100 give 2020.
                           var msg_x = msg.X + XOffset - VirtualScreenX;
                           var msg_y = msg.Y + YOffset - VirtualScreenY;
                           
                           RemoteDesktopBase.SendMouseInput(msg.MsgCode, msg_x, VirtualScreenWidth, msg_y, VirtualScreenHeight); 
						}
						else 
						{
							int PrimaryScreenWidth = 0, PrimaryScreenHeight = 0;
							remoteDesktop.GetPrimaryDisplaySize(out PrimaryScreenWidth, out PrimaryScreenHeight);
							RemoteDesktopBase.SendMouseInput( msg.MsgCode, msg.X + XOffset, PrimaryScreenWidth, msg.Y + YOffset, PrimaryScreenHeight);
						}
					}
				}
				break;
			case IPCMessageType.SendCAD:
				{
					RemoteDesktopBase.Cad ();
				}
				break;
			case IPCMessageType.KeyMessage:
				{
					if (remoteDesktop.IsScreenRefreshInited ())
					{
						IPCKeyInput msg = IPCProtocol.ReadPayload<IPCKeyInput>( message.payload );
						// Only the low byte of the key code is sent, so codes above 255 wrap.
						RemoteDesktopBase.SendKeyInput(((byte)msg.KeyCode), msg.IsDown ? 1 : 0, 0);
					}
				}
				break;
			case IPCMessageType.StartScreenRefreshRequest:
				{
					IPCScreenRefreshControl msg = IPCProtocol.ReadPayload<IPCScreenRefreshControl>( message.payload );
					StartScreenRefreshRequest(msg);
				}
				break;
			case IPCMessageType.FilterInputRequest:
				{
					IPCMessageInt msg = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
					// Any positive parameter enables filtering; zero or negative disables it.
					RemoteDesktopBase.SetInputFilter(msg.param > 0);
				}
				break;
			case IPCMessageType.SelectDisplay:
				{
					IPCSelectDisplay msg = IPCProtocol.ReadPayload<IPCSelectDisplay> (message.payload);
					// -1 selects the extended view across all displays; other values are a monitor
					// index.
					if (msg.SelectedDisplay == -1)					
						Logger.Info("Switching to extended view");					
					else
						Logger.Info(String.Format("Switching to monitor {0}", msg.SelectedDisplay));
					
					remoteDesktop.SetSelectedDisplay(msg.SelectedDisplay);
				}
				break;
			}
		}

		private void StartScreenRefreshRequest( IPCScreenRefreshControl msg)
		{
			remoteDesktop.ScreenRefreshControl(msg.Command, msg.SentSeq, msg.PreferredEncoding, msg.SupervisorID, msg.FullRefresh);
		}
		
		private void PipeClient_OnConnect ()
		{
			Logger.Info ("Established connection to Runtime service");
			pipeClient.SendMessage (IPCMessageType.RuntimeHelperStarted, null);
		}

		private void PipeClient_OnDisconnect ()
		{
			Logger.Info ("Disconnected from Runtime service");
			// Losing the service ends the helper loop, the same as an explicit quit.
			remoteDesktop.StopLoop ();
		}
	}

}
