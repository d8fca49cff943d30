// Part of the Runtime service stand-in (see Program.cs): the Runtime Helper's side, and the
// commands read from standard input.
using System;
using Runtime;
using ZENSATIA.Ubiquity.Network;

namespace RuntimeService
{
    internal partial class Server
    {
        /// <summary>The Runtime Helper that announced itself, if one is connected.</summary>
        public Client Helper;

        private bool HandleHelperMessage(Client client, IPCMessage message)
        {
            switch (message.header.messageCode)
            {
                case IPCMessageType.RuntimeHelperStarted:
                    Console.WriteLine("<- RuntimeHelperStarted");
                    Helper = client;
                    client.SendIPC(IPCMessageType.RuntimeHelperStartedReply, new IPCMessageInt { param = 0 });
                    return true;
            }
            return false;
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
                if (line.Trim() == "exit")
                    return;
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
