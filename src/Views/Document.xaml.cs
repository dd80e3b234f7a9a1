using ixsator.Models;
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 标题 TitleName 由 MainWindow 填写
    /// </summary>
    public partial class Document : UserControl
    {
        public Document(DocumentsModel model)
        {
            InitializeComponent();
        }
    }
}
