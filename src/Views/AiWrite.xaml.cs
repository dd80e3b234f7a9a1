/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// AI写作
    /// </summary>
    public partial class AiWrite : UserControl
    {
        public AiWrite()
        {
            InitializeComponent();
        }
    }
}
