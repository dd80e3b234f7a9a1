/*
 * Navigates the browser only when url parses as an absolute URI; otherwise the window opens with
 * the browser empty.
 */
using System;
using System.Windows;

namespace ixsator.Views.Ai
{
    /// <summary>
    /// 没有表单的模板：打开模板的 url 页面
    /// </summary>
    public partial class Creation : Window
    {
        public Creation(string url)
        {
            InitializeComponent();
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                browser.Navigate(uri);
            }
        }
    }
}
