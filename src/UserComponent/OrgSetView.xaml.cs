/*
 * The text box starts with setting originalDict; Save writes its text back unchanged, empty
 * included, and both Save and close call closeSet, which must be assigned first.
 */
using ixsator.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ixsator.UserComponent
{
    /// <summary>
    /// 伪原创设置：自定义词库存在设置 originalDict
    /// </summary>
    public partial class OrgSetView : UserControl
    {
        public delegate void CloseSet(string s);
        public CloseSet closeSet;

        public OrgSetView()
        {
            InitializeComponent();
            dict.Text = UserInfo.GetSettingString("originalDict");
        }

        private void ClickSave(object sender, RoutedEventArgs e)
        {
            UserInfo.UpdateSettingString("originalDict", dict.Text);
            closeSet("");
        }

        private void ClickClose(object sender, MouseButtonEventArgs e)
        {
            closeSet("");
        }
    }
}
