/*
 * These tests call RequestApi the way the app does, against the server at APP.BaseUrl, which the
 * "server" collection fixture starts when nothing answers there. Stream is the shared helper: it
 * subscribes to Request.StreamMessage only for the length of one MagicChatStream call and returns
 * the pieces in the order they were raised, and RequestTests reuses it. Tests that repoint
 * APP.BaseUrl or write login settings put the old values back in finally blocks. Later tests read
 * the same static fields and settings file.
 */
using ixsator.Api;
using ixsator.Common;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ixsator.Tests
{
    /// <summary>
    /// 按 App、MainWindow、CustomizeAiPage 的调用方式，对着后台的替身
    /// </summary>
    [Collection("server")]
    public class RequestApiTests
    {
        /// <summary>
        /// 像 CustomizeAiPage 那样订阅 StreamMessage，收下每一段
        /// </summary>
        internal static async Task<List<string>> Stream(JObject body)
        {
            var pieces = new List<string>();
            // Kept in a variable so the exact handler that was added can be removed afterwards.
            StreamMessageHandler handler = pieces.Add;
            Request.StreamMessage += handler;
            try
            {
                await RequestApi.MagicChatStream(body);
            }
            finally
            {
                // StreamMessage is static, so a handler left behind would keep collecting pieces
                // from every later test's stream.
                Request.StreamMessage -= handler;
            }
            return pieces;
        }

        [Fact]
        public async Task StartMakeBodyStreamsInPiecesThatJoinToTheReply()
        {
            var body = JObject.Parse("{\"conditions\":[\"有说服力\",\"写一段关于春天的话\"],\"promptId\":\"56\"}");

            var pieces = await Stream(body);

            // The same body is posted straight to "chat" to get the whole reply in one response,
            // so the streamed pieces can be checked against it.
            var whole = await new HttpClient().PostAsync(APP.BaseUrl + "chat", new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
            var reply = await whole.Content.ReadAsStringAsync();
            // More than one piece shows the reply really arrived in parts rather than as a single
            // event.
            Assert.True(pieces.Count > 1);
            Assert.Equal(reply, string.Concat(pieces));
            Assert.Contains("有说服力", reply);
            Assert.Contains("写一段关于春天的话", reply);
        }

        [Fact]
        public async Task ControlAndCouponGiveTheFieldsAppReads()
        {
            var control = await RequestApi.GrayControl(null);
            var coupon = await RequestApi.GetCouponInfo();

            Assert.Equal("0", control["status"].ToString());
            Assert.NotNull(control["TxRecordKey"]);
            Assert.NotNull(control["TxRecordID"]);
            // The value must be two parts joined by "|", and the first part must become an integer
            // once its dots are removed, e.g. "1.2.3" gives 123.
            var newVersionCode = control["newversioncode"].ToString().Split("|");
            Assert.Equal(2, newVersionCode.Length);
            Assert.True(int.TryParse(newVersionCode[0].Replace(".", ""), out _));
            // Indexing [0] throws if the array is empty, and the server sends an empty array when
            // CouponPrice is not configured, so this test also needs that setting.
            Assert.NotEqual("", ((JArray)coupon["coupo"])[0]["price"].ToString());
        }

        [Fact]
        public async Task SendAdviceAnswersAndIsNullWithoutServer()
        {
            var param = new JObject { { "advice", "内容" }, { "contact", "联系方式" }, { "title", "意见反馈" }, { "type", "举报" }, { "url", "" } };

            Assert.NotNull(await RequestApi.SendAdvice(param));

            var baseUrl = APP.BaseUrl;
            // Nothing is expected to listen on port 1, so the request fails and SendAdvice must
            // give null rather than throw.
            APP.BaseUrl = "http://localhost:1/";
            try
            {
                Assert.Null(await RequestApi.SendAdvice(param));
            }
            finally
            {
                APP.BaseUrl = baseUrl;
            }
        }

        [Fact]
        public async Task GetAdCodeSavesTheAnsweredCode()
        {
            // Cleared first so a non-empty value afterwards can only have come from GetAdCode.
            UserInfo.UpdateSettingString("adCode", "");

            await Advertisement.GetAdCode();

            Assert.NotEqual("", UserInfo.GetSettingString("adCode"));
        }

        [Fact]
        public async Task SignedInChatShowsInUsageRecords()
        {
            var user = await RequestApi.Login("13800001111");
            // The userid and sid from the login reply are written to settings, and the later chat
            // and GetRecords calls depend on them for the record to belong to this user.
            UserInfo.UpdateSettingString("userid", user["userid"].ToString());
            UserInfo.UpdateSettingString("sid", user["sid"].ToString());
            try
            {
                await Stream(JObject.Parse("{\"conditions\":[\"周报\",\"整理周会纪要\"],\"promptId\":\"38\"}"));

                var records = (JArray)(await RequestApi.GetRecords())["records"];

                Assert.Contains(records, record => record["promptId"].ToString() == "38");
            }
            finally
            {
                // Cleared again so later tests run signed out.
                UserInfo.UpdateSettingString("userid", "");
                UserInfo.UpdateSettingString("sid", "");
            }
        }

        [Fact]
        public async Task UploadedImageIsServedAtItsUrl()
        {
            var path = Path.Combine(Path.GetTempPath(), "ixsator-report.png");
            var bytes = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
            // The file is written to the temp folder so UploadImage can read it from a real path.
            File.WriteAllBytes(path, bytes);

            var url = (await RequestApi.UploadImage(path))["url"].ToString();

            // The downloaded bytes must equal the written ones exactly, so the server has to store
            // the upload unchanged and serve it at the returned url.
            Assert.Equal(bytes, await new HttpClient().GetByteArrayAsync(url));
        }
    }
}
