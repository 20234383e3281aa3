/*
 * Starts a Python stub script from the nearest stubs folder above the test binaries, passing the
 * port and then the extra arguments. It returns once the port accepts a TCP connection, and
 * Dispose kills the process and waits for it to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SEC.Tests
{
    /// <summary>
    /// 启动stubs/下的替身服务，等其端口可连接，结束时关闭
    /// </summary>
    public class StubServer : IDisposable
    {
        private Process process;

        public StubServer(string s_script, int i_port, string s_args)
        {
            string s_dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up one folder at a time until a folder containing stubs is found.
            while (!Directory.Exists(Path.Combine(s_dir, "stubs")))
            {
                s_dir = Path.GetDirectoryName(s_dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            // The arguments are port then s_args joined by spaces, for example the port followed
            // by the database path and password for secservice.py.
            ProcessStartInfo psi = new ProcessStartInfo("python3", Path.Combine(s_dir, "stubs", s_script) + " " + i_port + " " + s_args);
            psi.UseShellExecute = false;
            process = Process.Start(psi);
            // Tries up to 100 times, 100 ms apart, for about 10 seconds, then throws with the
            // script name and port.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", i_port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception(s_script + " did not start on port " + i_port);
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }
}
