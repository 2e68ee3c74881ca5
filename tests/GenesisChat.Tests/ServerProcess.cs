/*
 * Runs GenesisChatServer.exe under mono on a free loopback port with the given password, and
 * blocks until the server prints "Listening." so that no client connects too early. Standard input
 * stays open for console commands such as kick.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// The server stand-in, started as a user starts it, on a free port of 127.0.0.1.
    /// </summary>
    sealed class ServerProcess : IDisposable
    {
        /// <summary>
        /// The port is chosen before the process starts.
        /// </summary>
        public readonly int Port = Ui.FreePort();
        private Process p;

        public ServerProcess(string password = "")
        {
            // The port and the password are passed as two arguments.
            p = Process.Start(new ProcessStartInfo("mono", "GenesisChatServer.exe " + Port + " " + password)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                WorkingDirectory = Application.StartupPath
            });
            ManualResetEvent listening = new ManualResetEvent(false);
            // Output is read on another thread, and only an exact "Listening." line sets the
            // event.
            p.OutputDataReceived += (s, e) => { if (e.Data == "Listening.") listening.Set(); };
            p.BeginOutputReadLine();
            // Waits up to 10 s. If the server never signals, the process is killed and
            // construction fails the test.
            if (!listening.WaitOne(10000))
            {
                p.Kill();
                Assert.Fail("the server stand-in did not start");
            }
        }

        /// <summary>
        /// Types "kick NAME" into the stand-in's console.
        /// </summary>
        public void Kick(string name)
        {
            p.StandardInput.WriteLine("kick " + name);
            p.StandardInput.Flush();
        }

        public void Dispose()
        {
            p.Kill();
            p.Dispose();
        }
    }
}
