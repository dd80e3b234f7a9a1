/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 写作助手
    /// </summary>
    public partial class Assistant : UserControl
    {
        public Assistant()
        {
            InitializeComponent();
        }
    }
}
