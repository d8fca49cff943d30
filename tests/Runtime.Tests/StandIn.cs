using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

// The programs share one socket path, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Runtime.Tests
{
    /// <summary>
    /// Runs the Runtime service stand-in (stubs/RuntimeService) for one test.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly StringWriter output = new StringWriter();
        private bool disposed;

        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "Runtime.slnx")))
                    dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>Debug or Release, as this test assembly was built.</summary>
        public static string Configuration => new DirectoryInfo(Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory)).Parent.Name;

        public StandIn(params string[] args)
        {
            string dll = Path.Combine(RepositoryRoot, "stubs/RuntimeService/bin", Configuration, "net10.0/runtime-service-standin.dll");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            info.ArgumentList.Add(dll);
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            process = Process.Start(info);
            var listening = new ManualResetEventSlim();
            process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null) return;
                lock (output) output.WriteLine(e.Data);
                if (e.Data.StartsWith("Listening on")) listening.Set();
            };
            process.BeginOutputReadLine();
            Assert.True(listening.Wait(10000), "the stand-in did not start");
        }

        /// <summary>What the stand-in printed so far.</summary>
        public string Output
        {
            get { lock (output) return output.ToString(); }
        }

        /// <summary>Types a command line into the stand-in.</summary>
        public void Command(string line)
        {
            process.StandardInput.WriteLine(line);
            process.StandardInput.Flush();
        }

        /// <summary>Waits until the stand-in has printed a line that contains the text.</summary>
        public bool WaitFor(string text, int timeout = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!Output.Contains(text))
            {
                if (watch.ElapsedMilliseconds > timeout)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
