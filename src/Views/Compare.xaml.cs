/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 文本对比
    /// </summary>
    public partial class Compare : UserControl
    {
        public Compare()
        {
            InitializeComponent();
        }
    }
}
