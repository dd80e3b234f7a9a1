/*
 * LoadUserInfo shows the saved user name, or a fixed not-logged-in text when it is empty, and
 * either the membership expiry or the remaining trials; the pay button calls RequestApi.Pay, shows
 * the reply's message and runs LoadUserInfo again.
 */
using ixsator.Api;
using ixsator.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ixsator.UserComponent
{
    /// <summary>
    /// 会员：显示已存的用户和会员状态，开通按钮走 RequestApi.Pay
    /// </summary>
    public partial class VipView : UserControl
    {
        public delegate void CloseLVip(string s);
        public CloseLVip closeVip;

        public VipView()
        {
            InitializeComponent();
        }

        public void LoadUserInfo()
        {
            var name = UserInfo.GetSettingString("userName");
            userName.Text = "用户：" + (name.Length > 0 ? name : "未登录");
            // Member only when vipstatus is exactly "1"; trials come from APP.Coins, not from
            // settings.
            vipStatus.Text = UserInfo.GetSettingString("vipstatus") == "1"
                ? "会员：已开通，到期时间 " + UserInfo.GetSettingString("vipendtime")
                : "会员：未开通，剩余试用次数 " + APP.Coins;
        }

        private async void ClickPay(object sender, RoutedEventArgs e)
        {
            var obj = await RequestApi.Pay();
            if (obj == null)
            {
                HandyControl.Controls.Growl.Info("支付失败，请稍后重试或联系客服");
                return;
            }
            // A reply without a message shows an empty box.
            HandyControl.Controls.Growl.Info(obj["message"]?.ToString() ?? "");
            LoadUserInfo();
        }

        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            closeVip("");
        }
    }
}
