/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 文字提取
    /// </summary>
    public partial class Extract : UserControl
    {
        public Extract()
        {
            InitializeComponent();
        }
    }
}
