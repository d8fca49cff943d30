/*
 * Abstract contract for a runtime that RuntimeProxyAdapter drives. Every member returns void, so
 * any answer to a request reaches the caller only later, through the OnRuntimeMessage callback.
 */
namespace Runtime
{
    using System;
	
    internal abstract class RuntimeHost : IDisposable
    {
        /// <summary>
        /// This is a public field, not an event, so assigning it replaces any earlier handler.
        /// RuntimeProxyAdapter assigns it before it calls Start.
        /// </summary>
        public RuntimeCallback OnRuntimeMessage;

        public abstract void Start();

        public abstract void ConnectToServer();

        public abstract void DisconnectFromServer();

        public abstract void RequestPasswordChange();

        public abstract void RequestCurrentStatus();

        public abstract void Dispose();
        /// <summary>
        /// RuntimeProxyAdapter passes interactive as false here. It then waits up to 60 seconds for
        /// a ConnectionLogsNoInteractiveExportCompleted message.
        /// </summary>
        public abstract void RequestConnectionLogs(string csvFile, DateTime fromDate, DateTime toDate, bool interactive);

        public abstract void SendChatMessage(string msg);

        public abstract void ReloadCertificates();

        public abstract void NotifyInternetSharingUpdate(bool adapterListChanged ,bool macAddressWhiteListChanged);

        public abstract void NotifyVPNConfigUpdate();

        public abstract void SendRuntimeAccessAuthorizationMessage(byte[] supervisorID, bool isAuthorized);

        public abstract void DropSupervisorSession(byte[] supervisorID);
        /// <summary>
        /// The adapter calls both assistance methods with interactive set to false and then waits
        /// for the matching NoInteractiveReply message.
        /// </summary>
        public abstract void OpenRequestAssistance(bool interactive, string requestName, string requestContactInfo, string requestDescription);
        public abstract void CloseRequestAssistance(bool interactive);
    }
}
