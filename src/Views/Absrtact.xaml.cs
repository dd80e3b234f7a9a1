/*
 * Shows APP.Coins in timeAfter at construction; the text does not follow later changes, so
 * GetTimeAfter has to be called again.
 */
using ixsator.Common;
using System.Windows.Controls;

namespace ixsator.Views
{
    /// <summary>
    /// 摘要提取
    /// </summary>
    public partial class Absrtact : UserControl
    {
        public Absrtact()
        {
            InitializeComponent();
            GetTimeAfter();
        }

        /// <summary>
        /// 显示剩余试用次数
        /// </summary>
        public void GetTimeAfter()
        {
            timeAfter.Text = "剩余次数：" + APP.Coins;
        }
    }
}
