namespace ixsator.Models
{
    /// <summary>
    /// AI写作模板，来自设置 templateDatas
    /// </summary>
    public class CreationContentModel
    {
        public string title { get; set; }
        /// <summary>
        /// 分类 "1" 到 "8"
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 没有表单的模板用 Creation 窗口打开的页面
        /// </summary>
        public string url { get; set; }
        public bool IsChecked { get; set; }
    }
}
