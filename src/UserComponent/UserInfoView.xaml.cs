/*
 * Shows one of three panels, personal, membership or usage, through Show. initUserInfo copies
 * saved settings and APP.Coins into the text when it is called, so it must be called again to show
 * later changes; the usage tab fetches records anew each time it is checked.
 */
using ixsator.Api;
using ixsator.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ixsator.UserComponent
{
    /// <summary>
    /// 个人中心：个人信息、会员信息、使用记录
    /// </summary>
    public partial class UserInfoView : UserControl
    {
        public UserInfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 读入已存的用户信息
        /// </summary>
        public void initUserInfo()
        {
            userName.Text = "昵称：" + UserInfo.GetSettingString("userName");
            telephone.Text = "手机号：" + UserInfo.GetSettingString("telephone");
            userid.Text = "用户ID：" + UserInfo.GetSettingString("userid");
            // Only the exact text "1" counts as a member.
            vipStatus.Text = UserInfo.GetSettingString("vipstatus") == "1" ? "会员：已开通" : "会员：未开通";
            vipEndTime.Text = "到期时间：" + UserInfo.GetSettingString("vipendtime");
            coins.Text = "剩余试用次数：" + APP.Coins;
        }

        void Show(UIElement panel)
        {
            personal.Visibility = panel == personal ? Visibility.Visible : Visibility.Collapsed;
            membership.Visibility = panel == membership ? Visibility.Visible : Visibility.Collapsed;
            usage.Visibility = panel == usage ? Visibility.Visible : Visibility.Collapsed;
        }

        public void RadioButton1_Checked(object sender, RoutedEventArgs e)
        {
            // Setting IsChecked lets code call these handlers directly to switch tabs.
            RadioButton1.IsChecked = true;
            Show(personal);
        }

        public void RadioButton2_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton2.IsChecked = true;
            Show(membership);
        }

        /// <summary>
        /// 使用记录从后台取
        /// </summary>
        public async void RadioButton4_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton4.IsChecked = true;
            Show(usage);
            // Cleared first so an earlier list is not shown while loading or after a failure.
            records.ItemsSource = null;
            var obj = await RequestApi.GetRecords();
            if (obj == null || obj["records"] == null)
            {
                HandyControl.Controls.Growl.Info("使用记录获取失败，请稍后重试");
                return;
            }
            // Each record becomes "time  content"; a missing key adds nothing, e.g. a record with
            // only a time gives the time and two spaces.
            records.ItemsSource = obj["records"].Select(record => record["time"] + "  " + record["content"]).ToList();
        }

        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).CloseShowUserinfo();
        }
    }
}
