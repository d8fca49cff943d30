using System;
using System.Collections.Generic;
using ZENSATIA.Ubiquity.Network;

namespace Runtime
{

    // Internal helper process request to open a device request assistance session.
    [ProtocolStruct]
    internal struct IPCOpenDeviceRequestAssistanceRequest
    {
        /// <summary>
        /// Field indices fix the wire order, so renumbering or reusing an index breaks the other
        /// process.
        /// </summary>
        [StructField(0)] public String RequestName;
        [StructField(1)] public String RequestContactInfo;
        [StructField(2)] public String RequestDescription;
    }

    // A server announces new screen parameter to helper (screen resolution or encoding changed).
    [ProtocolStruct]
    internal struct IPCReplyScreenRefresh
    {
        /// <summary>
        /// Identifies which supervisor the new screen parameters apply to.
        /// </summary>
        [StructField(0)] public Byte[] SupervisorID;
        [StructField(1)] public Boolean Result;
        [StructField(2)] public Int32 ScreenWidth;
        [StructField(3)] public Int32 ScreenHeight;
        /// <summary>
        /// Depth is counted in bytes per pixel, not bits.
        /// </summary>
        [StructField(4)] public Int32 ScreenDepthBytes;
        /// <summary>
        /// Encoding settled for this supervisor, which may differ from the PreferredEncoding it
        /// asked for.
        /// </summary>
        [StructField(5)] public UInt32 AgreedEncoding;
        [StructField(6)] public Int32 SelectedDisplay;
        [StructField(7)] public Int32 DisplayCount;
        [StructField(8)] public Int32 PrimaryDisplay;
    }

    // A server asks helper to enable/disable assistance request
    [ProtocolStruct]
    internal struct IPCRequestAssistanceNotify
    {
        [StructField(0)] public Boolean Enabled;
    }

    // ServerAccess sends helper result of IPCServerRuntimeAccessAuthorizationRequest
    [ProtocolStruct]
    internal struct IPCRuntimeAccessAuthorizationReply
    {
        [StructField(0)] public Byte[] SupervisorID;
        [StructField(1)] public Boolean IsAuthorized;
    }

    // ServerAccess sends helper screen refresh parameters
    [ProtocolStruct]
    internal struct IPCScreenRefresh
    {
        [StructField(0)] public Int32 X;
        [StructField(1)] public Int32 Y;
        [StructField(2)] public Int32 Width;
        [StructField(3)] public Int32 Height;
        [StructField(4)] public Int32 Count;
        /// <summary>
        /// Payload for the rectangle at X, Y with the given Width and Height; unlike the V2 layout
        /// it carries no encoding field.
        /// </summary>
        [StructField(5)] public Byte[] Stuff;
    }

    // ServerAccess sends helper instructions over how to take next frame
    [ProtocolStruct]
    internal struct IPCScreenRefreshControl
    {
        [StructField(0)] public Byte[] SupervisorID;
        [StructField(1)] public ScreenRefreshStatus Command;
        [StructField(2)] public Int32 Version;
        [StructField(3)] public UInt32 PreferredEncoding;
        /// <summary>
        /// Sequence number of the last frame sent, carried back with the refresh command.
        /// </summary>
        [StructField(4)] public Int32 SentSeq;
        [StructField(5)] public Boolean FullRefresh;
    }
    
    // ServerAccess sends helper screen refresh parameters
    [ProtocolStruct]
    internal struct IPCScreenRefreshV2 {
        [StructField(0)] public Int32 X;
        [StructField(1)] public Int32 Y;
        [StructField(2)] public Int32 Width;
        [StructField(3)] public Int32 Height;
        [StructField(4)] public Int32 Count;
        /// <summary>
        /// Encoding of Stuff, letting each frame state its own format.
        /// </summary>
        [StructField(5)] public UInt32 Encoding;
        [StructField(6)] public Byte[] Stuff;
    }


    // ServerAccess selects a display to share
    [ProtocolStruct]
    internal struct IPCSelectDisplay {
        [StructField(0)] public Int32 SelectedDisplay;
    }
    
    // ServerQueue send helper server connection status
    [ProtocolStruct]
    internal struct IPCServerConnection
    {
        [StructField(0)] public Int32 ConnectionStatus;
        [StructField(1)] public Boolean Anonymous;
        [StructField(2)] public String ID;
        [StructField(3)] public String Password;
    }


    // Any process sends helper the supervisor information associated with the client
    [ProtocolStruct]
    internal struct IPCSupervisor
    {
        [StructField(0)] public Byte[] GUID;
        [StructField(1)] public String Name;
        [StructField(2)] public String PublicIP;
        /// <summary>
        /// The enum is sent as a field, so its numeric values must match on both sides.
        /// </summary>
        [StructField(3)] public Runtime.SupervisorConnectionStatus ConnectionStatus;
    }

    // Any process sends helper the supervisors list
    [ProtocolStruct]
    internal struct IPCSupervisorsList
    {
        /// <summary>
        /// Ordered list of IPCSupervisor entries, each serialized with the same field indices.
        /// </summary>
        [StructField(0)] public List<Runtime.IPCSupervisor> Supervisors;
    }

	internal enum SupervisorConnectionStatus
	{
		/// <summary>
		/// Explicit values keep the wire meaning fixed if members are reordered.
		/// </summary>
		Disconnected				= 0x00,
		WaitingForAuthorization		= 0x01,
		Connected					= 0x02,
	}

}
