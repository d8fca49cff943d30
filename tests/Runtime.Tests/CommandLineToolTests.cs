/*
 * Runs the command-line tool's handler in-process against a StandIn service and checks each job by
 * its exit code and trimmed console output. Run swaps Console.Out for a StringWriter around one
 * Execute call and restores it afterwards, so each call sees only its own printing. Most tests
 * open a StandIn with flags that preset the service state, then make several Run calls in
 * sequence, so a later call sees what an earlier one changed. Queries print text such as 0 or 1,
 * while failures show up as nonzero exit codes that match the result enums.
 */
using System;
using System.IO;
using Xunit;

namespace Runtime.Tests
{
    /// <summary>
    /// The command-line tool's jobs, each through the handler as Main builds it, over the socket to
    /// the Runtime service stand-in.
    /// </summary>
    public class CommandLineToolTests
    {
        /// <summary>Runs the tool in this process; returns its exit code and what it printed.</summary>
        private static (int Code, string Output) Run(params string[] args)
        {
            // The real console writer is kept so the finally block can put it back even when
            // Execute throws; otherwise later tests would print into a discarded StringWriter.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // A new proxy and handler are built for each call, so the service alone keeps
                // state between calls. Output is trimmed, so a job that prints nothing compares
                // equal to an empty string.
                int code = new CommandLineArgumentHandler(RuntimeProxyFactory.MakeRuntimeProxy()).Execute(args);
                return (code, output.ToString().Trim());
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void ConnectMakesTheServiceConnected()
        {
            using (new StandIn())
            {
                Assert.Equal((0, "0"), Run("--remoteAccessServiceConnected"));
                Assert.Equal((0, ""), Run("--connect"));
                Assert.Equal((0, "1"), Run("--remoteAccessServiceConnected"));
            }
        }

        [Fact]
        public void DisconnectMakesTheServiceDisconnected()
        {
            using (new StandIn("--connected"))
            {
                Assert.Equal((0, ""), Run("--disconnect"));
                Assert.Equal((0, "0"), Run("--remoteAccessServiceConnected"));
            }
        }

        [Fact]
        public void AnonymousIDIsIdCommaPassword()
        {
            // The id and password are joined by a comma, so 424242 and 0123 print as 424242,0123,
            // with the leading zero kept.
            using (new StandIn("--connected", "--id", "424242", "--password", "0123"))
                Assert.Equal((0, "424242,0123"), Run("--getAnonymousID"));
        }

        [Fact]
        public void ConnectedWithoutValidationCountsAsConnected()
        {
            // Status 2 without --connected still reports connected;
            // AssistanceAndAnonymousIDNeedAValidatedServer shows that this status is not enough
            // for assistance or the anonymous ID.
            using (new StandIn("--status", "2"))
                Assert.Equal((0, "1"), Run("--remoteAccessServiceConnected"));
        }

        [Fact]
        public void SessionCountIsTheSupervisorCount()
        {
            using (new StandIn("--supervisor", "alice", "--supervisor", "bob"))
                Assert.Equal((0, "2"), Run("--remoteAccessSessionCount"));
        }

        [Fact]
        public void ExportWritesTheRecordsInTheRange()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Two records are preset, one inside the requested range and one outside it, so the
            // export must keep only the first.
            using (new StandIn("--log", "alice,pump-1,2024-03-07 10:00,2024-03-07 11:00", "--log", "bob,pump-2,2024-04-02 09:00,2024-04-02 09:30"))
            {
                Assert.Equal((0, ""), Run("--exportConnectionLog", "--fromDate", "2024/3/1", "--toDate", "2024/3/31", "--outputDirectory", dir));
                // The file name carries a timestamp, so it is found by pattern, and exactly one
                // match is required.
                string[] files = Directory.GetFiles(dir, "ConnectionLog_*.csv");
                string csv = File.ReadAllText(Assert.Single(files));
                Assert.Contains("alice,pump-1,2024-03-07 10:00:00,2024-03-07 11:00:00", csv);
                Assert.DoesNotContain("bob", csv);
            }
        }

        [Fact]
        public void CanRequestAssistanceFollowsTheService()
        {
            using (new StandIn("--connected", "--can-request"))
                Assert.Equal((0, "1"), Run("--canRequestAssistance"));
        }

        [Fact]
        public void AnOpenRequestHasStatusOne()
        {
            using (new StandIn("--connected", "--open"))
                Assert.Equal((0, "1"), Run("--getRequestAssistanceStatus"));
        }

        [Fact]
        public void RequestAssistanceWithInfoOpensARequest()
        {
            using (var service = new StandIn("--connected", "--can-request", "--require-info"))
            {
                Assert.Equal((0, "0"), Run("--getRequestAssistanceStatus"));
                Assert.Equal((0, ""), Run("--requestAssistance", "--name", "Ann", "--contact", "ann@example.org", "--description", "pump stuck"));
                Assert.Contains("name 'Ann', contact 'ann@example.org', description 'pump stuck'", service.Output);
                Assert.Equal((0, "1"), Run("--getRequestAssistanceStatus"));
            }
        }

        [Fact]
        public void CloseAssistanceClosesTheRequest()
        {
            using (new StandIn("--connected", "--open"))
            {
                Assert.Equal((0, ""), Run("--closeAssistance"));
                Assert.Equal((0, "0"), Run("--getRequestAssistanceStatus"));
                // Closing when no request is open exits with code 3.
                Assert.Equal((3, ""), Run("--closeAssistance"));
            }
        }

        [Fact]
        public void HelpVersionAndAWrongCommandLine()
        {
            var help = Run("--help");
            Assert.Equal(0, help.Code);
            Assert.Contains("--exportConnectionLog --fromDate <fromDate> --toDate <toDate> --outputDirectory <outputDirectory>", help.Output);
            Assert.Contains("Options:", help.Output);
            Assert.Equal((0, RuntimeCommon.Version), Run("-v"));
            // An export that lacks one of its required options exits with code 1 and prints usage
            // instead of running.
            var wrong = Run("--exportConnectionLog", "--fromDate", "2024/3/1");
            Assert.Equal(1, wrong.Code);
            Assert.StartsWith("Usage:", wrong.Output);
            Assert.Equal(1, Run("--connect", "--disconnect").Code);
        }

        [Fact]
        public void WithoutTheServiceQueriesCannotReachTheRuntime()
        {
            // No StandIn runs here, and the socket file that IPCPeer derives from this pipe name
            // is deleted, so the query has nothing to connect to.
            File.Delete(new IPCPeer { PipeName = "\\\\.\\pipe\\" + LocalizationResources.AppResources.RuntimeAppName }.UnixSocketName);
            Assert.Equal(((int)IsConnectedToAccessServerResult.UnableToConnectToRuntime, ""), Run("--remoteAccessServiceConnected"));
        }

        [Fact]
        public void AssistanceAndAnonymousIDNeedAValidatedServer()
        {
            using (new StandIn("--status", "2", "--can-request"))
            {
                // With status 2 the service counts as connected but not validated, so both jobs
                // return NotConnectedToServer even though --can-request is set.
                Assert.Equal(((int)GetAnonymousIDResult.NotConnectedToServer, ""), Run("--getAnonymousID"));
                Assert.Equal(((int)RequestAssistanceResult.NotConnectedToServer, ""), Run("--requestAssistance"));
            }
        }

        [Fact]
        public void ARegisteredDeviceHasNoAnonymousID()
        {
            using (new StandIn("--connected", "--registered"))
                Assert.Equal(((int)GetAnonymousIDResult.DeviceAlreadyRegistered, ""), Run("--getAnonymousID"));
        }

        [Fact]
        public void RequestWithoutRequiredInfoIsRefused()
        {
            using (var service = new StandIn("--connected", "--can-request", "--require-info"))
            {
                Assert.Equal(((int)RequestAssistanceResult.CannotRequestAssistance, ""), Run("--requestAssistance"));
                Assert.DoesNotContain("DeviceOpenRequestAssistanceRequest", service.Output);
            }
        }

        [Fact]
        public void ExportToAMissingDirectoryFails()
        {
            using (var service = new StandIn())
            {
                // The directory is checked before any request goes out, so a missing directory
                // gives ExportFailed and no export request reaches the service.
                Assert.Equal(((int)ExportConnectionLogResult.ExportFailed, ""), Run("--exportConnectionLog", "--fromDate", "2024/3/1", "--toDate", "2024/3/31", "--outputDirectory", "/no/such/dir"));
                Assert.DoesNotContain("ConnectionLogsExportRequest", service.Output);
            }
        }
    }
}
