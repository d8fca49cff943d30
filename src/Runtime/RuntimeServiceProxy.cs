/*
 * Connects this process to the runtime service over a named pipe and turns the pipe traffic into
 * host-level calls and notifications. Start creates the IPC peer, attaches its connect, disconnect
 * and message handlers, connects, and starts a background thread that calls Connect again once a
 * second whenever the peer reports it is not connected. Incoming messages are decoded by message
 * code into typed payloads and passed to OnRuntimeMessage with a matching RuntimeHostMessage kind,
 * and the public methods send requests through the same peer. Two flags set by request methods are
 * read later, when the matching reply arrives, to pick between interactive and non-interactive
 * notification kinds. Start must run before any other member, because pipeClient is only created
 * there; Dispose ends the retry loop, waits for it, detaches the handlers and disposes the peer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENSATIA;
using ZENSATIA.Common;
using ZENSATIA.Network;
using ZENSATIA.Ubiquity.Network;
using Runtime;

namespace Runtime
{
    /// <summary>
    /// Implements the RuntimeHost operations as messages over the pipe, and delivers the service's
    /// replies asynchronously through OnRuntimeMessage rather than as return values.
    /// </summary>
    internal class RuntimeServiceProxy : RuntimeHost, IDisposable
    {
        public delegate void DisconnectHandler();

        /// <summary>
        /// Raised from PipeClient_OnDisconnect on every disconnect the peer reports, including
        /// repeated ones while reconnect attempts keep failing.
        /// </summary>
        public event DisconnectHandler OnDisconnect;

        /// <summary>
        /// Becomes true on the first successful connection and is never reset, so LoginNotify is
        /// sent once per instance even if the pipe drops and reconnects many times.
        /// </summary>
        private bool OneShootLoginNotify;

        /// <summary>
        /// Set only by Dispose; ConnectionCheck reads it at the top of each loop pass, so the loop
        /// ends within about one sleep interval after disposal.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Background thread that runs ConnectionCheck for the life of the instance; Dispose joins
        /// it.
        /// </summary>
        private Thread connectionCheck;

        private IPCPeerBase pipeClient;

        /// <summary>
        /// Overwritten by each RequestConnectionLogs call; the value in place when the export reply
        /// arrives decides how that reply is reported, so after overlapping requests the most
        /// recent call's value applies.
        /// </summary>
        private bool interactiveLogExport = true;
        /// <summary>
        /// Shared by OpenRequestAssistance and CloseRequestAssistance; whichever was called last
        /// decides the notification kind for both open and close replies.
        /// </summary>
        private bool interactiveEditDeviceRequestAssistance = true;
        /// <summary>
        /// Keeps repeated disconnect events from logging the same line again; cleared after the
        /// first log and set back to true on each successful connect.
        /// </summary>
        private bool logDisconnectionFromRuntimeService = true;

        public RuntimeServiceProxy ()
        {
        }

        public override void Start ()
        {
            // Handlers are attached before Connect is called, so events the peer raises during or
            // after connecting reach this class.
            pipeClient = IPCPeerFactory.Instance.CreateIPCPeer ();
            pipeClient.MessageReceived += PipeClient_MessageReceived;
            pipeClient.OnDisconnect += PipeClient_OnDisconnect;
            pipeClient.OnConnect += PipeClient_OnConnect;
            // The pipe name is the local Windows pipe namespace prefix followed by the runtime
            // application name from the resources.
            pipeClient.PipeName = "\\\\.\\pipe\\" + LocalizationResources.AppResources.RuntimeAppName;
            pipeClient.Connect ();

            // Spawn a thread that periodically verifies if runtime IPC peer connection is still alive and tries to reconnect
            connectionCheck = new Thread (ConnectionCheck);
            // A background thread does not keep the process alive, so the endless retry loop
            // cannot block application exit.
            connectionCheck.IsBackground = true;
            connectionCheck.Start ();

        }

        private void PipeClient_OnConnect ()
        {
            logDisconnectionFromRuntimeService = true;
            Logger.Info ("Established connection to Runtime service");
            // Status is requested on every connect, not just the first, so after a reconnect the
            // host receives fresh server, supervisor and assistance state.
            RequestCurrentStatus ();
            if (!OneShootLoginNotify) {
                OneShootLoginNotify = true;
                // Sent with no payload, and only once because of the OneShootLoginNotify guard
                // above.
                pipeClient.SendMessage (IPCMessageType.LoginNotify, null);
            }
        }

        private void PipeClient_OnDisconnect ()
        {
            if (logDisconnectionFromRuntimeService) {
                Logger.Info ("Disconnected from Runtime service");
                logDisconnectionFromRuntimeService = false;
            }  
            // The event is raised whether or not the log line was written, so subscribers see
            // every disconnect.
            if (OnDisconnect != null) {
                OnDisconnect ();
            }
        }

        /// <summary>
        /// Polls rather than reacting to OnDisconnect: each pass checks Connected and retries
        /// Connect, then sleeps one second, so a peer that is down is retried roughly once per
        /// second.
        /// </summary>
        private void ConnectionCheck ()
        {
            while (!disposed) {
                if (!pipeClient.Connected) {
                    pipeClient.Connect ();
                }
                Thread.Sleep (1000);
            }
        }

        private void PipeClient_MessageReceived (IPCMessage message)
        {
            // Message codes not listed here are ignored without any notification.
            switch (message.header.messageCode) {
                case IPCMessageType.SSLError:
                    {
                        IPCMessageInt errMessage = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
                        // The integer parameter is cast directly to SSLErrorCode before being
                        // forwarded.
                        OnRuntimeMessage (RuntimeHostMessage.SSLError, (SSLErrorCode)errMessage.param);
                    }
                    break;
                case IPCMessageType.Display:
                    {
                        IPCMessageString errMessage = IPCProtocol.ReadPayload<IPCMessageString> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.Error, errMessage.param);
                    }
                    break;
                case IPCMessageType.DisplayAddingTimestamp:
                    {
                        IPCMessageString errMessage = IPCProtocol.ReadPayload<IPCMessageString> (message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.ErrorWithoutTimestamp, errMessage.param);
                    }
                    break;
                case IPCMessageType.Chat:
                    {
                        IPCChatMessage chatMessage = IPCProtocol.ReadPayload<IPCChatMessage> (message.payload);
                        // Chat messages carry a session ID; only those matching this process's
                        // session are forwarded, so a message for session 2 is dropped by a
                        // process running in session 1.
                        if (chatMessage.SessionID == (int)AgentAPI.GetCurrentProcessSessionId ()) {
                            OnRuntimeMessage (RuntimeHostMessage.Chat, new SupervisorChatMessage () { SupervisorName = chatMessage.SupervisorName, Message = chatMessage.Message });
                        }
                    }
                    break;
                case IPCMessageType.ServerConnection:
                    {                          
                        IPCMessageInt intMessage = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.ServerConnection, intMessage.param);
                    }
                    break;
                case IPCMessageType.ServerConnectionReply:
                    {                          
                        // The reply is reported as an ordinary ServerConnection status, and only
                        // when ConnectionStatus equals 1 is an AnonymousChanged notification also
                        // raised with the ID, password and anonymous flag from the same payload.
                        IPCServerConnection intMessage = IPCProtocol.ReadPayload<IPCServerConnection> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.ServerConnection, intMessage.ConnectionStatus);
                        if (intMessage.ConnectionStatus == 1) {                         
                            OnRuntimeMessage (RuntimeHostMessage.AnonymousChanged, new RMAnonymousChanged () {
                                Anonymous = intMessage.Anonymous, 
                                ID = intMessage.ID, 
                                Password = intMessage.Password
                            });
                        }
                    }
                    break;
                case IPCMessageType.AnonymousChanged:
                    {                          
                        IPCAnonymousChanged anonymousChanged = IPCProtocol.ReadPayload<IPCAnonymousChanged> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.AnonymousChanged, new RMAnonymousChanged () {
                            Anonymous = anonymousChanged.Anonymous, 
                            ID = anonymousChanged.ID, 
                            Password = anonymousChanged.Password
                        });
                    }
                    break;
                case IPCMessageType.DeviceRegistrationInfo:
                    {                          
                        ECDeviceRegistrationInfo regInfo = IPCProtocol.ReadPayload<ECDeviceRegistrationInfo> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.DeviceRegistrationInfo, regInfo);
                    }
                    break;
                case IPCMessageType.DeviceRegistrationError:
                    {
                        IPCMessageInt errMessage = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.DeviceRegistrationError, errMessage.param);
                    }
                    break;
                case IPCMessageType.RegisterDeviceReply:
                    {
                        ECRegisterDeviceReply resultMessage = IPCProtocol.ReadPayload<ECRegisterDeviceReply> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.RegisterDeviceReply, resultMessage);
                    }
                    break;
                case IPCMessageType.EditDeviceReply:
                    {
                        ECEditDeviceReply resultMessage = IPCProtocol.ReadPayload<ECEditDeviceReply> (message.payload);
                        OnRuntimeMessage (RuntimeHostMessage.EditDeviceReply, resultMessage);
                    }
                    break;
                case IPCMessageType.SupervisorsList:
                    {
                        // This payload is read with Payload2.Read, and each supervisor entry is
                        // copied into a new SupervisorDetails, so three received entries produce a
                        // list of three SupervisorDetails objects.
                        IPCSupervisorsList payload = Payload2.Read<IPCSupervisorsList>(message.payload);
                        var supervisors = new List<SupervisorDetails>();
                        foreach (var s in payload.Supervisors) {
                            supervisors.Add(new SupervisorDetails() { GUID = s.GUID, Name = s.Name, PublicIP = s.PublicIP, ConnectionStatus = s.ConnectionStatus});
                        }
                        OnRuntimeMessage(RuntimeHostMessage.SupervisorsList, supervisors);
                    }
                    break;
                case IPCMessageType.RuntimeAccessAuthorizationRequest:
                    {
                        IPCSupervisor  payload = IPCProtocol.ReadPayload<IPCSupervisor>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.RuntimeAccessAuthorizationRequest, payload);
                    }
                    break;
                case IPCMessageType.VPNNotify:
                    {
                        IPCMessageString message_myString = IPCProtocol.ReadPayload<IPCMessageString>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.VPNNotify, message_myString.param);
                    }
                    break;
                case IPCMessageType.SerialNotify:
                    {
                        IPCMessageString message_myString = IPCProtocol.ReadPayload<IPCMessageString>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.SerialNotify, message_myString.param);
                    }
                    break;
                case IPCMessageType.DeviceOpenRequestAssistanceReply:
                    {
                        var payload = Payload2.Read<ECDeviceOpenRequestAssistanceReply>(message.payload);
						// Uses the flag last set by OpenRequestAssistance or
						// CloseRequestAssistance to choose between the interactive and
						// no-interactive reply kinds; the payload is the same in both cases.
						if (interactiveEditDeviceRequestAssistance) {
							OnRuntimeMessage (RuntimeHostMessage.DeviceOpenRequestAssistanceReply, payload);
						} else {
							OnRuntimeMessage (RuntimeHostMessage.DeviceOpenRequestAssistanceNoInteractiveReply, payload);
						}
                    }
                    break;
                case IPCMessageType.DeviceCloseRequestAssistanceReply:
                    {
                        var payload = Payload2.Read<ECDeviceCloseRequestAssistanceReply>(message.payload);
						// Same flag and choice as the open reply above.
						if (interactiveEditDeviceRequestAssistance) {
                        	OnRuntimeMessage(RuntimeHostMessage.DeviceCloseRequestAssistanceReply, payload);
                    	} else {
							OnRuntimeMessage(RuntimeHostMessage.DeviceCloseRequestAssistanceNoInteractiveReply, payload);
						}
                    }
                    break;

                case IPCMessageType.RequestAssistanceNotify:
                    {
                        var payload = Payload2.Read<ECRequestAssistanceNotify>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.RequestAssistanceNotify, payload);
                    }
                    break;

                case IPCMessageType.RequestAssistanceIntialValue:
                    {
                        // Reported as RequestAssistanceIntialValue, the reply to the
                        // RequestAssistanceStatusRequest sent by RequestCurrentStatus.
                        var payload = Payload2.Read<IPCRequestAssistanceNotify>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.RequestAssistanceIntialValue, payload);
                    }
                    break;

                case IPCMessageType.DeviceCanRequestAssistanceNotify:
                    {
                        var payload = Payload2.Read<ECDeviceCanRequestAssistanceNotify>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.DeviceCanRequestAssistanceNotify, payload);
                    }
                    break;

                case IPCMessageType.DeviceRequireInfoForAssistanceRequestNotify:
                    {
                        var payload = Payload2.Read<ECDeviceRequireInfoForAssistanceRequestNotify>(message.payload);
                        OnRuntimeMessage(RuntimeHostMessage.DeviceRequireInfoForAssistanceRequestNotify, payload);
                    }
                    break;
                case IPCMessageType.ConnectionLogsExportReply:
                    {                          
						IPCMessageInt exportResult = IPCProtocol.ReadPayload<IPCMessageInt> (message.payload);
						// In interactive mode the numeric result becomes a user-facing text;
						// otherwise the raw integer is forwarded unchanged for the caller to
						// interpret.
						if (interactiveLogExport) {
							ECConnectionLogsExportResult result = (ECConnectionLogsExportResult)exportResult.param;
							string resultMessage = null;
							switch (result) {
							case ECConnectionLogsExportResult.LogAmountExceeded:
								resultMessage = "Too many logs. Only the last 10.000 logs have been exported.";
								break;
							case ECConnectionLogsExportResult.UnauthorizedOperation:
								// An unauthorized result leaves the text null, so no completion
								// notification is raised; a result value not listed in this switch
								// also leaves it null and is silently dropped.
								resultMessage = null;
								break;
							case ECConnectionLogsExportResult.GenericError:
								resultMessage = "Cannot export the connections logs. Please check file system permissions of the output file.";
								break;
							case ECConnectionLogsExportResult.Success:
								resultMessage = "CSV file succesfully exported.";
								break;
							}
							if (resultMessage != null) {
								OnRuntimeMessage (RuntimeHostMessage.ConnectionLogsExportCompleted, resultMessage);
							}
						} else { 
							// The non-interactive path forwards every result, including
							// UnauthorizedOperation, as its integer value.
							OnRuntimeMessage (RuntimeHostMessage.ConnectionLogsNoInteractiveExportCompleted, exportResult.param);
						}
					}
                    break;
            }
        }

        public override void RequestConnectionLogs(string csvFile, DateTime fromDate, DateTime toDate, bool interactive)
        {
			// Stored before sending, so the reply handled in PipeClient_MessageReceived sees this
			// call's choice unless another export request replaces it first.
			interactiveLogExport = interactive;
            var request = new IPCConnectionLogsExportUIRequest() {OutputFile = csvFile, FromDate = fromDate, ToDate = toDate};
            pipeClient.SendMessage(IPCMessageType.ConnectionLogsExportRequest, request);
        }

        public override void SendChatMessage (string msg)
        {
            // The current process session ID is attached so the service can route the reply,
            // matching the filter applied to incoming Chat messages.
            pipeClient.SendMessage (IPCMessageType.ChatReply, new IPCChatMessageReply () { SessionID = (int)AgentAPI.GetCurrentProcessSessionId (), Message = msg });
        }

        public override void ConnectToServer()
        {
            pipeClient.SendMessage(IPCMessageType.ConnectToServer, null);
        }

        public override void SendRuntimeAccessAuthorizationMessage(byte[] supervisorID, bool isAuthorized)
        {
            pipeClient.SendMessage(IPCMessageType.RuntimeAccessAuthorizationReply, new IPCRuntimeAccessAuthorizationReply() { SupervisorID = supervisorID, IsAuthorized = isAuthorized});
        }

        public override void DisconnectFromServer()
        {
            pipeClient.SendMessage(IPCMessageType.DisconnectFromServer, null);            
        }

        public override void OpenRequestAssistance(bool interactive, string requestName, string requestContactInfo, string requestDescription)
        {
            // Stored before the request is sent, so the reply is reported in the requested mode.
            interactiveEditDeviceRequestAssistance = interactive;
            pipeClient.SendMessage(IPCMessageType.DeviceOpenRequestAssistanceRequest, new ECDeviceOpenRequestAssistanceRequest(){RequestName = requestName, RequestContactInfo = requestContactInfo, RequestDescription = requestDescription});        
        }

        /// <summary>
        /// Sends no payload; only the interactive choice is recorded locally.
        /// </summary>
        public override void CloseRequestAssistance(bool interactive)
        {
            interactiveEditDeviceRequestAssistance = interactive;
            pipeClient.SendMessage(IPCMessageType.DeviceCloseRequestAssistanceRequest, null);        
        }

        public override void RequestPasswordChange()
        {
            pipeClient.SendMessage(IPCMessageType.RequestPasswordChange, null);        
        }

        /// <summary>
        /// Three requests are sent in this order; their replies arrive later as separate messages
        /// and are handled independently in PipeClient_MessageReceived.
        /// </summary>
        public override void RequestCurrentStatus()
        {
            pipeClient.SendMessage(IPCMessageType.ServerConnectionRequest, null);
            pipeClient.SendMessage(IPCMessageType.SupervisorsListRequest, null);
            pipeClient.SendMessage(IPCMessageType.RequestAssistanceStatusRequest, null);
        }

        public override void ReloadCertificates()
        {
            pipeClient.SendMessage(IPCMessageType.ReloadCertificates, null);                
        }

        public override void NotifyInternetSharingUpdate(bool adapterListChanged, bool macAddressWhiteListChanged)
        {
            // The two flags tell the service which parts of the internet sharing settings changed;
            // both may be false or true together.
            pipeClient.SendMessage(IPCMessageType.InternetSharingUpdate, new IPCInternetSharingUpdate()
                { 
                    AdapterListChanged = adapterListChanged,
                    MacAddressWhiteListChanged = macAddressWhiteListChanged
                });
        }

        public override void NotifyVPNConfigUpdate()
        {
            pipeClient.SendMessage(IPCMessageType.VPNConfigUpdate, null);                            
        }

        public override void DropSupervisorSession(byte[] supervisorID)
        {
            pipeClient.SendMessage(IPCMessageType.DropSupervisorSession, new IPCDropSupervisorSession() { SupervisorID = supervisorID });
        }

        /// <summary>
        /// Standard dispose pattern: release resources, then suppress finalization since no
        /// finalizer work remains.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize (this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed check makes repeated Dispose calls do nothing after the first.
            if (!disposed) {
                // Set before the join so the ConnectionCheck loop sees it and exits.
                disposed = true;
                if (disposing) {    
                    if (connectionCheck != null) {
                        // The loop sleeps one second between checks, so it normally ends well
                        // inside this five-second limit; if it has not, Join returns anyway and
                        // disposal continues.
                        connectionCheck.Join(5000);
                        connectionCheck = null;
                    }
                    // Handlers are detached before the peer is disposed, so events raised during
                    // its shutdown no longer reach this object.
                    pipeClient.MessageReceived -= PipeClient_MessageReceived;
                    pipeClient.OnDisconnect -= PipeClient_OnDisconnect;
                    pipeClient.OnConnect -= PipeClient_OnConnect;

                    pipeClient.Dispose ();
                }
            }
        }
    }
}
