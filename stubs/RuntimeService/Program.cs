// Stand-in for the Runtime service, the host program that the command-line tool and the Runtime
// Helper talk to; the real one is not part of this project. It listens on the same Unix socket,
// speaks the project's IPC framing, keeps its own state (set from its command line) and answers
// from it, and prints every message it gets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LocalizationResources;
using Runtime;
using ZENSATIA.Network;

namespace RuntimeService
{
    internal static class Program
    {
        const string Usage = @"Usage: runtime-service-standin [options]
  --connected                 start connected to the server (and validated)
  --status <n>                start with this ConnectionStatus (0-6, e.g. 2 = connected, not validated)
  --registered                the device is registered, so it has no anonymous ID
  --id <id> --password <pw>   the anonymous ID and password (default 123456 and 7890)
  --supervisor <name>         a supervisor connected to the device (repeatable)
  --can-request               the device can request assistance
  --require-info              a request for assistance needs name, contact and description
  --open                      a request for assistance is already open
  --log <user,device,from,to> a connection record, times as yyyy-MM-dd HH:mm (repeatable)
  --socket <path>             listen here instead of the Runtime's socket path
  --image <path>              where the screen the Runtime Helper shares is written (default screen.ppm)

" + Commands.Help;

        static int Main(string[] args)
        {
            var state = new ServiceState();
            string imagePath = "screen.ppm";
            string socketPath = new IPCPeer { PipeName = "\\\\.\\pipe\\" + AppResources.RuntimeAppName }.UnixSocketName;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--connected": state.Status = ConnectionStatus.ConnectedAndValidated; break;
                        case "--status": state.Status = (ConnectionStatus)int.Parse(args[++i]); break;
                        case "--registered": state.Anonymous = false; break;
                        case "--id": state.ID = args[++i]; break;
                        case "--password": state.Password = args[++i]; break;
                        case "--supervisor": state.Supervisors.Add(args[++i]); break;
                        case "--can-request": state.CanRequestAssistance = true; break;
                        case "--require-info": state.RequireInfo = true; break;
                        case "--open": state.AssistanceOpen = true; break;
                        case "--log": state.Records.Add(ConnectionRecord.Parse(args[++i])); break;
                        case "--socket": socketPath = args[++i]; break;
                        case "--image": imagePath = args[++i]; break;
                        case "--help": Console.WriteLine(Usage); return 0;
                        default: throw new ArgumentException("unknown option " + args[i]);
                    }
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var server = new Server(socketPath, state) { ImagePath = imagePath };
            server.Start();
            Console.WriteLine("Listening on " + socketPath);
            new Commands(server).ReadStandardInput();
            return 0;
        }
    }

    /// <summary>
    /// One connection record, as the CSV export writes it.
    /// </summary>
    internal class ConnectionRecord
    {
        public string UserName;
        public string DeviceName;
        public DateTime ConnectionTime;
        public DateTime? DisconnectionTime;

        const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public static ConnectionRecord Parse(string text)
        {
            string[] parts = text.Split(',');
            if (parts.Length != 4)
                throw new FormatException("a record is user,device,from,to: " + text);
            return new ConnectionRecord
            {
                UserName = parts[0],
                DeviceName = parts[1],
                ConnectionTime = DateTime.Parse(parts[2], CultureInfo.InvariantCulture),
                DisconnectionTime = DateTime.Parse(parts[3], CultureInfo.InvariantCulture)
            };
        }

        public string ToCsv()
        {
            return string.Join(",", UserName, DeviceName, ConnectionTime.ToString(TimeFormat, CultureInfo.InvariantCulture),
                DisconnectionTime?.ToString(TimeFormat, CultureInfo.InvariantCulture) ?? string.Empty);
        }
    }

    internal class ServiceState
    {
        public ConnectionStatus Status = ConnectionStatus.Disconnected;
        public bool Anonymous = true;
        public string ID = "123456";
        public string Password = "7890";
        public List<string> Supervisors = new List<string>();
        public bool CanRequestAssistance;
        public bool RequireInfo;
        public bool AssistanceOpen;
        public List<ConnectionRecord> Records = new List<ConnectionRecord>();
    }
}
