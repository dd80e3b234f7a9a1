/*
 * When RequestApi.Login for a non-empty phone answers status "0", seven user fields are saved to
 * settings, coins goes to APP.Coins and closeLogin is called; any other reply shows its message or
 * a default warning. closeLogin must be assigned before either button is used.
 */
using ixsator.Api;
using ixsator.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ixsator.UserComponent
{
    /// <summary>
    /// 手机号登录。登录成功后保存用户信息，再调用 closeLogin
    /// </summary>
    public partial class LoginView : UserControl
    {
        public delegate void CloseLogin(string s);
        public CloseLogin closeLogin;

        public LoginView()
        {
            InitializeComponent();
        }

        private async void ClickLogin(object sender, RoutedEventArgs e)
        {
            if (phone.Text.Trim() == "")
            {
                HandyControl.Controls.Growl.Info("请输入手机号");
                return;
            }
            // Disabled during the request so another click cannot start a second login.
            LoginButton.IsEnabled = false;
            var obj = await RequestApi.Login(phone.Text.Trim());
            LoginButton.IsEnabled = true;
            if (obj == null || obj["status"]?.ToString() != "0")
            {
                HandyControl.Controls.Growl.Warning(obj?["message"]?.ToString() ?? "登录失败，请稍后重试");
                return;
            }
            foreach (var key in new[] { "userid", "userName", "userImage", "telephone", "sid", "vipstatus", "vipendtime" })
            {
                // A field missing from the reply is saved as "", clearing the previous account's
                // value.
                UserInfo.UpdateSettingString(key, obj[key]?.ToString() ?? "");
            }
            APP.Coins = obj["coins"]?.ToString() ?? "0";
            closeLogin("");
        }

        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            closeLogin("");
        }
    }
}
