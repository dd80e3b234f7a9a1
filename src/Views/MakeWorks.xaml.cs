/*
 * Binds the template list to the JSON array in setting templateDatas and hands a clicked template
 * to the main window's SelectOneOfAiWriter.
 */
using ixsator.Common;
using ixsator.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 首页：列出设置 templateDatas 里的写作模板，点一个进入 AI写作
    /// </summary>
    public partial class MakeWorks : UserControl
    {
        public MakeWorks()
        {
            InitializeComponent();
            // An empty setting yields no list; malformed JSON throws out of the constructor.
            templates.ItemsSource = JsonConvert.DeserializeObject<List<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
        }

        private void SelectTemplate(object sender, RoutedEventArgs e)
        {
            var model = (sender as FrameworkElement).DataContext as CreationContentModel;
            (Application.Current.MainWindow as MainWindow).SelectOneOfAiWriter(model);
        }
    }
}
