/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 关键词
    /// </summary>
    public partial class Keyword : UserControl
    {
        public Keyword()
        {
            InitializeComponent();
        }
    }
}
