/*
 * Only loads its XAML layout; the control has no code-behind logic.
 */
using System.Windows.Controls;

namespace ixsator.UserComponent
{
    /// <summary>
    /// 加载遮罩，TextBox 显示正在做的事
    /// </summary>
    public partial class LoadingMask : UserControl
    {
        public LoadingMask()
        {
            InitializeComponent();
        }
    }
}
