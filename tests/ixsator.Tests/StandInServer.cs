/*
 * This fixture makes sure a server answers at the BaseUrl setting. If nothing accepts a TCP
 * connection there, it walks up from the output folder to the first one containing stubs/Server
 * and starts that project with dotnet run, bound to the same scheme, host and port. It then waits
 * for the server to answer. ServerCollection shares one instance across the "server" collection,
 * and Dispose stops the process only if this fixture started it.
 */
using ixsator.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// 测试共用设置文件和 APP 的静态字段，所以一个一个地跑
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ixsator.Tests
{
    /// <summary>
    /// 设置 BaseUrl 上没有服务时，启动 stubs/Server（后台的替身），测试完再关掉
    /// </summary>
    public class StandInServer : IDisposable
    {
        readonly Process process;

        public StandInServer()
        {
            var uri = new Uri(UserInfo.GetSettingString("BaseUrl"));
            if (Answers(uri))
            {
                return;
            }
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "Server")))
            {
                dir = dir.Parent;
            }
            var project = Path.Combine(dir.FullName, "stubs", "Server");
            process = Process.Start(new ProcessStartInfo("dotnet", $"run --project \"{project}\" --urls {uri.GetLeftPart(UriPartial.Authority)}"));
            // The loop waits at most 600 × 200 ms, about two minutes. If the server still does not
            // answer, the constructor returns anyway and the tests then fail when they connect.
            for (int i = 0; i < 600 && !Answers(uri); i++)
            {
                Thread.Sleep(200);
            }
        }

        static bool Answers(Uri uri)
        {
            try
            {
                // Any accepted TCP connection counts as answering; no HTTP request is made.
                using (new TcpClient(uri.Host, uri.Port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            // process is null when a server was already running, so that server is left alone.
            // Kill(true) also ends child processes started by dotnet run.
            process?.Kill(true);
        }
    }

    /// <summary>
    /// xUnit creates the StandInServer once for all tests marked [Collection("server")] and
    /// disposes it after they finish.
    /// </summary>
    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<StandInServer>
    {
    }
}
