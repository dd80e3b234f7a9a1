/*
 * Shows setting originalDict, or a fixed placeholder when it is empty; ChangeDict re-reads it on
 * every call, and the set button hands the click to the main window's ClickSet.
 */
using ixsator.Common;
using System.Windows;
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 伪原创
    /// </summary>
    public partial class Original : UserControl
    {
        public Original()
        {
            InitializeComponent();
            ChangeDict();
        }

        /// <summary>
        /// 显示设置 originalDict 里的词库，OrgSetView 关闭后再调用一次
        /// </summary>
        public void ChangeDict()
        {
            var text = UserInfo.GetSettingString("originalDict");
            dict.Text = text.Length > 0 ? text : "未设置";
        }

        private void ClickSet(object sender, RoutedEventArgs e)
        {
            (Application.Current.MainWindow as MainWindow).ClickSet();
        }
    }
}
