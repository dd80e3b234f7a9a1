/*
 * Each method appends a fixed path to APP.BaseUrl and returns Request's task unchanged: six post
 * JSON, UploadImage posts a form and MagicChatStream streams. A null result therefore means no
 * service, a non-2xx status or a reply that is not a JSON object, and every body carries Request's
 * shared identity fields.
 */
using ixsator.Common;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace ixsator.Api
{
    /// <summary>
    /// 后台接口，地址都在 APP.BaseUrl 下
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// 灰度控制：status、TxRecordKey、TxRecordID、newversioncode（"版本|是否强制"）
        /// </summary>
        public static Task<JObject> GrayControl(JObject param)
        {
            // Plain concatenation, so BaseUrl needs a trailing slash: "x/" gives "x/control" but
            // "x" gives "xcontrol".
            return Request.Post(APP.BaseUrl + "control", param);
        }

        /// <summary>
        /// 优惠券：{"coupo":[{"price":...}]}
        /// </summary>
        public static Task<JObject> GetCouponInfo()
        {
            return Request.Post(APP.BaseUrl + "coupon", null);
        }

        /// <summary>
        /// 意见反馈/举报
        /// </summary>
        public static Task<JObject> SendAdvice(JObject param)
        {
            return Request.Post(APP.BaseUrl + "advice", param);
        }

        /// <summary>
        /// AI写作，回复分段经 Request.StreamMessage 送达
        /// </summary>
        public static Task MagicChatStream(JObject param)
        {
            // Completes when the stream ends or fails; the text only reaches StreamMessage
            // handlers, so subscribe before calling.
            return Request.PostStream(APP.BaseUrl + "chat", param);
        }

        /// <summary>
        /// 手机号登录：userid、userName、userImage、telephone、sid、vipstatus、vipendtime、coins
        /// </summary>
        public static Task<JObject> Login(string phone)
        {
            // Only phone is added here; a saved userid and sid from an earlier login are sent as
            // well.
            return Request.Post(APP.BaseUrl + "login", new JObject { { "phone", phone } });
        }

        /// <summary>
        /// 开通会员：paystatus 为 "1" 表示已支付，message 是给用户看的结果
        /// </summary>
        public static Task<JObject> Pay()
        {
            return Request.Post(APP.BaseUrl + "pay", null);
        }

        /// <summary>
        /// 上传图片，返回 {"url":...}
        /// </summary>
        public static Task<JObject> UploadImage(string path)
        {
            return Request.Upload(APP.BaseUrl + "upload", path);
        }

        /// <summary>
        /// 当前用户的使用记录：{"records":[{"time","promptId","content"}]}
        /// </summary>
        public static Task<JObject> GetRecords()
        {
            return Request.Post(APP.BaseUrl + "records", null);
        }
    }
}
