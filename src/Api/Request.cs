/*
 * Every backend call goes through one shared HttpClient with a body built by Body from the
 * caller's JObject plus appId, machineId, userid and sid, read from APP and settings at call time.
 * Post and Upload turn every failure into null through Read and a catch-all. PostStream returns no
 * value and instead raises StreamMessage with each decoded text chunk.
 */
using ixsator.Common;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace ixsator.Api
{
    public delegate void StreamMessageHandler(string message);

    /// <summary>
    /// 与后台通讯的公共部分。每个请求都带上 appId、machineId、userid 和 sid；
    /// 回复是 JObject，没有服务、状态码出错或不是 JSON 时为 null
    /// </summary>
    public class Request
    {
        /// <summary>
        /// 流式回复每读到一段触发一次，在调用方的线程上
        /// </summary>
        public static event StreamMessageHandler StreamMessage;

        static readonly HttpClient client = new HttpClient();

        static JObject Body(JObject param)
        {
            // Deep copy so the caller's param is never changed; the four fields below then
            // overwrite any same-named keys it has.
            var body = param == null ? new JObject() : (JObject)param.DeepClone();
            body["appId"] = APP.AppId;
            body["machineId"] = APP.MachineId;
            body["userid"] = UserInfo.GetSettingString("userid");
            body["sid"] = UserInfo.GetSettingString("sid");
            return body;
        }

        static StringContent Json(JObject param)
        {
            return new StringContent(Body(param).ToString(), Encoding.UTF8, "application/json");
        }

        static async Task<JObject> Read(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            // Parse throws when the body is not a JSON object, a JSON array included; Post and
            // Upload turn that into null.
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        public static async Task<JObject> Post(string url, JObject param)
        {
            try
            {
                using (var response = await client.PostAsync(url, Json(param)))
                {
                    return await Read(response);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 以表单上传一个文件，公共字段作为表单字段
        /// </summary>
        public static async Task<JObject> Upload(string url, string path)
        {
            try
            {
                var form = new MultipartFormDataContent();
                foreach (var field in Body(null))
                {
                    form.Add(new StringContent(field.Value.ToString()), field.Key);
                }
                // The whole file is read into memory first; a missing file throws here and gives
                // null.
                form.Add(new ByteArrayContent(File.ReadAllBytes(path)), "file", Path.GetFileName(path));
                using (var response = await client.PostAsync(url, form))
                {
                    return await Read(response);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 边读边把回复交给 StreamMessage。续接在调用方的上下文上，所以界面线程发起时
        /// 事件也在界面线程触发；一个汉字被拆在两段之间时由 decoder 接上
        /// </summary>
        public static async Task PostStream(string url, JObject param)
        {
            // Only connection, I/O and cancellation exceptions are swallowed, timeouts included;
            // other types, such as an InvalidOperationException from a StreamMessage handler,
            // reach the caller.
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = Json(param) };
                // Returns once the headers arrive, so chunks can be read while the server is still
                // writing.
                using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return;
                    }
                    var stream = await response.Content.ReadAsStreamAsync();
                    // One decoder spans all reads and holds back the first bytes of a character
                    // split between reads, e.g. a 3-byte character arriving as 2 + 1 is emitted
                    // whole with the second read.
                    var decoder = Encoding.UTF8.GetDecoder();
                    var bytes = new byte[1024];
                    var chars = new char[Encoding.UTF8.GetMaxCharCount(bytes.Length)];
                    int n;
                    while ((n = await stream.ReadAsync(bytes, 0, bytes.Length)) > 0)
                    {
                        int count = decoder.GetChars(bytes, 0, n, chars, 0);
                        // The count is 0 when a read held only part of a character, so no empty
                        // event fires.
                        if (count > 0)
                        {
                            StreamMessage?.Invoke(new string(chars, 0, count));
                        }
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException || e is TaskCanceledException)
            {
                // 没有服务或连接中断：不再触发事件
            }
        }
    }
}
