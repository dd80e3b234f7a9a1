/*
 * These tests check Request's shared behaviour on streaming, threading and failed replies, using a
 * throwaway HttpListener in place of the real server. Against picks a free port and answers
 * exactly one request with a given status. It sends the body as two chunked writes 200 ms apart
 * and points APP.BaseUrl at the listener only while the call runs. StreamFrom combines Against
 * with RequestApiTests.Stream. OneThreadContext imitates a UI thread so the test can see which
 * thread raises StreamMessage.
 */
using ixsator.Api;
using ixsator.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ixsator.Tests
{
    /// <summary>
    /// 请求的公共部分，对着测试自己在 127.0.0.1 上开的服务
    /// </summary>
    public class RequestTests
    {
        /// <summary>
        /// 在 127.0.0.1 上开一个只回答一次的服务，BaseUrl 暂时指向它：以 status 回答，
        /// 回复分两次写出，中间停一下
        /// </summary>
        static async Task<T> Against<T>(int status, byte[] first, byte[] rest, Func<Task<T>> call)
        {
            // Binding to port 0 lets the OS choose a free port, which is read back and released so
            // HttpListener can use it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // The server side runs concurrently and handles only the first request, so the call
            // under test must make exactly one request.
            var serving = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                context.Response.StatusCode = status;
                // Chunked encoding plus the flush and the 200 ms pause make the two parts reach
                // the client as separate reads, which is what produces separate pieces.
                context.Response.SendChunked = true;
                await context.Response.OutputStream.WriteAsync(first);
                await context.Response.OutputStream.FlushAsync();
                await Task.Delay(200);
                await context.Response.OutputStream.WriteAsync(rest);
                context.Response.Close();
            });

            var baseUrl = APP.BaseUrl;
            APP.BaseUrl = $"http://127.0.0.1:{port}/";
            try
            {
                var result = await call();
                // Awaiting the server task makes the response finish before the listener stops,
                // and it surfaces any exception thrown on the server side.
                await serving;
                return result;
            }
            finally
            {
                APP.BaseUrl = baseUrl;
                listener.Stop();
            }
        }

        static Task<List<string>> StreamFrom(int status, byte[] first, byte[] rest)
        {
            return Against(status, first, rest,
                () => RequestApiTests.Stream(new JObject { { "conditions", new JArray("中文") }, { "promptId", "71" } }));
        }

        [Fact]
        public async Task CharacterSplitBetweenPiecesArrivesWhole()
        {
            var bytes = Encoding.UTF8.GetBytes("你好世界");

            // "你" 占 3 个字节，第 4 个字节把 "好" 拆开
            var pieces = await StreamFrom(200, bytes[..4], bytes[4..]);

            // The 4-byte first chunk holds all of "你" plus one byte of "好". Two pieces with the
            // right concatenation mean the first piece is "你" and the dangling byte is held back
            // until the second read completes "好世界".
            Assert.Equal(2, pieces.Count);
            Assert.Equal("你好世界", string.Concat(pieces));
        }

        /// <summary>
        /// 像界面线程那样，在一个线程上依次执行投递过来的续接
        /// </summary>
        class OneThreadContext : SynchronizationContext
        {
            /// <summary>
            /// Holds callbacks posted by awaits until Run's loop executes them on its own thread.
            /// </summary>
            readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add((d, state));
            }

            public void Run(Func<Task> start)
            {
                // Installed on the current thread before start runs, so every await inside it
                // captures this context and posts its continuation back here.
                SetSynchronizationContext(this);
                var task = start();
                // Runs on the default scheduler so that finishing the loop never waits on the loop
                // itself; CompleteAdding lets GetConsumingEnumerable end once the queue is
                // drained.
                task.ContinueWith(_ => queue.CompleteAdding(), TaskScheduler.Default);
                foreach (var (d, state) in queue.GetConsumingEnumerable())
                {
                    d(state);
                }
                SetSynchronizationContext(null);
                // Rethrows any failure of the task on the calling thread after the loop has ended.
                task.GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// CustomizeAiPage 在事件里直接改控件，所以事件要在发起请求的线程上触发
        /// </summary>
        [Fact]
        public void PiecesArriveOnTheCallersThread()
        {
            var threads = new List<int>();
            // Records the managed thread id of each raised piece.
            StreamMessageHandler handler = _ => threads.Add(Environment.CurrentManagedThreadId);
            Request.StreamMessage += handler;
            try
            {
                // Run blocks the test thread and executes posted continuations on it, so pieces
                // raised from those continuations should carry the test thread's id.
                new OneThreadContext().Run(() => StreamFrom(200, Encoding.UTF8.GetBytes("第一段"), Encoding.UTF8.GetBytes("第二段")));
            }
            finally
            {
                Request.StreamMessage -= handler;
            }

            // The two writes should give exactly two events.
            Assert.Equal(2, threads.Count);
            Assert.All(threads, thread => Assert.Equal(Environment.CurrentManagedThreadId, thread));
        }

        [Fact]
        public async Task FailedCallRaisesNothing()
        {
            // With status 500, nothing may be raised even though the body has content.
            var error = await StreamFrom(500, Encoding.UTF8.GetBytes("出错"), Encoding.UTF8.GetBytes("了"));
            Assert.Empty(error);

            var baseUrl = APP.BaseUrl;
            APP.BaseUrl = "http://localhost:1/";
            try
            {
                // An unreachable server must give no pieces, and no exception may escape
                // MagicChatStream.
                Assert.Empty(await RequestApiTests.Stream(new JObject { { "content", "梦见大海" } }));
            }
            finally
            {
                APP.BaseUrl = baseUrl;
            }
        }

        /// <summary>
        /// App 和 MainWindow 只判断 null：出错的状态码和不是 JSON 的回复都要得到 null
        /// </summary>
        [Fact]
        public async Task ReplyIsNullOnErrorStatusOrBadJson()
        {
            // Joined, the two parts form {"status":"0"}. The successful case at the end therefore
            // shows that the reply is read in full before it is parsed.
            var json = Encoding.UTF8.GetBytes("{\"status\":");
            var rest = Encoding.UTF8.GetBytes("\"0\"}");

            Assert.Null(await Against(500, json, rest, () => RequestApi.SendAdvice(new JObject())));
            // A 200 reply whose body is not JSON must give null, just like an error status.
            Assert.Null(await Against(200, Encoding.UTF8.GetBytes("<html>"), Encoding.UTF8.GetBytes("</html>"), RequestApi.GetCouponInfo));
            Assert.NotNull(await Against(200, json, rest, () => RequestApi.GrayControl(null)));
        }
    }
}
