// HandyControl 的替身（stand-in）：包管理源里没有 HandyControl，这里只有 ixsator 用到的部分：
// hc:TextBox、hc:ScrollViewer、hc:InfoElement.Placeholder、Growl 消息，以及 Themes/Theme.xaml 里的
// TextBoxExtend 和 ButtonPrimary 两个样式。
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    /// <summary>
    /// 主题里的隐式样式让它空着时显示 InfoElement.Placeholder
    /// </summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
    }

    public class ScrollViewer : System.Windows.Controls.ScrollViewer
    {
    }

    public class InfoElement
    {
        /// <summary>
        /// 输入框空着时显示的提示文字
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyProperty.RegisterAttached("Placeholder", typeof(string), typeof(InfoElement), new PropertyMetadata(""));

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string)element.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }
    }

    /// <summary>
    /// 给用户的提示，用消息框显示；token（提示面板的名字）不用
    /// </summary>
    public class Growl
    {
        /// <summary>
        /// All three methods here are modal, so the caller waits until the box is closed, unlike
        /// HandyControl's Growl, which returns at once and shows a notification without blocking.
        /// </summary>
        public static void Info(string message, string token = "")
        {
            MessageBox.Show(message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void Warning(string message, string token = "")
        {
            MessageBox.Show(message, "警告", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static void Success(string message, string token = "")
        {
            MessageBox.Show(message, "成功", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
