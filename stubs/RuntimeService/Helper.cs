// Part of the Runtime service stand-in (see Program.cs): the Runtime Helper's side, and the
// commands read from standard input.
using System;
using System.IO;
using Runtime;
using ZENSATIA.Ubiquity.Network;

namespace RuntimeService
{
    internal partial class Server
    {
        /// <summary>The Runtime Helper that announced itself, if one is connected.</summary>
        public Client Helper;

        /// <summary>Where the screen assembled from the frames is written, as a PPM image.</summary>
        public string ImagePath = "screen.ppm";

        private byte[] screen = new byte[0];
        private int screenWidth, screenHeight;

        /// <summary>The sequence number of the last frame received, sent back with each refresh command.</summary>
        public int LastSequence;

        private bool HandleHelperMessage(Client client, IPCMessage message)
        {
            switch (message.header.messageCode)
            {
                case IPCMessageType.RuntimeHelperStarted:
                    Console.WriteLine("<- RuntimeHelperStarted");
                    Helper = client;
                    client.SendIPC(IPCMessageType.RuntimeHelperStartedReply, new IPCMessageInt { param = 0 });
                    return true;
                case IPCMessageType.StartScreenRefreshReply:
                    {
                        var reply = IPCProtocol.ReadPayload<IPCReplyScreenRefresh>(message.payload);
                        Console.WriteLine("<- StartScreenRefreshReply: result " + reply.Result + ", " + reply.ScreenWidth + "x" + reply.ScreenHeight + ", " + reply.ScreenDepthBytes
                            + " bytes a pixel, encoding " + reply.AgreedEncoding + ", display " + reply.SelectedDisplay + " of " + reply.DisplayCount + ", primary " + reply.PrimaryDisplay);
                        if (reply.ScreenWidth != screenWidth || reply.ScreenHeight != screenHeight)
                        {
                            screenWidth = reply.ScreenWidth;
                            screenHeight = reply.ScreenHeight;
                            screen = new byte[screenWidth * screenHeight * 4];
                        }
                    }
                    return true;
                case IPCMessageType.ScreenBulkRefresh:
                    {
                        var frame = Payload2.Read<ECScreenBulkRefresh>(message.payload);
                        LastSequence = frame.SequenceNumber;
                        foreach (ECScreenRefreshChunk chunk in frame.ScreenChunks)
                        {
                            for (int row = 0; row < chunk.Height && chunk.Y + row < screenHeight; row++)
                            {
                                int width = Math.Min(chunk.Width, screenWidth - chunk.X);
                                if (width > 0)
                                    Buffer.BlockCopy(chunk.Payload, row * chunk.Width * 4, screen, ((chunk.Y + row) * screenWidth + chunk.X) * 4, width * 4);
                            }
                        }
                        WriteImage();
                        Console.WriteLine("<- ScreenBulkRefresh #" + frame.SequenceNumber + ": " + frame.ScreenChunks.Count + " chunks, encoding " + frame.Encoding + ", written to " + ImagePath);
                    }
                    return true;
                case IPCMessageType.MouseInputSync:
                    {
                        var sync = IPCProtocol.ReadPayload<IPCMouseSync>(message.payload);
                        Console.WriteLine("<- MouseInputSync: " + sync.X + "," + sync.Y + " cursor " + sync.Cursor);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>The raw B, G, R, unused pixels as a binary PPM (P6) image.</summary>
        private void WriteImage()
        {
            byte[] header = System.Text.Encoding.ASCII.GetBytes("P6\n" + screenWidth + " " + screenHeight + "\n255\n");
            byte[] rgb = new byte[screenWidth * screenHeight * 3];
            for (int i = 0, j = 0; i < rgb.Length; i += 3, j += 4)
            {
                rgb[i] = screen[j + 2];
                rgb[i + 1] = screen[j + 1];
                rgb[i + 2] = screen[j];
            }
            string temporary = ImagePath + ".tmp";
            using (var file = File.Create(temporary))
            {
                file.Write(header, 0, header.Length);
                file.Write(rgb, 0, rgb.Length);
            }
            File.Move(temporary, ImagePath, true);
        }

        private void ClientGone(Client client)
        {
            if (Helper == client)
            {
                Helper = null;
                Console.WriteLine("Runtime Helper disconnected");
            }
        }
    }

    internal class Commands
    {
        private readonly Server server;

        public Commands(Server server)
        {
            this.server = server;
        }

        /// <summary>
        /// Runs the commands typed on standard input, one a line; at its end the service goes on
        /// serving until it is stopped.
        /// </summary>
        public void ReadStandardInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                if (words[0] == "exit")
                    return;
                try
                {
                    Run(words);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + line + " (" + e.Message + ")");
                }
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public const string Help = @"Commands for the Runtime Helper, one a line:
  run | full | pause | stop    screen refresh: run, run with a full refresh, pause, stop
  display <n>                  share monitor n, or -1 for all of them
  move <x> <y>                 pointer to a point of the shared view
  click|down|up left|right <x> <y>   button click, press or release there
  wheel <x> <y>                the wheel one notch there
  key <vk> [down|up]           a Windows virtual-key code (e.g. 65 = A), pressed and released unless down or up is given
  type <text>                  letters, digits and spaces, as key presses
  cad                          Ctrl+Alt+Del
  filter on|off                hold back the display's local input, or let it through
  quit                         QuitRuntimeHelper
  event                        signal the quit event
  exit                         end the stand-in";

        private void Run(string[] words)
        {
            if (words[0] == "help")
            {
                Console.WriteLine(Help);
                return;
            }
            if (words[0] == "event")
            {
                using (var quitEvent = new PosixSemaphore("Global\\UbiquityRuntimeEvent", false))
                    quitEvent.Post();
                Console.WriteLine("-> quit event signalled");
                return;
            }
            Client helper = server.Helper;
            if (helper == null)
            {
                Console.WriteLine("No Runtime Helper is connected");
                return;
            }
            switch (words[0])
            {
                case "run": Refresh(helper, ScreenRefreshStatus.Run, false); break;
                case "full": Refresh(helper, ScreenRefreshStatus.Run, true); break;
                case "pause": Refresh(helper, ScreenRefreshStatus.Pause, false); break;
                case "stop": Refresh(helper, ScreenRefreshStatus.Stopped, false); break;
                case "display": helper.SendIPC(IPCMessageType.SelectDisplay, new IPCSelectDisplay { SelectedDisplay = int.Parse(words[1]) }); break;
                case "quit": helper.Send(IPCMessageType.QuitRuntimeHelper, null); break;
                case "move": Mouse(helper, MouseMessageCode.Move, words[1], words[2]); break;
                case "wheel": Mouse(helper, MouseMessageCode.Wheel, words[1], words[2]); break;
                case "click":
                case "down":
                case "up":
                    {
                        bool left = words[1] == "left";
                        if (words[0] != "up")
                            Mouse(helper, left ? MouseMessageCode.LBDown : MouseMessageCode.RBDown, words[2], words[3]);
                        if (words[0] != "down")
                            Mouse(helper, left ? MouseMessageCode.LBUp : MouseMessageCode.RBUp, words[2], words[3]);
                    }
                    break;
                case "key":
                    {
                        int key = int.Parse(words[1]);
                        if (words.Length < 3 || words[2] == "down")
                            helper.SendIPC(IPCMessageType.KeyMessage, new IPCKeyInput { IsDown = true, KeyCode = key });
                        if (words.Length < 3 || words[2] == "up")
                            helper.SendIPC(IPCMessageType.KeyMessage, new IPCKeyInput { IsDown = false, KeyCode = key });
                    }
                    break;
                case "type":
                    foreach (char c in string.Join(" ", words, 1, words.Length - 1).ToUpperInvariant())
                    {
                        helper.SendIPC(IPCMessageType.KeyMessage, new IPCKeyInput { IsDown = true, KeyCode = c });
                        helper.SendIPC(IPCMessageType.KeyMessage, new IPCKeyInput { IsDown = false, KeyCode = c });
                    }
                    break;
                case "cad": helper.Send(IPCMessageType.SendCAD, null); break;
                case "filter": helper.SendIPC(IPCMessageType.FilterInputRequest, new IPCMessageInt { param = words[1] == "on" ? 1 : 0 }); break;
                default: Console.WriteLine("? " + string.Join(" ", words) + " (help lists the commands)"); return;
            }
            Console.WriteLine("-> " + string.Join(" ", words));
        }

        private void Refresh(Client helper, ScreenRefreshStatus command, bool full)
        {
            helper.SendIPC(IPCMessageType.StartScreenRefreshRequest, new IPCScreenRefreshControl
            {
                SupervisorID = new byte[] { 1, 2, 3, 4 },
                Command = command,
                Version = 2,
                PreferredEncoding = 0,
                SentSeq = server.LastSequence,
                FullRefresh = full
            });
        }

        private static void Mouse(Client helper, MouseMessageCode code, string x, string y)
        {
            helper.SendIPC(IPCMessageType.MouseMessage, new IPCMouseInput { MsgCode = (int)code, X = int.Parse(x), Y = int.Parse(y) });
        }
    }
}
