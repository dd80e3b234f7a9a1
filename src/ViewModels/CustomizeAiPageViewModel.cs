using System.Collections.Generic;

namespace ixsator.ViewModels
{
    /// <summary>
    /// CustomizeAiPage 各组单选项；第一项就是页面字段里的默认值
    /// </summary>
    public class CustomizeAiPageViewModel
    {
        /// <summary>
        /// 风格
        /// </summary>
        public List<string> StyleList { get; } = new List<string> { "有说服力", "专业", "幽默", "轻松", "正式", "热情", "简洁" };
        /// <summary>
        /// 语言
        /// </summary>
        public List<string> LanguageList { get; } = new List<string> { "中文", "英文", "日文", "韩文" };
        /// <summary>
        /// 日报/周报/月报
        /// </summary>
        public List<string> ReportList { get; } = new List<string> { "日报", "周报", "月报" };
        /// <summary>
        /// 私房菜
        /// </summary>
        public List<string> CuisineList { get; } = new List<string> { "鲁菜", "川菜", "粤菜", "苏菜", "闽菜", "浙菜", "湘菜", "徽菜" };
        /// <summary>
        /// 新媒体文案类型
        /// </summary>
        public List<string> ContentList { get; } = new List<string> { "公众号", "小红书", "知乎", "微博", "头条" };
        /// <summary>
        /// 诗文风格
        /// </summary>
        public List<string> PoesyList { get; } = new List<string> { "讽刺诗", "抒情诗", "叙事诗", "哲理诗", "山水诗" };
    }
}
