/*
 * Turns the message-based RuntimeHost into blocking calls that return result codes. Each public
 * query first resets every wait handle and then sends a request to the host. It then blocks on the
 * AutoResetEvent that OnRuntimeMessage sets once the matching message has stored its value in a
 * field. A timeout becomes UnableToConnectToRuntime, either directly or through the
 * TransportException thrown by IsConnectedAndValidated and WaitForResult. Fields are written on
 * whatever thread the host raises callbacks on and read by the waiting caller. Two overlapping
 * calls would reset each other's handles, and the open, close and export replies all share result
 * and isResultReady.
 */
namespace Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using ZENSATIA.Common;
    using ZENSATIA.Network;
    using ZENSATIA.Ubiquity.Network;

    class RuntimeProxyAdapter : IRuntimeProxy
    {
        bool disposedValue = false; // To detect redundant calls

        private readonly RuntimeHost runtimeHost;
        /// <summary>
        /// This pair is shared by the open, close and export replies. For open and close, result 1
        /// means success and 0 means failure. For export the meaning is inverted, with 0 meaning
        /// success.
        /// </summary>
        private AutoResetEvent isResultReady = new AutoResetEvent(false);
        private int result;

        private AutoResetEvent serverConnectionResultReady = new AutoResetEvent(false);
        private ConnectionStatus lastServerConnectionResult;

        private AutoResetEvent anonymousInfoReady = new AutoResetEvent(false);
        /// <summary>
        /// A value of 0 means the runtime reported the device as not anonymous. GetAnonymousID
        /// turns that into DeviceAlreadyRegistered.
        /// </summary>
        private int lastAnonymousIDResult;
        private string lastAnonymousPasswordResult;

        private AutoResetEvent supervisorCountResultReady = new AutoResetEvent(false);
        private int lastSupervisorCountResult;

        private AutoResetEvent canRequestAssistanceResultReady = new AutoResetEvent(false);
        private int lastCanRequestAssistanceResult;

        private AutoResetEvent requireInfoForAssistanceRequestResultReady = new AutoResetEvent(false);
        private bool lastRequireInfoForAssistanceRequestResult;

        private AutoResetEvent requestAssistanceStatusResultReady = new AutoResetEvent(false);
        private int lastRequestAssistanceStatus;

        public RuntimeProxyAdapter(RuntimeHost runtimeHost)
        {
            this.runtimeHost = runtimeHost;
            // The handler is assigned before Start, so any message the host raises during Start
            // already reaches this adapter. The adapter also takes ownership of the host and
            // disposes it in Dispose.
            this.runtimeHost.OnRuntimeMessage = OnRuntimeMessage;
            runtimeHost.Start();
        }

        /// <summary>
        /// This does nothing and makes no host call; the same holds for Quit and the keyboard and
        /// chat methods below.
        /// </summary>
        public void BringUIOnTop() { }

        public void Connect()
        {
            runtimeHost.ConnectToServer();
        }

        public void Disconnect()
        {
            runtimeHost.DisconnectFromServer();
        }

        public void Quit() { }

        /// <summary>
        /// Both Connected and ConnectedAndValidated count as connected here.
        /// IsConnectedAndValidated, by contrast, accepts only ConnectedAndValidated. A 5 second
        /// timeout is returned directly, so this method needs no TransportException handler.
        /// </summary>
        public IsConnectedToAccessServerResult IsConnectedToAccessServer(out int isConnected)
        {
            // Clearing the handles first keeps a signal left over from an earlier reply from being
            // taken as the answer to this request.
            this.ResetEvents();
            isConnected = 0;

            runtimeHost.RequestCurrentStatus();

            if (!serverConnectionResultReady.WaitOne(5000))
            {
                return IsConnectedToAccessServerResult.UnableToConnectToRuntime;
            }

            var connected = lastServerConnectionResult == ConnectionStatus.Connected ||
                            lastServerConnectionResult == ConnectionStatus.ConnectedAndValidated;
            isConnected = connected ? 1 : 0;
            
            return IsConnectedToAccessServerResult.Success;
        }

        public GetRemoteAccessSessionCountResult GetRemoteAccessSessionCount(out int count)
        {
            this.ResetEvents();
            count = 0;

            runtimeHost.RequestCurrentStatus();

            if (!supervisorCountResultReady.WaitOne(5000))
            {
                return GetRemoteAccessSessionCountResult.UnableToConnectToRuntime;
            }
            
            // The count is the length of the supervisors list from the latest SupervisorsList
            // message, so a list of 2 gives 2.
            count = lastSupervisorCountResult;
            
            return GetRemoteAccessSessionCountResult.Success;
        }

        public void ShowKeyboard() { }
        public void HideKeyboard() { }
        public void ShowChat() { }
        public void HideChat() { }

        public ExportConnectionLogResult ExportConnectionLog(string[] args)
        {
            this.ResetEvents();
            String fromDateParam = string.Empty;
            String toDateParam = string.Empty;
            String outputDir = string.Empty;

            // Arguments are positional. One argument is the output directory, two are the from and
            // to dates, and three are both dates plus the directory. With any other count all
            // three stay empty strings and the helpers decide the defaults.
            if (args.Length == 1)
            {
                outputDir = args[0];
            }
            else if (args.Length == 2)
            {
                fromDateParam = args[0];
                toDateParam = args[1];
            }
            else if (args.Length == 3)
            {
                fromDateParam = args[0];
                toDateParam = args[1];
                outputDir = args[2];
            }

            try
            {
                // Only TransportException, raised when the 60 second wait runs out, is caught
                // here. Exceptions from date parsing leave this method.
                var exportResult = ExportConnectionLog(fromDateParam, toDateParam, outputDir);
                return exportResult == 0 ? ExportConnectionLogResult.Success : ExportConnectionLogResult.ExportFailed;
            }
            catch (TransportException)
            {
                return ExportConnectionLogResult.UnableToConnectToRuntime;
            }
        }

        public GetAnonymousIDResult GetAnonymousID(out string anonymousID)
        {
            this.ResetEvents();
            anonymousID = string.Empty;

            try
            {
                runtimeHost.RequestCurrentStatus();

                // Any reply message can arrive before or after the connection status. Each one has
                // its own AutoResetEvent, and that event stays signalled until it is waited on, so
                // the order of arrival does not matter.
                if (!this.IsConnectedAndValidated())
                {
                    return GetAnonymousIDResult.NotConnectedToServer;
                }
                
                if (!anonymousInfoReady.WaitOne(5000))
                {
                    return GetAnonymousIDResult.UnableToConnectToRuntime;
                }

                if (lastAnonymousIDResult == 0)
                {
                    return GetAnonymousIDResult.DeviceAlreadyRegistered;
                }

                // The ID and the password are joined with a comma. For example, ID 1234 and
                // password "0042" give "1234,0042".
                anonymousID = lastAnonymousIDResult + "," + lastAnonymousPasswordResult;
                return GetAnonymousIDResult.Success;
            }
            catch (TransportException)
            {
                return GetAnonymousIDResult.UnableToConnectToRuntime;
            }
        }

        public CanRequestAssistanceResult CanRequestAssistance(out int canRequestAssistance)
        {
            this.ResetEvents();
            canRequestAssistance = 0;

            try
            {
                runtimeHost.RequestCurrentStatus();

                if (!this.IsConnectedAndValidated())
                {
                    return CanRequestAssistanceResult.NotConnectedToServer;
                }
                
                if (!canRequestAssistanceResultReady.WaitOne(5000))
                {
                    return CanRequestAssistanceResult.UnableToConnectToRuntime;
                }

                // This is 1 when the runtime reported that assistance can be requested, and 0
                // otherwise.
                canRequestAssistance = lastCanRequestAssistanceResult;
                return CanRequestAssistanceResult.Success;
            }
            catch (TransportException)
            {
                return CanRequestAssistanceResult.UnableToConnectToRuntime;
            }
        }
        
        public GetRequestAssistanceStatusResult GetRequestAssistanceStatus(out int requestAssistanceStatus)
        {
            this.ResetEvents();
            requestAssistanceStatus = 0;

            try
            {
                runtimeHost.RequestCurrentStatus();

                if (!this.IsConnectedAndValidated())
                {
                    return GetRequestAssistanceStatusResult.NotConnectedToServer;
                }
                
                if (!requestAssistanceStatusResultReady.WaitOne(5000))
                {
                    return GetRequestAssistanceStatusResult.UnableToConnectToRuntime;
                }

                // The mapping is inverted: Enabled true gives 0, and Enabled false gives 1.
                requestAssistanceStatus = lastRequestAssistanceStatus;
                return GetRequestAssistanceStatusResult.Success;
            }
            catch (TransportException)
            {
                return GetRequestAssistanceStatusResult.UnableToConnectToRuntime;
            }
        }

        public RequestAssistanceResult RequestAssistance(string[] args)
        {
            this.ResetEvents();

            try
            {
                runtimeHost.RequestCurrentStatus();

                if (!this.IsConnectedAndValidated())
                {
                    return RequestAssistanceResult.NotConnectedToServer;
                }
                
                if (!requireInfoForAssistanceRequestResultReady.WaitOne(5000))
                {
                    return RequestAssistanceResult.UnableToConnectToRuntime;
                }

                string requestName = null;
                string requestContactInfo = null;
                string requestDescription = null;

                // When the runtime requires details, anything other than exactly name, contact
                // info and description is refused without contacting the host. When details are
                // not required, three arguments are still trimmed and sent, and any other count
                // sends nulls.
                if (lastRequireInfoForAssistanceRequestResult && args.Length != 3)
                {
                    return RequestAssistanceResult.CannotRequestAssistance;
                }

                if (args.Length == 3)
                {
                    requestName = args[0].Trim();
                    requestContactInfo = args[1].Trim();
                    requestDescription = args[2].Trim();
                }

                runtimeHost.OpenRequestAssistance(false, requestName, requestContactInfo, requestDescription);

                // WaitForResult returns the 1 or 0 stored from
                // DeviceOpenRequestAssistanceNoInteractiveReply. A timeout throws
                // TransportException, which the catch below maps to UnableToConnectToRuntime.
                int waitResult = WaitForResult(5000);
                
                if (waitResult == -1)
                {
                    return RequestAssistanceResult.NotConnectedToServer;
                }
                
                if (waitResult == 0)
                {
                return RequestAssistanceResult.CannotRequestAssistance;
                }

                return RequestAssistanceResult.Success;
            
            }
            catch (TransportException)
            {
                return RequestAssistanceResult.UnableToConnectToRuntime;
            }
        }

        public CloseAssistanceResult CloseAssistance()
        {
            this.ResetEvents();
            
            try
            {
                runtimeHost.RequestCurrentStatus();

                if (!this.IsConnectedAndValidated())
                {
                    return CloseAssistanceResult.NotConnectedToServer;
                }
                
                // Unlike RequestAssistance, closing does not wait for the require-info flag. It
                // sends the close request as soon as the connection is validated.
                runtimeHost.CloseRequestAssistance(false);
                int waitResult = WaitForResult(5000);
                
                if (waitResult == -1)
                {
                    return CloseAssistanceResult.NotConnectedToServer;
                }
                
                if (waitResult == 0)
                {
                    return CloseAssistanceResult.CannotCloseAssistance;
                }

                return CloseAssistanceResult.Success;
            
            }
            catch (TransportException)
            {
                return CloseAssistanceResult.UnableToConnectToRuntime;
            }
        }

        /// <summary>
        /// Runs on the host's callback thread. Each case stores its value before calling Set, so
        /// the waiting caller reads the new value once it wakes. Error messages return without
        /// logging or signalling, so a caller waiting on them runs into its timeout. Any message
        /// type not listed below is only logged.
        /// </summary>
        private void OnRuntimeMessage(RuntimeHostMessage msg, object par)
        {            
            if (msg == RuntimeHostMessage.Error)
            {
                return;
            } 
            
            Logger.Info("Received message " + msg);
            
            switch (msg)
            {
                case RuntimeHostMessage.ServerConnection:
                    lastServerConnectionResult = (ConnectionStatus) par;
                    this.serverConnectionResultReady.Set();
                    break;
                case RuntimeHostMessage.AnonymousChanged:
                    RMAnonymousChanged data = (RMAnonymousChanged)par;
                    // Parsing throws FormatException if the runtime sends a non-numeric ID. The
                    // exception surfaces on the runtime's callback thread, not in the waiting call.
                    // The password is kept as sent, so its leading zeros stay.
                    lastAnonymousIDResult = data.Anonymous ? int.Parse(data.ID) : 0;
                    // The "0" is never read, because GetAnonymousID returns early when the ID is
                    // 0.
                    lastAnonymousPasswordResult = data.Anonymous ? data.Password : "0";
                    this.anonymousInfoReady.Set();
                    break;
                case RuntimeHostMessage.SupervisorsList:
                    var supervisorsList = (List<SupervisorDetails>)par;
                    lastSupervisorCountResult = supervisorsList.Count;
                    this.supervisorCountResultReady.Set();
                    break;
                case RuntimeHostMessage.DeviceOpenRequestAssistanceNoInteractiveReply:
                    var openReply = (ECDeviceOpenRequestAssistanceReply)par;
                    // Only a Success reply maps to 1; every other result maps to 0.
                    result = (openReply.Result == ECDeviceOpenRequestAssistanceResult.Success) ? 1 : 0;
                    this.isResultReady.Set();
                    break;
                case RuntimeHostMessage.DeviceCloseRequestAssistanceNoInteractiveReply:
                    var closeReqReply = (ECDeviceCloseRequestAssistanceReply)par;
                    result = (closeReqReply.Result == ECDeviceCloseRequestAssistanceResult.Success) ? 1 : 0;
                    this.isResultReady.Set();
                    break;
                case RuntimeHostMessage.ConnectionLogsNoInteractiveExportCompleted:
                    // The inversion matches the export caller. A payload of 1 stores 0, which the
                    // caller reports as Success; any other value stores 1, which the caller
                    // reports as ExportFailed. The cast throws if the payload is not a boxed int.
                    result = ((int)par == 1) ? 0 : 1;
                    this.isResultReady.Set();
                    break;                    
                case RuntimeHostMessage.DeviceCanRequestAssistanceNotify:
                    var canRequestAssistance = (ECDeviceCanRequestAssistanceNotify)par;
                    lastCanRequestAssistanceResult = (canRequestAssistance.CanRequestAssistance) ? 1 : 0;
                    this.canRequestAssistanceResultReady.Set();
                    break;
                case RuntimeHostMessage.DeviceRequireInfoForAssistanceRequestNotify:
                    var requireInfoForAssistanceRequest = (ECDeviceRequireInfoForAssistanceRequestNotify)par;
                    lastRequireInfoForAssistanceRequestResult = (requireInfoForAssistanceRequest.RequireInfoForAssistanceRequest);
                    this.requireInfoForAssistanceRequestResultReady.Set();
                    break;
                 case RuntimeHostMessage.RequestAssistanceIntialValue:
                    var innerRequestAssistanceNotification = (IPCRequestAssistanceNotify)par;
                    lastRequestAssistanceStatus = (innerRequestAssistanceNotification.Enabled) ? 0 : 1;
                    this.requestAssistanceStatusResultReady.Set();
                    break;  
            }
        }

        /// <summary>
        /// This consumes the ServerConnection signal and throws TransportException after 5 seconds,
        /// so its callers share one catch for both runtime timeouts. A status of Connected without
        /// validation returns false.
        /// </summary>
        private bool IsConnectedAndValidated()
        {
            if (!serverConnectionResultReady.WaitOne(5000))
            {
                throw new TransportException();
            }

            return lastServerConnectionResult == ConnectionStatus.ConnectedAndValidated;
        }

        private int ExportConnectionLog(string fromDateParam, string toDateParam, string outputDir)
        {			
            // The to date is parsed first because the default from date is computed from it.
            var toDateTime = ExportConnectionLogHelper.ParseToDate(toDateParam);
            var fromDateTime = ExportConnectionLogHelper.ParseFromDate(fromDateParam, toDateTime);
            
            string fileName = string.Empty;
            try
            {
                // Failures while checking the directory or building the file name return 1, which
                // the caller reports as ExportFailed. This catch does not cover date parsing.
                outputDir = ExportConnectionLogHelper.ParseAndCheckOutputDirectory(outputDir);	
                fileName = ExportConnectionLogHelper.GetFileName(outputDir);
            }
            catch
            {
                return 1;
            }
            
            runtimeHost.RequestConnectionLogs(fileName, fromDateTime, toDateTime, false);

            // The export gets 60 seconds, unlike the 5 second wait used for the other requests.
            return WaitForResult(60000);

        }
        /// <summary>
        /// Returns whatever value the latest open, close or export reply stored in result. If no
        /// reply arrives within the timeout, it throws TransportException instead of returning a
        /// value.
        /// </summary>
        private int WaitForResult(int timeout = 5000)
        {
            if (!this.isResultReady.WaitOne(timeout))
            {
                throw new TransportException();
            }

            return result;
        }

        /// <summary>
        /// Every handle is cleared, including ones the current call never waits on. That is why
        /// only one call at a time can use the adapter.
        /// </summary>
        private void ResetEvents()
        {
            this.isResultReady.Reset();
            this.serverConnectionResultReady.Reset();
            this.anonymousInfoReady.Reset();
            this.supervisorCountResultReady.Reset();
            this.canRequestAssistanceResultReady.Reset();
            this.requireInfoForAssistanceRequestResultReady.Reset();
            this.requestAssistanceStatusResultReady.Reset();
        }
        
        #region IDisposable Support

        /// <summary>
        /// Standard dispose pattern. The host and the wait handles are disposed only once, and only
        /// on an explicit Dispose call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The adapter owns the host passed to its constructor, so the host is disposed
                    // together with the wait handles.
                    runtimeHost.Dispose();
                    isResultReady.Dispose();
                    serverConnectionResultReady.Dispose();
                    anonymousInfoReady.Dispose();
                    supervisorCountResultReady.Dispose();
                    canRequestAssistanceResultReady.Dispose();
                    requireInfoForAssistanceRequestResultReady.Dispose();
                    requestAssistanceStatusResultReady.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
