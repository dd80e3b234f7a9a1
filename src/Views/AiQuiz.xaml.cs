/*
 * Only loads its XAML layout; there is no code-behind behavior.
 */
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// AI问答
    /// </summary>
    public partial class AiQuiz : UserControl
    {
        public AiQuiz()
        {
            InitializeComponent();
        }
    }
}
