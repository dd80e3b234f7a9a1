/*
 * Only loads its XAML layout; the control has no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 格式转换
    /// </summary>
    public partial class Conversion : UserControl
    {
        public Conversion()
        {
            InitializeComponent();
        }
    }
}
