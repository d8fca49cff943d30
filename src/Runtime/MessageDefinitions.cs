using System;
using System.Collections.Generic;
using ZENSATIA.Ubiquity.Network;


namespace Runtime {
	// ServerAccess sends helper instructions over how to take next frame
	/// <summary>
	/// StructField indexes set the wire order of fields, so renumbering or reusing an index breaks
	/// compatibility with the agent on the other end.
	/// </summary>
	[ProtocolStruct]
	internal struct IPCScreenRefreshControl {
		[StructField(0)]
		public byte[]				SupervisorID;
		[StructField(1)]
		public ScreenRefreshStatus		Command;
		[StructField(2)]
		public int			Version;
		[StructField(3)]
		public uint			PreferredEncoding;
		/// <summary>
		/// Sequence number of the last frame sent, carried back with the refresh command.
		/// </summary>
		[StructField(4)]
		public int 			SentSeq;
		[StructField(5)]
		public bool			FullRefresh;
	}

	// ServerAccess sends helper screen refresh parameters
	/// <summary>
	/// Carries no encoding field; IPCScreenRefreshV2 adds Encoding at index 5 and moves Stuff to
	/// index 6.
	/// </summary>
	[ProtocolStruct]
	internal struct IPCScreenRefresh {
		[StructField(0)]
		public int			X;
		[StructField(1)]
		public int			Y;
		[StructField(2)]
		public int			Width;
		[StructField(3)]
		public int			Height;
		[StructField(4)]
		public int			Count;
		/// <summary>
		/// Payload for the rectangle at X, Y with the given Width and Height; unlike the V2 layout
		/// it carries no encoding field.
		/// </summary>
		[StructField(5)]
		public byte[]		Stuff;
	}

	// A server announces new screen parameter to helper (screen resolution or encoding changed).
	[ProtocolStruct]
	internal struct IPCReplyScreenRefresh {
		/// <summary>
		/// Identifies which supervisor the new screen parameters apply to.
		/// </summary>
		[StructField(0)]
		public byte[]		SupervisorID;
		[StructField(1)]
		public bool			Result;
		[StructField(2)]
		public int			ScreenWidth;
		[StructField(3)]
		public int			ScreenHeight;
		/// <summary>
		/// Depth is counted in bytes per pixel, not bits.
		/// </summary>
		[StructField(4)]
		public int			ScreenDepthBytes;
		/// <summary>
		/// Encoding the agent chose for this supervisor from the PreferredEncoding sent in
		/// IPCScreenRefreshControl; it may differ from the one asked for.
		/// </summary>
		[StructField(5)]
		public uint			AgreedEncoding;
		[StructField(6)]
		public int			SelectedDisplay;
		[StructField(7)]
		public int			DisplayCount;
		[StructField(8)]
		public int			PrimaryDisplay;
	}

	[ProtocolStruct]
	internal struct IPCScreenRefreshV2 {
		[StructField(0)]
		public int			X;
		[StructField(1)]
		public int			Y;
		[StructField(2)]
		public int			Width;
		[StructField(3)]
		public int			Height;
		[StructField(4)]
		public int			Count;
		/// <summary>
		/// Encoding of Stuff, letting each frame state its own format.
		/// </summary>
		[StructField(5)]
		public uint			Encoding;
		[StructField(6)]
		public byte[]		Stuff;
	}

	[ProtocolStruct]
	internal struct IPCMouseSync {
		[StructField(0)]
		public int			MsgCode;
		[StructField(1)]
		public int			X;
		[StructField(2)]
		public int			Y;
		[StructField(3)]
		public int			Cursor;
	}

	// ServerAccess sends helper result of IPCServerRuntimeAccessAuthorizationRequest
	[ProtocolStruct]
	internal struct IPCRuntimeAccessAuthorizationReply {
		[StructField(0)]
		public byte[]		SupervisorID;
		[StructField(1)]
		public bool			IsAuthorized;
	}

	// Internal helper process request to open a device request assistance session.
	[ProtocolStruct]
	internal struct IPCOpenDeviceRequestAssistanceRequest {
		/// <summary>
		/// Field indices fix the wire order, so renumbering or reusing an index breaks the other
		/// process.
		/// </summary>
		[StructField(0)]
		public string		RequestName;
		[StructField(1)]
		public string		RequestContactInfo;
		[StructField(2)]
		public string		RequestDescription;
	}

	// ServerQueue send helper server connection status
	[ProtocolStruct]
	internal struct IPCServerConnection {
		[StructField(0)]
		public int			ConnectionStatus;
		[StructField(1)]
		public bool			Anonymous;
		[StructField(2)]
		public string		ID;
		[StructField(3)]
		public string		Password;
	}

	// A server asks helper to enable/disable assistance request
	[ProtocolStruct]
	internal struct IPCRequestAssistanceNotify {
		[StructField(0)]
		public bool Enabled;
	}

	// Any process sends helper the supervisor information associated with the client
	[ProtocolStruct]
	internal struct IPCSupervisor {
		[StructField(0)]
		public byte[]					GUID;
		[StructField(1)]
		public string					Name;
		[StructField(2)]
		public string					PublicIP;
		/// <summary>
		/// The enum is sent as a field, so its numeric values must match on both sides.
		/// </summary>
		[StructField(3)]
		public SupervisorConnectionStatus	ConnectionStatus;
	}

	// Any process sends helper the supervisors list
	[ProtocolStruct]
	internal struct IPCSupervisorsList {
		/// <summary>
		/// Ordered list of IPCSupervisor entries, each serialized with the same field indices.
		/// </summary>
		[StructField(0)]
		public List<IPCSupervisor>				Supervisors;
	}

	// ServerAccess selects a display to share
	[ProtocolStruct]
	internal struct IPCSelectDisplay {
		[StructField(0)]
		public int			SelectedDisplay;
	}
}
