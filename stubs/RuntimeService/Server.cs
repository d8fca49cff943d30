// Part of the Runtime service stand-in (see Program.cs): the Unix socket, the IPC framing and the
// answers to the requests of the command-line tool and the Runtime Helper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Runtime;
using ZENSATIA.Network;
using ZENSATIA.Ubiquity.Network;

namespace RuntimeService
{
    /// <summary>
    /// One connected program. Frames are written under a lock, since replies and commands come
    /// from different threads.
    /// </summary>
    internal class Client
    {
        private readonly Socket socket;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();

        public Client(Socket socket)
        {
            this.socket = socket;
            stream = new NetworkStream(socket, true);
        }

        public void Send(IPCMessageType code, byte[] payload, int extra = 0)
        {
            var message = new IPCMessage { payload = payload };
            message.header.messageCode = code;
            message.header.Extra = extra;
            message.header.payloadSize = payload?.Length ?? 0;
            byte[] raw = IPCProtocol.GetRawMessage(message);
            lock (writeLock)
            {
                try
                {
                    stream.Write(raw, 0, raw.Length);
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>A payload that the other side reads with IPCProtocol.</summary>
        public void SendIPC(IPCMessageType code, object payload) => Send(code, IPCProtocol.WritePayload(payload));

        /// <summary>A payload that the other side reads with Payload2.</summary>
        public void SendPayload2(IPCMessageType code, object payload) => Send(code, Payload2.Write(payload, false));

        /// <summary>Reads one frame; null when the other side has gone.</summary>
        public IPCMessage Read()
        {
            byte[] header = ReadExactly(IPCProtocol.MessageHeaderSize);
            if (header == null)
                return null;
            var message = new IPCMessage { header = IPCProtocol.GetMessageHeader(header) };
            if (message.header.payloadSize > 0)
            {
                message.payload = ReadExactly(message.header.payloadSize);
                if (message.payload == null)
                    return null;
            }
            return message;
        }

        private byte[] ReadExactly(int count)
        {
            byte[] buffer = new byte[count];
            try
            {
                stream.ReadExactly(buffer, 0, count);
                return buffer;
            }
            catch (Exception e) when (e is IOException || e is EndOfStreamException || e is ObjectDisposedException)
            {
                return null;
            }
        }

        public void Close() => stream.Close();
    }

    internal partial class Server
    {
        private readonly string socketPath;
        private readonly ServiceState state;
        private Socket listener;

        public Server(string socketPath, ServiceState state)
        {
            this.socketPath = socketPath;
            this.state = state;
        }

        public void Start()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(socketPath));
            File.Delete(socketPath);
            listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            listener.Bind(new UnixDomainSocketEndPoint(socketPath));
            listener.Listen(16);
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                var client = new Client(listener.Accept());
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(Client client)
        {
            IPCMessage message;
            while ((message = client.Read()) != null)
            {
                try
                {
                    Handle(client, message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error handling " + message.header.messageCode + ": " + e.Message);
                }
            }
            client.Close();
            ClientGone(client);
        }

        private void Handle(Client client, IPCMessage message)
        {
            IPCMessageType code = message.header.messageCode;
            lock (state)
            {
                switch (code)
                {
                    case IPCMessageType.ConnectToServer:
                        Console.WriteLine("<- ConnectToServer");
                        if (state.Status != ConnectionStatus.ConnectedAndValidated)
                            state.Records.Add(new ConnectionRecord { UserName = "server", DeviceName = "this device", ConnectionTime = DateTime.Now });
                        state.Status = ConnectionStatus.ConnectedAndValidated;
                        break;
                    case IPCMessageType.DisconnectFromServer:
                        Console.WriteLine("<- DisconnectFromServer");
                        foreach (ConnectionRecord record in state.Records.Where(r => r.DisconnectionTime == null))
                            record.DisconnectionTime = DateTime.Now;
                        state.Status = ConnectionStatus.Disconnected;
                        break;
                    case IPCMessageType.ServerConnectionRequest:
                        Console.WriteLine("<- ServerConnectionRequest: status " + state.Status);
                        client.SendIPC(IPCMessageType.ServerConnectionReply, new IPCServerConnection
                        {
                            ConnectionStatus = (int)state.Status,
                            Anonymous = state.Anonymous,
                            ID = state.Anonymous ? state.ID : string.Empty,
                            Password = state.Anonymous ? state.Password : string.Empty
                        });
                        break;
                    case IPCMessageType.SupervisorsListRequest:
                        Console.WriteLine("<- SupervisorsListRequest: " + state.Supervisors.Count + " supervisors");
                        client.SendPayload2(IPCMessageType.SupervisorsList, new IPCSupervisorsList
                        {
                            Supervisors = state.Supervisors.Select(name => new IPCSupervisor
                            {
                                GUID = Guid.NewGuid().ToByteArray(),
                                Name = name,
                                PublicIP = string.Empty,
                                ConnectionStatus = SupervisorConnectionStatus.Connected
                            }).ToList()
                        });
                        break;
                    case IPCMessageType.RequestAssistanceStatusRequest:
                        Console.WriteLine("<- RequestAssistanceStatusRequest: open " + state.AssistanceOpen + ", can request " + state.CanRequestAssistance + ", requires info " + state.RequireInfo);
                        // Enabled tells whether a new request can be opened, so it is off while one is open.
                        client.SendPayload2(IPCMessageType.RequestAssistanceIntialValue, new IPCRequestAssistanceNotify { Enabled = !state.AssistanceOpen });
                        client.SendPayload2(IPCMessageType.DeviceCanRequestAssistanceNotify, new ECDeviceCanRequestAssistanceNotify { CanRequestAssistance = state.CanRequestAssistance });
                        client.SendPayload2(IPCMessageType.DeviceRequireInfoForAssistanceRequestNotify, new ECDeviceRequireInfoForAssistanceRequestNotify { RequireInfoForAssistanceRequest = state.RequireInfo });
                        break;
                    case IPCMessageType.DeviceOpenRequestAssistanceRequest:
                        {
                            var request = IPCProtocol.ReadPayload<ECDeviceOpenRequestAssistanceRequest>(message.payload ?? new byte[0]);
                            var result = ECDeviceOpenRequestAssistanceResult.Success;
                            if (!state.CanRequestAssistance)
                                result = ECDeviceOpenRequestAssistanceResult.NotEnabled;
                            else if (state.AssistanceOpen || (state.RequireInfo && new[] { request.RequestName, request.RequestContactInfo, request.RequestDescription }.Any(string.IsNullOrWhiteSpace)))
                                result = ECDeviceOpenRequestAssistanceResult.GenericError;
                            else
                                state.AssistanceOpen = true;
                            Console.WriteLine("<- DeviceOpenRequestAssistanceRequest: name '" + request.RequestName + "', contact '" + request.RequestContactInfo + "', description '" + request.RequestDescription + "' -> " + result);
                            client.SendPayload2(IPCMessageType.DeviceOpenRequestAssistanceReply, new ECDeviceOpenRequestAssistanceReply { Result = result });
                        }
                        break;
                    case IPCMessageType.DeviceCloseRequestAssistanceRequest:
                        {
                            var result = state.AssistanceOpen ? ECDeviceCloseRequestAssistanceResult.Success : ECDeviceCloseRequestAssistanceResult.GenericError;
                            state.AssistanceOpen = false;
                            Console.WriteLine("<- DeviceCloseRequestAssistanceRequest -> " + result);
                            client.SendPayload2(IPCMessageType.DeviceCloseRequestAssistanceReply, new ECDeviceCloseRequestAssistanceReply { Result = result });
                        }
                        break;
                    case IPCMessageType.ConnectionLogsExportRequest:
                        {
                            var request = IPCProtocol.ReadPayload<IPCConnectionLogsExportUIRequest>(message.payload);
                            var result = ExportConnectionLogs(request);
                            Console.WriteLine("<- ConnectionLogsExportRequest: " + request.OutputFile + " from " + request.FromDate + " to " + request.ToDate + " -> " + result);
                            client.SendIPC(IPCMessageType.ConnectionLogsExportReply, new IPCMessageInt { param = (int)result });
                        }
                        break;
                    default:
                        if (!HandleHelperMessage(client, message))
                            Console.WriteLine("<- " + code);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the records whose connection time lies in the range as CSV.
        /// </summary>
        private ECConnectionLogsExportResult ExportConnectionLogs(IPCConnectionLogsExportUIRequest request)
        {
            try
            {
                var lines = new List<string> { "UserName,DeviceName,ConnectionTime,DisconnectionTime" };
                lines.AddRange(state.Records.Where(r => r.ConnectionTime >= request.FromDate && r.ConnectionTime <= request.ToDate).Select(r => r.ToCsv()));
                File.WriteAllLines(request.OutputFile, lines);
                return ECConnectionLogsExportResult.Success;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return ECConnectionLogsExportResult.GenericError;
            }
        }
    }
}
