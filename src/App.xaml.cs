/*
 * Runs the application's startup sequence. It first applies per-channel branding, links and ad
 * endpoints keyed on APP.AppId and derives a device ID. It then records the public IP and starts
 * async requests for update control and coupon price, which finish after OnStartup returns.
 * Results go into static APP fields and are persisted through UserInfo.UpdateSettingString. A
 * dispatcher exception handler logs UI errors and keeps the process alive, and ad codes are
 * requested last.
 */
using ixsator.Api;
using ixsator.Common;
using ixsator.Utils;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;

namespace ixsator
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        /// <summary>
        /// Order matters: GetMachineId runs first, so channel fields and APP.MachineId are set
        /// before any later step runs. GetControl and GetCoupon are async void, so each returns at
        /// its first await and OnStartup does not wait for their results. GetIpAddress blocks the
        /// UI thread until its download ends or fails.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            GetMachineId();

            GetControl();

            GetIpAddress();

            GetCoupon();

            // 调用父类方法
            base.OnStartup(e);

            // 全局异常功能
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;

            // 获取广告
            Advertisement.GetAdCode();
        }

        /// <summary>
        /// 全局异常捕获功能
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // Setting Handled to true stops WPF from shutting the application down, so the app
            // keeps running after logging.
            try
            {

                // 异常已处理
                e.Handled = true;

                // Without an inner exception, the outer exception's source, message and stack are
                // logged. Otherwise the source and stack come from the inner exception, and both
                // messages are logged.
                if (e.Exception.InnerException == null)
                {
                    Log.log("（1）发生了一个错误！请联系客服！" + Environment.NewLine +
                        "（2）错误源：" + e.Exception.Source + Environment.NewLine +
                        "（3）详细信息：" + e.Exception.Message + Environment.NewLine +
                         "（4）报错区域：" + e.Exception.StackTrace);
                }
                else
                {
                    Log.log("（1）发生了一个错误！请联系开发人员！" + Environment.NewLine +
                        "（2）错误源：" + e.Exception.InnerException.Source + Environment.NewLine +
                        "（3）错误信息：" + e.Exception.Message + Environment.NewLine +
                        "（4）详细信息：" + e.Exception.InnerException.Message + Environment.NewLine +
                        "（5）报错区域：" + e.Exception.InnerException.StackTrace);
                }
            }
            catch (Exception)
            {

                // Reached only if building or writing the log message throws. The exception is
                // already marked handled, so the process still continues.
                Log.log("程序发生致命错误，将终止，请联系运营商！");
            }
        }

        /// <summary>
        /// Runs without being awaited, so APP.Coupon is set later, once the response arrives.
        /// </summary>
        private async void GetCoupon()
        {
            var obj = await RequestApi.GetCouponInfo();

            if (obj != null)
            {

                // A missing "coupo" key yields null and an empty array has no entry. In both cases
                // APP.Coupon keeps its previous value. Only the first entry's price is used.
                var list = (JArray)obj["coupo"];

                if (list != null && list.Count > 0)
                {
                    APP.Coupon = list[0]["price"].ToString();
                }

            }
        }



        private void GetIpAddress()
        {
            try
            {
                // Any failure, such as no network, is swallowed and the stored ExternalIp setting
                // is left as it was. On success the raw response body is stored.
                using WebClient client = new WebClient();
                string ip = client.DownloadString("http://api.ipify.org");

                UserInfo.UpdateSettingString("ExternalIp", ip);
            }
            catch (Exception)
            {


            }

        }

        /// <summary>
        /// 获取灰度版本
        /// </summary>
        private async void GetControl()
        {

            // A leftover file with an .old extension, named after the app, is deleted from the
            // working directory before the control request is sent.
            var path0 = System.IO.Path.Combine(Environment.CurrentDirectory, "AI写作神器.old");

            if (System.IO.File.Exists(path0))
            {
                System.IO.File.Delete(path0);
            }


            var obj = await RequestApi.GrayControl(null);

            if (obj != null)
            {
                // Fields are read only when status is "0". A null response or any other status
                // changes nothing.
                if (obj["status"].ToString().Equals("0"))
                {
                    if (obj["TxRecordKey"] != null)
                    {
                        APP.TxRecordKey = obj["TxRecordKey"].ToString();
                    }

                    if (obj["TxRecordID"] != null)
                    {
                        APP.TxRecordID = obj["TxRecordID"].ToString();
                    }


                    //更新
                    MainWindow mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

                    if (obj["newversioncode"] != null)
                    {
                        // The value is expected as "version|flag". The version is compared part by
                        // part against the built-in 1.0.2. For example, "1.0.3|1" gives 1.0.3 > 1.0.2
                        // with flag "1", so mandatoryUpdate is called. "1.0.3|0" calls upgrade, and "1.0.2|1"
                        // prompts nothing.
                        var newVersionCode = obj["newversioncode"].ToString();
                        var newVersion = newVersionCode.Split("|")[0];
                        var forceUpdate = newVersionCode.Split("|")[1];
                        Version nversion = new Version(newVersion);
                        Version ncurrent = new Version("1.0.2");

                        if (ncurrent < nversion)
                        { // 有新版本
                            if ("1" == forceUpdate)
                            { // 强制更新
                                mainWindow.mandatoryUpdate();
                            }
                            else
                            { // 可以选择
                                mainWindow.upgrade();
                            }
                        }

                        // The raw value is saved whether or not an update was offered.
                        UserInfo.UpdateSettingString("newversioncode", newVersionCode);
                    }

                }
            }
        }

        /// <summary>
        /// 获取硬件Id
        /// </summary>
        private void GetMachineId()
        {

            // Each known channel ID overwrites branding fields, and an ID matching no branch
            // leaves every APP field as it was. Branches such as winwyc and winlte set only a few
            // fields, so the rest keep their existing values.
            if (APP.AppId == "winxzy")
            {
                // 渠道包1
                APP.AppName = "AI写作鱼"; //应用名
                APP.WebAIWrite = "http://www.channel-a.example/";
                APP.WXLoginUrl = "www.channel-a.example";
                APP.WXAppId = "YOUR_WX_APP_ID_A";
                APP.WXAppKey = "YOUR_WX_APP_KEY_A";
                APP.KefuImage = "https://assets.example/qrCode/win_xiezuoyu_small.jpg";//客服二维码     
                APP.SmallImage = "/Assets/Images/applets2.jpg";//小程序的名字所对应的二维码
                APP.LogoImage = "/Assets/Images/logo2.jpg";//对应的Logo图片
                APP.BaseUrl_advertisement = "https://ads.example/bizad/ad/xzyBd/adEvent";
                APP.BaseUrl_advertisement2 = "https://ads.example/bizad/ad/xzyBd2/adEvent";
                APP.CompanyName = "cymetec";//对应的渠道包名字简称
                APP.Sha1 = "YOUR_SHA1_KEY_A";//Sha1编码

            }
            else if (APP.AppId == "winxze")
            {
                // 渠道包2
                APP.AppName = "AI写作鹅"; //应用名
                APP.WebAIWrite = "https://www.channel-b.example/";
                APP.WXLoginUrl = "www.channel-b.example";
                APP.WXAppId = "YOUR_WX_APP_ID_B";
                APP.WXAppKey = "YOUR_WX_APP_KEY_B";
                APP.KefuImage = "https://assets.example/qrCode/win_xiezuo_small.jpg";//客服二维码   
                APP.SmallImage = "/Assets/Images/applets4.jpg";//小程序的名字所对应的二维码
                APP.LogoImage = "/Assets/Images/logo4.jpg";//对应的Logo图片
                APP.BaseUrl_advertisement = "https://ads.example/bizad/ad/aixzeBd/adEvent";
                APP.BaseUrl_advertisement2 = "https://ads.example/bizad/ad/xzeBd2/adEvent";
                APP.CompanyName = "priverex";//对应的渠道包名字简称
                APP.Sha1 = "YOUR_SHA1_KEY_B";//Sha1编码

            }
            else if (APP.AppId == "galvidex")
            {
                // 渠道包5
                APP.AppName = "AI写作岛"; //应用名
                // Rewrites AppId with the same value and sets Df, which only this branch assigns.
                APP.AppId = "galvidex";
                APP.Df = "winxzd";

                APP.WebAIWrite = "https://www.channel-c.example/";
                APP.WXLoginUrl = "www.channel-c.example";
                APP.WXAppId = "YOUR_WX_APP_ID_C";
                APP.WXAppKey = "YOUR_WX_APP_KEY_C";
                APP.KefuImage = "https://assets.example/qrCode/web_xzd_small.jpg";//客服二维码   
                APP.SmallImage = "/Assets/Images/applets7.png";//小程序的名字所对应的二维码
                APP.LogoImage = "/Assets/Images/logo7.png";//对应的Logo图片
                APP.BaseUrl_advertisement = "https://ads.example/bizad/ad/aixzeBd/adEvent";
                APP.BaseUrl_advertisement2 = "https://ads.example/bizad/ad/xzeBd2/adEvent";
                APP.CompanyName = "boli";//对应的渠道包名字简称
                APP.Sha1 = "YOUR_SHA1_KEY_C";//Sha1编码

            }
            else if (APP.AppId == "winwyc")
            {
                APP.AppName = "伪原创"; //应用名

                APP.WebAIWrite = "https://www.channel-d.example/";
                APP.WXLoginUrl = "www.channel-d.example";
                APP.CompanyName = "brarelio";
            }
            else if (APP.AppId == "winxzyu")
            {
                // 渠道包6
                APP.AppName = "AI写作猿"; //应用名

                APP.WebAIWrite = "https://www.channel-e.example/";
                APP.WXLoginUrl = "channel-e.example";
                APP.WXAppId = "YOUR_WX_APP_ID_E";
                APP.WXAppKey = "YOUR_WX_APP_KEY_E";
                APP.KefuImage = "https://assets.example/qrCode/win_xiezuoyuan_small.jpg";//客服二维码  
                APP.SmallImage = "/Assets/Images/applets3.png";//小程序的名字所对应的二维码
                APP.LogoImage = "/Assets/Images/logo3.png";//对应的Logo图片
                APP.CompanyName = "brarelio";
                APP.Sha1 = "YOUR_SHA1_KEY_E";//Sha1编码
            }
            else if (APP.AppId == "winlte")
            {
                // 聊天鹅的包
                APP.AppName = "聊天鹅"; //应用名
                APP.WebAIWrite = "http://channel-f.example/";
                APP.WXLoginUrl = "www.channel-f.example";

            }
            else if (APP.AppId == "norterix")
            {
                APP.AppName = "AI写作神器"; //应用名
                APP.CompanyName = "jaldanex";
                APP.Sha1 = "YOUR_SHA1_KEY_C";//Sha1编码
                APP.BaseUrl_advertisement = "https://ads.example/bizad/adwebbd/webbdEvent";
                // All four ad endpoints point at the same URL in this channel.
                APP.BaseUrl_advertisement2 = APP.BaseUrl_advertisement;
                APP.BaseUrl_advertisement3 = APP.BaseUrl_advertisement;
                APP.BaseUrl_advertisement4 = APP.BaseUrl_advertisement;
                APP.WebAIWrite = "http://portal.channel-g.example/";
            }




            try
            {
                // The machine number gets a fixed suffix, is UTF-8 encoded and then MD5-hashed.
                // Each of the 16 hash bytes becomes two lowercase hex digits, so 0x0A gives "0a"
                // and the ID is always 32 characters.
                string s = MachineIdUtil.getMNum();
                var bytes = System.Text.Encoding.UTF8.GetBytes(s + "lanrito");
                var hash = System.Security.Cryptography.MD5.Create().ComputeHash(bytes);
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                s = sb.ToString();

                APP.MachineId = s;

                UserInfo.UpdateSettingString("machineId", s);
            }
            catch
            {

                // If reading or hashing fails, a random GUID in "N" format (32 hex digits, no
                // hyphens) is used. The ID keeps the same length but changes on each run that
                // fails. Both paths persist it under machineId.
                string s = Guid.NewGuid().ToString("N");

                APP.MachineId = s;

                UserInfo.UpdateSettingString("machineId", s);
            }

        }



    }
}
