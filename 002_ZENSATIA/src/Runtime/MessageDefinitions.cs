using System;
using System.Collections.Generic;
using ZENSATIA.Ubiquity.Network;


namespace Runtime {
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
		[StructField(4)]
		public int 			SentSeq;
		[StructField(5)]
		public bool			FullRefresh;
	}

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
		[StructField(5)]
		public byte[]		Stuff;
	}

	[ProtocolStruct]
	internal struct IPCReplyScreenRefresh {
		[StructField(0)]
		public byte[]		SupervisorID;
		[StructField(1)]
		public bool			Result;
		[StructField(2)]
		public int			ScreenWidth;
		[StructField(3)]
		public int			ScreenHeight;
		[StructField(4)]
		public int			ScreenDepthBytes;
		/// <summary>
		/// Encoding the agent chose from the PreferredEncoding sent in IPCScreenRefreshControl.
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

	[ProtocolStruct]
	internal struct IPCRuntimeAccessAuthorizationReply {
		[StructField(0)]
		public byte[]		SupervisorID;
		[StructField(1)]
		public bool			IsAuthorized;
	}

	[ProtocolStruct]
	internal struct IPCOpenDeviceRequestAssistanceRequest {
		[StructField(0)]
		public string		RequestName;
		[StructField(1)]
		public string		RequestContactInfo;
		[StructField(2)]
		public string		RequestDescription;
	}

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

	[ProtocolStruct]
	internal struct IPCRequestAssistanceNotify {
		[StructField(0)]
		public bool Enabled;
	}

	[ProtocolStruct]
	internal struct IPCSupervisor {
		[StructField(0)]
		public byte[]					GUID;
		[StructField(1)]
		public string					Name;
		[StructField(2)]
		public string					PublicIP;
		[StructField(3)]
		public SupervisorConnectionStatus	ConnectionStatus;
	}

	[ProtocolStruct]
	internal struct IPCSupervisorsList {
		[StructField(0)]
		public List<IPCSupervisor>				Supervisors;
	}

	[ProtocolStruct]
	internal struct IPCSelectDisplay {
		[StructField(0)]
		public int			SelectedDisplay;
	}
}
