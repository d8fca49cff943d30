/*
 * Defines the contract for driving the runtime: UI commands, connect and disconnect, and queries
 * that return a status enum and pass the actual answer through an out parameter. Runtime events
 * come back through RuntimeCallback as a RuntimeHostMessage kind plus an untyped payload, and
 * small structs carry supervisor, chat and anonymous-ID data.
 */
using System;

namespace Runtime {
	/// <summary>
	/// Extends IDisposable, so whoever creates a proxy must dispose it.
	/// </summary>
	internal interface IRuntimeProxy : IDisposable {
		void BringUIOnTop();
		void Connect();

		void Disconnect();

		void Quit();

		/// <summary>
		/// The returned enum reports the outcome of the call, while isConnected holds the answer as
		/// an int flag rather than a bool.
		/// </summary>
		IsConnectedToAccessServerResult IsConnectedToAccessServer(out int isConnected);

		GetRemoteAccessSessionCountResult GetRemoteAccessSessionCount(out int count);

		void ShowKeyboard();

		void HideKeyboard();

		void ShowChat();

		void HideChat();

		ExportConnectionLogResult ExportConnectionLog(string[] args);

		GetAnonymousIDResult GetAnonymousID(out string anonymousID);

		CanRequestAssistanceResult CanRequestAssistance(out int canRequestAssistance);

		GetRequestAssistanceStatusResult GetRequestAssistanceStatus(out int requestAssistanceStatus);

		RequestAssistanceResult RequestAssistance(string[] args);

		CloseAssistanceResult CloseAssistance();
	}

	internal enum IsConnectedToAccessServerResult : uint {
		Success = 0,
		UnableToConnectToRuntime
	}

	/// <summary>
	/// Success is zero, and each non-zero value names a reason for refusal: runtime unreachable,
	/// server not connected, or assistance not allowed.
	/// </summary>
	internal enum RequestAssistanceResult : uint {
		Success = 0,
		UnableToConnectToRuntime,
		NotConnectedToServer,
		CannotRequestAssistance
	}


	/// <summary>
	/// The payload is untyped, so each handler must cast par according to msg.
	/// </summary>
	internal delegate void RuntimeCallback (RuntimeHostMessage msg, object par);

	/// <summary>
	/// Values are numbered implicitly from zero, so inserting a member shifts the number of every
	/// member after it.
	/// </summary>
	public enum RuntimeHostMessage {
		ServerConnection,
		Error,
		Chat,
		DeviceRegistered,
		AnonymousChanged,
		VPNNotify,
		SerialNotify,
		SupervisorsList,
		DeviceRegistrationError,
		VPNError,
		DeviceRegistrationInfo,
		ConfigChanged,
		SSLError,
		ConnectionLogsExportCompleted,
		ConnectionLogsNoInteractiveExportCompleted,
		ErrorWithoutTimestamp,
		RegisterDeviceReply,
		EditDeviceReply,
		RuntimeAccessAuthorizationRequest,
		RequestAssistanceNotify,
		DeviceOpenRequestAssistanceReply,
		DeviceOpenRequestAssistanceNoInteractiveReply,
		DeviceCloseRequestAssistanceReply,
		DeviceCloseRequestAssistanceNoInteractiveReply,
		DeviceCanRequestAssistanceNotify,
		DeviceRequireInfoForAssistanceRequestNotify,
		RequestAssistanceIntialValue
	}


	internal enum SupervisorConnectionStatus {
		Disconnected				= 0x00,
		WaitingForAuthorization		= 0x01,
		Connected					= 0x02,
	}

	internal struct SupervisorChatMessage {
		public string	SupervisorName;
		public string	Message;
	}
				
	/// <summary>
	/// Holds the same fields in the same order as IPCSupervisor.
	/// </summary>
	internal struct SupervisorDetails {
		public byte[]					GUID;
		public string					Name;
		public string					PublicIP;
		public SupervisorConnectionStatus	ConnectionStatus;
	}



	internal struct RMAnonymousChanged {
		public bool	Anonymous;
		public string	ID;
		public string	Password;
	}
}
