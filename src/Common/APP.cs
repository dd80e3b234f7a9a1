/*
 * All fields are public, static and writable, so any code can read or replace them at run time;
 * MachineId, Coupon, the TxRecord values and Coins start as "" or "0" until assigned. BaseUrl and
 * the four advertisement URLs are computed once, when APP is first used.
 */
namespace ixsator.Common
{
    /// <summary>
    /// 全局配置。默认是 winaiw 这个品牌的值，App.GetMachineId 按渠道覆盖；
    /// 后台地址取设置 BaseUrl
    /// </summary>
    public class APP
    {
        public static string AppId = "winaiw";
        public static string AppName = "AI写作神器"; //应用名
        public static string WebAIWrite = "https://www.aiwrite.example/";
        public static string WXLoginUrl = "www.aiwrite.example";
        public static string WXAppId = "YOUR_WX_APP_ID";
        public static string WXAppKey = "YOUR_WX_APP_KEY";
        public static string KefuImage = "https://assets.example/qrCode/win_aiwrite_small.jpg";//客服二维码
        public static string SmallImage = "/Assets/Images/applets1.png";//小程序的名字所对应的二维码
        public static string LogoImage = "/Assets/Images/logo1.png";//对应的Logo图片
        /// <summary>
        /// Read from settings.json once; a missing setting gives "", which leaves the URLs below as
        /// bare paths.
        /// </summary>
        public static string BaseUrl = UserInfo.GetSettingString("BaseUrl");
        /// <summary>
        /// Static initializers run in source order, so these must stay below BaseUrl or they would
        /// see null and hold only the path; a later assignment to BaseUrl does not update them.
        /// </summary>
        public static string BaseUrl_advertisement = BaseUrl + "bizad/ad/aiwBd/adEvent";
        public static string BaseUrl_advertisement2 = BaseUrl + "bizad/ad/aiwBd2/adEvent";
        public static string BaseUrl_advertisement3 = BaseUrl + "bizad/ad/aiwBd3/adEvent";
        public static string BaseUrl_advertisement4 = BaseUrl + "bizad/ad/aiwBd4/adEvent";
        public static string CompanyName = "ixsator";//对应的渠道包名字简称
        public static string Sha1 = "YOUR_SHA1_KEY";//Sha1编码
        public static string Df = "";
        public static string MachineId = "";
        /// <summary>
        /// 优惠券价格，空表示没有优惠券
        /// </summary>
        public static string Coupon = "";
        public static string TxRecordKey = "";
        public static string TxRecordID = "";
        /// <summary>
        /// 应用市场：0 官网，1 360，2 华为，3 联想，4 金山，5 其他
        /// </summary>
        public static string DifferentMarket = "0";
        public static string ShowType = "";
        /// <summary>
        /// 试用次数，登录时由后台给出
        /// </summary>
        public static string Coins = "0";
    }
}
