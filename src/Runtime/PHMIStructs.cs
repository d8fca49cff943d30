/*
 * Defines IPCMessageType, the fixed numbers that label messages on the runtime's IPC link, and
 * IPCMouseInput, a field-indexed record holding a code and X/Y coordinates. Several IPCMessageType
 * names also appear in MessageType, but with other numbers.
 */
using System.Xml.Serialization;
using ZENSATIA.Ubiquity.Network;

namespace Runtime
{
    /// <summary>
    /// Values are explicit and start at 1, with 3, 6 and 7 unused, so default(IPCMessageType),
    /// which is 0, matches no member. Names shared with MessageType carry other numbers here
    /// (VPNNotify is 20 here and 73 there, SendCAD 25 versus 161), so a value cannot be cast from
    /// one enum to the other.
    /// </summary>
    public enum IPCMessageType {
        ConnectToServer = 1,
        DisconnectFromServer = 2,
        Chat = 4,
        ServerConnection = 5, //to support Ubiquity connection
        AnonymousChanged = 8,
        Display = 9,
        ServerConnectionRequest=10,
        ServerConnectionReply=11,
        RequestPasswordChange=12,
        ScreenRefresh=13,
        QuitRuntimeHelper=14,
        StartScreenRefreshRequest=15,
        StartScreenRefreshReply=16,
        OnScreenRefreshNotify=17,
        RuntimeHelperStarted=18,
        MouseMessage=19,
        VPNNotify=20,
        SerialNotify=21,
        KeyMessage=22,
        LoginNotify=23,
        ChatReply=24,
        SendCAD=25,
        FilterInputRequest=26, //redirecting keyboard and mouse local message here
        MouseInputSync=27,
        SupervisorsList=28,
        SupervisorsListRequest=29,
        DesktopAccessCheck=30,
        RuntimeHelperStartedReply=31,
        DeviceRegistrationError=32,
        ClipboardGetTextRequest=33,
        ClipboardGetTextReply=34,
        ClipboardSetText=35,
        SSLError = 36,
        ReloadCertificates = 37,
        DeviceRegistrationInfo=38,
        ConnectionLogsExportRequest=39,
        ConnectionLogsExportReply=40,
        InternetSharingUpdate=41,
        VPNConfigUpdate = 42,
        DisplaySettingsChanged=43,
        SelectDisplay=44,
        DisplayAddingTimestamp=45,
        ScreenBulkRefresh=46,
        RegisterDeviceReply=47,
        EditDeviceReply=48,
        RuntimeAccessAuthorizationRequest=49,
        RuntimeAccessAuthorizationReply=50,
        DropSupervisorSession=51,
        DeviceOpenRequestAssistanceRequest=52,
        DeviceOpenRequestAssistanceReply=53,
        RequestAssistanceNotify=54,
        DeviceCanRequestAssistanceNotify=55,
        DeviceCloseRequestAssistanceRequest=56,
        DeviceCloseRequestAssistanceReply=57,
        RequestAssistanceStatusRequest=58,
        DeviceRequireInfoForAssistanceRequestNotify=59,
        RequestAssistanceIntialValue=60
    }

    /// <summary>
    /// MsgCode is a plain int rather than an enum, so any code passes through unchecked; X and Y
    /// are ints with no range check here.
    /// </summary>
    [ProtocolStruct]
    unsafe struct IPCMouseInput {
        [StructField(0)]
        public int MsgCode;
        [StructField(1)]
        public int X;
        [StructField(2)]
        public int Y;
    }
}
