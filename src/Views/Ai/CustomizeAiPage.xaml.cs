/*
 * Drives a templated AI writing form. A template chosen elsewhere is passed to
 * ChooseOneOfMenuList, which records its title and shows the matching input panel, or opens a
 * separate Creation window for titles it has no panel for. Radio-button handlers copy the chosen
 * style, language and other options into fields. ClickInput checks login and credit state, then
 * StartMake validates the visible fields, packs them into a JSON body with a promptId and awaits
 * the streaming request. Streamed chunks arrive through the event handler subscribed in the
 * constructor and are appended to result; a 40 ms DispatcherTimer then types them into outputText
 * one character at a time, so isResult, result, currentIndex and timer are state shared by all
 * three.
 */
using ixsator.Api;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ixsator.Common;
using ixsator.Models;
using ixsator.Utils;
using ixsator.ViewModels;
using ixsator.UserComponent;

namespace ixsator.Views.Ai
{
    /// <summary>
    /// CustomizeAiPage.xaml 的交互逻辑
    /// </summary>
    public partial class CustomizeAiPage : UserControl
    {
        /// <summary>
        /// Found once, when the page is constructed, by scanning the application's open windows for
        /// the first MainWindow. The page uses it for the shared loading overlay and to send users
        /// to the login or membership pages. If no MainWindow is open at that moment this stays
        /// null, and every later use of it would throw NullReferenceException.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// Template title last passed to ChooseOneOfMenuList. StartMake compares it by exact string
        /// equality against the same literals, so both lists must match character for character,
        /// including full-width brackets and curly quotes. It is empty until a template is chosen.
        /// </summary>
        String title = "";
        /// <summary>
        /// 智能写作
        /// </summary>
        string zdyStyle = "有说服力";
        /// <summary>
        /// The radio buttons in the XAML start unchecked, so these default strings are what gets
        /// sent until the user clicks an option. ChooseOneOfMenuList resets only zdyStyle and this
        /// language field; the report, cuisine, content-type and poem fields keep whatever was last
        /// clicked.
        /// </summary>
        string zdyLanguage = "中文";
        /// <summary>
        /// 日报/周报/月报
        /// </summary>
        string jihua = "日报";
        /// <summary>
        /// 小红薯
        /// </summary>
        string zhongcao = "通用";
        /// <summary>
        /// 文案
        /// </summary>
        string xmtContent = "";
        /// <summary>
        /// 私房菜
        /// </summary>
        String cuisines = "鲁菜";
        /// <summary>
        /// 诗文类型
        /// </summary>
        string poesy = "讽刺诗";
         /// <summary>
         /// True from the first streamed chunk until the typing timer has shown all of result.
         /// ChooseOneOfMenuList refuses to switch templates while it is set, and Request_StreamMessage
         /// checks it so that only the first chunk of a reply starts a timer.
         /// </summary>
         bool isResult = false;
        /// <summary>
        /// Builds the controls and gives the XAML bindings (StyleList, LanguageList, ReportList,
        /// CuisineList, ContentList, PoesyList) their source object, so every option group is
        /// filled from the view model. It then subscribes to the stream event so that replies reach
        /// this page.
        /// </summary>
        public CustomizeAiPage()
        {
            InitializeComponent();
            this.DataContext = new CustomizeAiPageViewModel();
            // Every message raised on this event is appended to this instance's result, so the
            // page must already exist before MagicChatStream starts sending.
            Request.StreamMessage += Request_StreamMessage;
        }

        /// <summary>
        /// Shared by every panel's style group. The clicked button's Content is the StyleList item
        /// it was bound to, and that string is stored for StartMake to place in the conditions
        /// array.
        /// </summary>
        private void Style_click(object sender, RoutedEventArgs e)
        {
            // The casts assume the sender is a RadioButton and its Content is a string; a list
            // item of any other type would throw InvalidCastException here, and the same holds for
            // the handlers below.
            RadioButton radioButton = (RadioButton)sender;
            zdyStyle = (string)radioButton.Content;
        }
        /// <summary>
        /// Stores the picked option in zhongcao, following the same pattern as Style_click.
        /// </summary>
        private void RedBooks_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            zhongcao = (string)radioButton.Content;
        }
        /// <summary>
        /// Report type from the report panel; StartMake sends it as the first condition, ahead of
        /// the work content, for promptId 38.
        /// </summary>
        private void Zhoubao_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            jihua = (string)radioButton.Content;
        }

        /// <summary>
        /// Shared by the language groups; the stored value is read by the full-text, speech and
        /// new-media branches of StartMake.
        /// </summary>
        private void Lau_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            zdyLanguage = (string)radioButton.Content;
        }
        /// <summary>
        /// Cuisine from the chef panel; StartMake sends it first, ahead of the two text fields, for
        /// promptId 75.
        /// </summary>
        private void Cuisines_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            cuisines = (string)radioButton.Content;
        }
        /// <summary>
        /// Content type for the new-media panel. It is the last of that branch's five conditions
        /// and stays an empty string if nothing has been clicked.
        /// </summary>
        private void Xmt_content_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            xmtContent = (string)radioButton.Content;
        }
        /// <summary>
        /// Poem style; it is sent before the two typed fields in the modern-poem branch.
        /// </summary>
        private void Poesy_click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = (RadioButton)sender;
            poesy = (string)radioButton.Content;
        }
        /// <summary>
        /// Switches the form to a template. It stores the title, resets style and language to their
        /// defaults and sets the panel named for that title to Visible; any title not listed falls
        /// through to a modal Creation window built from the template's url.
        /// </summary>
        public void ChooseOneOfMenuList(CreationContentModel templateModel)
        {

            // A reply is still being typed out while isResult is true. In that case a warning is
            // shown and neither the title, the style nor the panel changes.
            if (isResult)
            {
                HandyControl.Controls.Growl.Warning("创作进行中，请稍后再试");
                return;
            }

            title = templateModel.title;
            // These match the field initialisers, so a newly chosen template starts from 有说服力 and
            // 中文 for style and language.
            zdyStyle = "有说服力";
            zdyLanguage = "中文";


            // Each branch compares against one literal title. Because the titles are distinct, the
            // order of the branches does not matter, but a title added here needs a matching
            // branch in StartMake with exactly the same text.
            if (templateModel.title == "智能写作")
            {
                零_零.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "AI绘画描述词")
            {
                零_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "全文写作(步骤式）")
            {
                零_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "日报/周报/月报")
            {
                零_六.Visibility=Visibility.Visible;
            }
            else if (templateModel.title == "文章开头段")
            {
                零_九.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "带货视频口播稿")
            {
                零_十.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "营销文案-戳痛点")
            {
                零_十一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "餐馆探店文案")
            {
                零_十二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "景点打卡文案")
            {
                零_十三.Visibility = Visibility.Visible;
            }

            else if (templateModel.title == "概括总结")
            {
                零_十四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "发言稿")
            {
                零_十五.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "日程计划")
            {
                零_十六.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "社交app个性签名")
            {
                零_十七.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "大厨私房菜")
            {
                零_十八.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "梦境分析")
            {
                零_十九.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "文章续写")
            {
                零_二十.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "标题生成")
            {
                零_二十一.Visibility = Visibility.Visible;
            }




            else if (templateModel.title == "新媒体全文写作")
            {
                一_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "短视频带货文案")
            {
                一_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "新媒体文章标题")
            {
                一_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "文章SEO优化")
            {
                一_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "文章章节内容")
            {
                一_五.Visibility = Visibility.Visible;
            }

            else if (templateModel.title == "短视频带货标题")
            {
                二_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "视频灵感")
            {
                二_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "视频吸睛开头")
            {
                二_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "视频标题")
            {
                二_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "短视频脚本大纲")
            {
                二_五.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "视频介绍")
            {
                二_六.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "短视频分镜灵感")
            {
                二_七.Visibility = Visibility.Visible;
            }


            else if (templateModel.title == "文章主题及大纲")
            {
                三_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "论文大纲")
            {
                三_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "论文摘要")
            {
                三_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "论文标题")
            {
                三_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "雅思大作文")
            {
                三_五.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "学生会活动策划")
            {
                三_六.Visibility = Visibility.Visible;
            }

            else if (templateModel.title == "产品特性描述")
            {
                四_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "产品简介")
            {
                四_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "产品卖点罗列")
            {  
                四_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "商品优质好评")
            {
                四_四.Visibility = Visibility.Visible;
            }


            else if (templateModel.title == "营销文案-引导下单")
            {
                五_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "“离婚式”广告")
            {
                五_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "Slogan广告语")
            {
                五_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "广告描述")
            {
                五_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "广告标语")
            {
                五_五.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "facebook广告标题")
            {
                五_六.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "facebook广告描述")
            {
                五_七.Visibility = Visibility.Visible;
            }

            else if (templateModel.title == "网站首页SEO优化")
            {
                六_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "网页大标题")
            {
                六_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "公司背景")
            {
                六_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "产品核心价值")
            {
                六_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "产品核心要点")
            {
                六_五.Visibility = Visibility.Visible;
            }

            else if (templateModel.title == "人物塑造")
            {
                七_一.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "赛博朋克鬼故事")
            {
                七_二.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "疯狂星期四")
            {
                七_三.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "对联")
            {
                七_四.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "散文")
            {
                七_五.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "现代诗")
            {
                七_六.Visibility = Visibility.Visible;
            }
            else if (templateModel.title == "废话文学生成器")
            {
                七_七.Visibility = Visibility.Visible;
            }
            else
            {
                // Titles without a panel on this page go to a separate Creation window built from
                // the template's url; ShowDialog blocks this handler until that window closes.
                Creation creation = new Creation(templateModel.url);
                creation.ShowDialog();
            }
        }
        /// <summary>
        /// Keeps the word-count box numeric. Any text that is not made only of ASCII digits is
        /// replaced with the default, and large values are replaced as well. Because setting Text
        /// raises TextChanged again, the handler runs once more on the replacement value.
        /// </summary>
        private void count_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The regex needs at least one digit, so an emptied box fails too and is refilled with
            // 350 at once. Typing "12a" likewise becomes "350".
            if (!IsNumericInput(count.Text))
            {
                count.Text = "350";
                // Returning here skips the upper-bound check; the assignment above has already
                // re-run this handler for "350".
                return;
            }
            // Digit-only text whose value is over 1000, including digit strings too long for an
            // int, is replaced with the limit.
            if (IsExceedsMaxValue(count.Text))
            {
                count.Text = "1000";
            }
        }
        /// <summary>
        /// Decides what a click on the create button does. With no stored user id the user is sent
        /// to login, a non-member needs a coin balance other than "0", and a member goes straight
        /// to StartMake. Exactly one of these paths runs per click.
        /// </summary>
        private void ClickInput(object sender, RoutedEventArgs e)
        {

            // Trim makes a stored id made only of whitespace count as not logged in.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }

            // Only the exact string "1" counts as a member; any other value, including an empty
            // one, takes the trial path.
            string vipstatus = UserInfo.GetSettingString("vipstatus");
            if (vipstatus != "1")
            {
                // The balance is compared as text, so only the exact value "0" blocks. No balance
                // is deducted anywhere in this class.
                if (APP.Coins != "0")
                {
                    StartMake();
                }
                else
                {
                    HandyControl.Controls.Growl.Warning("试用机会已用完，请开通会员使用");
                    // After the warning the user is taken to the membership page and no request is
                    // sent.
                    _mainWindow.ClickVip(null, null);
                }
                return;
            }

            // Members skip the coin check entirely.
            StartMake();


        }
        /// <summary>
        /// Builds the request body for the current title and starts streaming. Each branch checks
        /// its required fields and returns with a hint on the first empty one, so a failed
        /// validation resets and sends nothing. Otherwise the branch fills conditions, a positional
        /// array whose order is exactly the order of the Add calls, and adds a promptId string.
        /// </summary>
        private async void StartMake()
        {
            // jsonObj becomes the request body. jsonArray is attached under conditions only by the
            // branches that use it.
            JObject jsonObj = new JObject();
            JArray jsonArray = new JArray();

            // Validation either compares Text with "" or calls IsNullOrEmpty. Either way, a field
            // holding only spaces passes and is sent as typed.
            if (title == "智能写作")
            {
                if ("" == Zidingyi.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入文本");
                    return;
                }
                // Style goes before the typed text, so this template sends [style, content], for
                // example [有说服力, the user's text].
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Zidingyi.Text);
                jsonObj.Add("conditions", jsonArray);
                // promptId is added as a JSON string, not a number. Each branch pairs its title
                // with one id, and that id together with the array order is what the request
                // carries.
                jsonObj.Add("promptId", "56");
            }
            else if (title == "AI绘画描述词")
            {
                if ("" == Huihua.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入文本");
                    return;
                }
                jsonArray.Add(Huihua.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "57");
            }
            else if (title == "全文写作(步骤式）")
            {
                // All four fields are required and are checked in screen order, so when both
                // Quanwen1 and Quanwen3 are empty only the title hint is shown.
                if (string.IsNullOrEmpty(Quanwen1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入标题");
                    return;
                }

                if (string.IsNullOrEmpty(Quanwen2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入大纲");
                    return;
                }

                if (string.IsNullOrEmpty(Quanwen3.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }

                if (string.IsNullOrEmpty(Quanwen4.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入内容");
                    return;
                }
                // The sent order differs from the screen order: language, style, keywords
                // (Quanwen3), title, outline, content. Keep this order if the fields are
                // rearranged on screen.
                jsonArray.Add(zdyLanguage);
                jsonArray.Add(zdyStyle);

                jsonArray.Add(Quanwen3.Text);
                jsonArray.Add(Quanwen1.Text);
                jsonArray.Add(Quanwen2.Text);
                jsonArray.Add(Quanwen4.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "71");
            }
            else if (title== "日报/周报/月报")
            {
                if (string.IsNullOrEmpty(ZhouBao.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入工作内容");
                    return;
                }
                // jihua holds the last report type clicked, even one from an earlier visit to this
                // template, because ChooseOneOfMenuList does not reset it.
                jsonArray.Add(jihua);
                jsonArray.Add(ZhouBao.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "38");
            }
            else if (title == "文章开头段")
            {
                if (string.IsNullOrEmpty(Wenzhang1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入文章标题");
                    return;
                }
                jsonArray.Add(Wenzhang1.Text);
                jsonObj.Add("conditions", jsonArray) ;
                jsonObj.Add("promptId", "47");
            }
            else if (title == "带货视频口播稿")
            {
                if (string.IsNullOrEmpty(Daihuo3.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入公司/产品名称");
                    return;
                }

                if (string.IsNullOrEmpty(Daihuo4.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }

                jsonArray.Add(Daihuo3.Text);
                jsonArray.Add(Daihuo4.Text);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "61");
            }
            else if (title == "营销文案-戳痛点")
            {
                // The two hints fire in screen order, but the array below puts style first, then
                // audience, then product.
                if ("" == YinXiaoWen1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入目标人群");
                    return;
                }
                if ("" == YinXiaoWen2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品");
                    return;
                }
                jsonArray.Add(zdyStyle);
                jsonArray.Add(YinXiaoWen1.Text);
                jsonArray.Add(YinXiaoWen2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "76");
            }
            else if (title == "餐馆探店文案")
            {
                if (string.IsNullOrEmpty(Canguan1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入餐馆名称");
                    return;
                }

                if (string.IsNullOrEmpty(Canguan2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入餐馆位置");
                    return;
                }

                if (string.IsNullOrEmpty(Canguan3.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入招牌菜");
                    return;
                }
                // Name, location and signature dish are sent in the same order as they appear on
                // screen.
                jsonArray.Add(Canguan1.Text);
                jsonArray.Add(Canguan2.Text);
                jsonArray.Add(Canguan3.Text);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "89");
            }
            else if (title == "景点打卡文案")
            {
                if (string.IsNullOrEmpty(Jingdian1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入景点名称");
                    return;
                }
                jsonArray.Add(Jingdian1.Text);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "90");
            }
            else if (title == "标题生成")
            {
                if (string.IsNullOrEmpty(Wenzhang3.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入内容");
                    return;
                }
                // This template sends its text under content instead of conditions, so the body is
                // {content, promptId} and has no conditions key.
                jsonObj.Add("content", Wenzhang3.Text);

                jsonObj.Add("promptId", "26");
            }
            else if (title == "概括总结")
            {
                if (string.IsNullOrEmpty(Gaikuo1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入描述");
                    return;
                }

                // Style first, then the description.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Gaikuo1.Text);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "101");
            }
            else if (title == "发言稿")
            {
                if (string.IsNullOrEmpty(Fayan1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入发言场合");
                    return;
                }
                if (string.IsNullOrEmpty(Fayan2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入内容");
                    return;
                }
                // Sent as language, then content (Fayan2), then occasion (Fayan1), which reverses
                // the two boxes on screen.
                jsonArray.Add(zdyLanguage);
                jsonArray.Add(Fayan2.Text);
                jsonArray.Add(Fayan1.Text);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "97");
            }
            else if (title == "日程计划")
            {
                if (string.IsNullOrEmpty(Richeng1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入主题/关键词");
                    return;
                }

                if (string.IsNullOrEmpty(Richeng2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入日程时间");
                    return;
                }

                // Topic, then schedule time, in screen order.
                jsonArray.Add(Richeng1.Text);
                jsonArray.Add(Richeng2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "94");
            }
            else if (title == "社交app个性签名")
            {
                if (string.IsNullOrEmpty(Shejiao1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入社交平台");
                    return;
                }

                if (string.IsNullOrEmpty(Shejiao2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入个签");
                    return;
                }

                // The signature text goes before the platform name in the array, the reverse of
                // the screen order.
                jsonArray.Add(Shejiao2.Text);
                jsonArray.Add(Shejiao1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "96");
            }
            else if (title == "大厨私房菜")
            {
                if (string.IsNullOrEmpty(Caixi1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入受众人群");
                    return;
                }

                if (string.IsNullOrEmpty(Caixi2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入内容");
                    return;
                }
                // Cuisine first, then content (Caixi2), then audience (Caixi1).
                jsonArray.Add(cuisines);
                jsonArray.Add(Caixi2.Text);
                jsonArray.Add(Caixi1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "75");
            }
            else if (title == "梦境分析")
            {
                if (string.IsNullOrEmpty(Mengjing1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }

                jsonObj.Add("content", Mengjing1.Text);
            }
            else if (title == "文章续写")
            {
                if (string.IsNullOrEmpty(Xuxie1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入文章内容");
                    return;
                }

                // Both keys are set here. The optional style box (Xuxie2) goes into conditions,
                // possibly as an empty string, and the required article text goes under content.
                jsonArray.Add(Xuxie2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("content", Xuxie1.Text);
                jsonObj.Add("promptId", "29");
            }
            else if (title == "新媒体全文写作")
            {
                if ("" == Xinmeiti.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入文本");
                    return;
                }
                // Five entries in total, in this order: style, word count, content, language,
                // content type.
                jsonArray.Add(zdyStyle);
                // count.Text is sent as a string. count_TextChanged has already kept it to digits,
                // so the untouched default sends "350".
                jsonArray.Add(count.Text);  
                jsonArray.Add(Xinmeiti.Text);
                jsonArray.Add(zdyLanguage);
                jsonArray.Add(xmtContent);

                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "78");
            }
            else if (title == "新媒体文章标题")
            {
                if (string.IsNullOrEmpty(Xinmeiti1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }

                // A single keyword entry; this template has no style option.
                jsonArray.Add(Xinmeiti1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "79");
            }
            else if (title== "短视频带货文案")
            {
                if ("" == Duanshipin.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入文本");
                    return;
                }
                jsonArray.Add(Duanshipin.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "95");
            }
            else if (title == "文章SEO优化")
            {
                if ("" == Seo1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入标题");
                    return;
                }
                if ("" == Seo2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入名称");
                    return;
                }
                if ("" == Seo3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                if ("" == Seo4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入描述");
                    return;
                }
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Seo1.Text);
                jsonArray.Add(Seo2.Text);
                jsonArray.Add(Seo3.Text);
                jsonArray.Add(Seo4.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "46");
            }
            else if (title == "文章章节内容")
            {
                if (string.IsNullOrEmpty(Zhangjie1.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                if (string.IsNullOrEmpty(Zhangjie2.Text))
                {
                    HandyControl.Controls.Growl.Info("请输入主题句");
                    return;
                }
                // The topic sentence (Zhangjie2) is sent before the keywords (Zhangjie1), the
                // reverse of the screen order.
                jsonArray.Add(Zhangjie2.Text);
                jsonArray.Add(Zhangjie1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "44");
            }
            else if (title == "短视频带货标题")
            {
                if ("" == Daihuo1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Daihuo2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                // Product name, then introduction, in screen order.
                jsonArray.Add(Daihuo1.Text);
                jsonArray.Add(Daihuo2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "63");
            }
            else if (title == "视频灵感")
            {
                if ("" == Shipin1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入话题");
                    return;
                }
                if ("" == Shipin2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                // Style, topic, keywords.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Shipin1.Text);
                jsonArray.Add(Shipin2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "59");
            }
            else if (title == "视频吸睛开头")
            {
                if ("" == Xijing.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入标题");
                    return;
                }
  
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Xijing.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "58");
            }
            else if (title == "视频标题")
            {
                if ("" == Shipinb1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入话题");
                    return;
                }
                if ("" == Shipinb2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                // Style, then keywords (Shipinb2), then topic (Shipinb1); the two typed fields are
                // swapped compared with the similar video-inspiration branch above.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Shipinb2.Text);
                jsonArray.Add(Shipinb1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "66");
            }
            else if (title == "短视频脚本大纲")
            {
                if ("" == Shipinj1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入主题");
                    return;
                }
                if ("" == Shipinj2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                // Theme, then keywords, with no style entry.
                jsonArray.Add(Shipinj1.Text);
                jsonArray.Add(Shipinj2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "62");
            }
            else if (title == "视频介绍")
            {
                if ("" == Shipind1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入视频标题");
                    return;
                }
                if ("" == Shipind2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                // Style, then keywords (Shipind2), then title (Shipind1).
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Shipind2.Text);
                jsonArray.Add(Shipind1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "60");
            }
            else if (title == "短视频分镜灵感")
            {
                if ("" == Shipinf1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入视频标题");
                    return;
                }
                jsonArray.Add(Shipinf1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "65");
            }
            else if (title == "文章主题及大纲")
            {
                if ("" == Wenzhang.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入推文关键词");
                    return;
                }
                // Style, then the post keywords.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Wenzhang.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "45");
            }
            else if (title == "论文大纲")
            {
                if ("" == Lunwen1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入论文题目");
                    return;
                }
                if ("" == Lunwen2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入论文关键词");
                    return;
                }
                // Lunwen1 and Lunwen2 here and Lunwen3 and Lunwen4 in the abstract branch are
                // separate boxes on separate panels, so text typed for one template is not reused
                // by the other.
                jsonArray.Add(Lunwen1.Text);
                jsonArray.Add(Lunwen2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "83");
            }
            else if (title == "论文摘要")
            {
                if ("" == Lunwen3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入论文题目");
                    return;
                }
                if ("" == Lunwen4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入论文关键词");
                    return;
                }
                jsonArray.Add(Lunwen3.Text);
                jsonArray.Add(Lunwen4.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "81");
            }
            else if (title == "论文标题")
            {
                if ("" == Lunwen5.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入论文关键词");
                    return;
                }
                jsonArray.Add(Lunwen5.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "82");
            }
            else if (title == "雅思大作文")
            {
                if ("" == Yasi.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入作文主题");
                    return;
                }

                jsonArray.Add(Yasi.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "73");
            }
            else if (title == "学生会活动策划")
            {
                if ("" == Xuesheng1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入活动主题");
                    return;
                }
                if ("" == Xuesheng2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入活动地点");
                    return;
                }
                if ("" == Xuesheng3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入活动时间");
                    return;
                }
                if ("" == Xuesheng4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                jsonArray.Add(Xuesheng1.Text);
                // Order is theme, keywords, place, time; the keywords box (Xuesheng4) moves to
                // second position.
                jsonArray.Add(Xuesheng4.Text);
                jsonArray.Add(Xuesheng2.Text);
                jsonArray.Add(Xuesheng3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "100"); 
            }
            else if (title == "产品特性描述")
            {
                if ("" == Chanping1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Chanping2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品特点");
                    return;
                }
                // Style, name, features, in screen order.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Chanping1.Text);
                jsonArray.Add(Chanping2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "84");
            }
            else if (title == "产品简介")
            {
                if ("" == Cpdesc1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Cpdesc2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                // Style, name, introduction.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Cpdesc1.Text);
                jsonArray.Add(Cpdesc2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "74");
            }
            else if (title == "产品卖点罗列")
            {
                if ("" == Chanpin1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Chanpin2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品信息");
                    return;
                }
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Chanpin1.Text);
                jsonArray.Add(Chanpin2.Text);
                // Chanpin3 is the optional note box and is not validated, so the fourth entry may
                // be an empty string.
                jsonArray.Add(Chanpin3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "86");
            }
            else if (title == "商品优质好评")
            {
                if ("" == Chanpin4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入商品名称");
                    return;
                }
                if ("" == Chanpin5.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入商品特点");
                    return;
                }
                // Style, product name, features.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Chanpin4.Text);
                jsonArray.Add(Chanpin5.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "85");
            }
            else if (title == "营销文案-引导下单")
            {
                if ("" == Yinxiao1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Yinxiao2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入目标人群");
                    return;
                }
                // Product name, then target audience.
                jsonArray.Add(Yinxiao1.Text);
                jsonArray.Add(Yinxiao2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "107");
            }
            else if (title == "“离婚式”广告")
            {
                if ("" == Linhun1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Linhun2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品特色");
                    return;
                }
                jsonArray.Add(Linhun1.Text);
                jsonArray.Add(Linhun2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "41");
            }
            else if (title == "Slogan广告语")
            {
                if ("" == Slogan.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                // A single product name entry.
                jsonArray.Add(Slogan.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "42");
            }
            else if (title == "广告描述")
            {
                if ("" == Guang1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                jsonArray.Add(zdyStyle);
                // In this and the next three ad templates the introduction or description is added
                // before the product name, which reverses the boxes on screen.
                jsonArray.Add(Guang2.Text);
                jsonArray.Add(Guang1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "40");
            }
            else if (title == "广告标语")
            {
                if ("" == Guang3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                // Same layout as 广告描述 (style, introduction, name); only the promptId differs.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Guang4.Text);
                jsonArray.Add(Guang3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "43");
            }
            else if (title == "facebook广告标题")
            {
                if ("" == Guang5.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang6.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品描述");
                    return;
                }
                // Style, description (Guang6), name (Guang5).
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Guang6.Text);
                jsonArray.Add(Guang5.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "69");
            }
            else if (title == "facebook广告描述")
            {
                if ("" == Guang7.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang8.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品描述");
                    return;
                }
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Guang8.Text);
                jsonArray.Add(Guang7.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "68");
            }
            else if (title == "网站首页SEO优化")
            {
                if ("" == wangzhan1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == wangzhan2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                if ("" == wangzhan3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                jsonArray.Add(zdyStyle);
                // Order: style, introduction, name, keywords.
                jsonArray.Add(wangzhan2.Text);
                jsonArray.Add(wangzhan1.Text);
                jsonArray.Add(wangzhan3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "103");
            }
            else if (title == "网页大标题")
            {
                if ("" == Wangye1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Wangye2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                if ("" == Wangye3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入客户人群");
                    return;
                }
                // Unlike the homepage SEO branch, this one keeps screen order: style, name,
                // introduction, audience.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Wangye1.Text);
                jsonArray.Add(Wangye2.Text);
                jsonArray.Add(Wangye3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "104");
            }
            else if (title == "公司背景")
            {
                if ("" == Gongsi1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入公司名称");
                    return;
                }
                if ("" == Gongsi2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入公司介绍");
                    return;
                }
                // Style, introduction (Gongsi2), company name (Gongsi1).
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Gongsi2.Text);
                jsonArray.Add(Gongsi1.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "50");
            }
            else if (title == "产品核心价值")
            {
                if ("" == Gongsi3.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                // Style and introduction only.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Gongsi3.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "52");
            }
            else if (title == "产品核心要点")
            {
                if ("" == Gongsi4.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                if ("" == Gongsi5.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入产品介绍");
                    return;
                }
                jsonArray.Add(zdyStyle);
                // The introduction (Gongsi5) goes before the name box (Gongsi4).
                jsonArray.Add(Gongsi5.Text);
                jsonArray.Add(Gongsi4.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "51");
            }
            else if (title == "人物塑造")
            {
                if ("" == Renwu1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入叙述人称");
                    return;
                }
                if ("" == Renwu2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入个人信息");
                    return;
                }
                // Style, narrative person, personal information.
                jsonArray.Add(zdyStyle);
                jsonArray.Add(Renwu1.Text);
                jsonArray.Add(Renwu2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "49");
            }
            else if (title == "赛博朋克鬼故事")
            {
                if ("" == Saibo.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入灵感");
                    return;
                }

                // A single inspiration entry, with no style.
                jsonArray.Add(Saibo.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "72");
            }
            else if (title == "疯狂星期四")
            {
                if ("" == Fengkuang.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }

                jsonArray.Add(Fengkuang.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "55");
            }
            else if (title == "对联")
            {
                if ("" == Duilian.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入主题");
                    return;
                }
                jsonArray.Add(Duilian.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "54");
            }
            else if (title == "散文")
            {
                if ("" == Sanwen1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入主题");
                    return;
                }
                if ("" == Sanwen2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入关键词");
                    return;
                }
                // Theme, then keywords.
                jsonArray.Add(Sanwen1.Text);
                jsonArray.Add(Sanwen2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "87");
            }
            else if (title == "现代诗")
            {
                if ("" == Shi1.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入诗文类型");
                    return;
                }
                if ("" == Shi2.Text)
                {
                    HandyControl.Controls.Growl.Info("请输入诗文关键词");
                    return;
                }
                // The poem style picked by radio button goes first, followed by the typed type and
                // keywords.
                jsonArray.Add(poesy);
                jsonArray.Add(Shi1.Text);
                jsonArray.Add(Shi2.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "77");
            }
            else if (title == "废话文学生成器")
            {
                if ("" == Feihua.Text)
                {
                    HandyControl.Controls.Growl.Info("内容为空");
                    return;
                }

                jsonArray.Add(Feihua.Text);
                jsonObj.Add("conditions", jsonArray);
                jsonObj.Add("promptId", "80");
            }
            else
            {
                // No form template is chosen, so there is nothing to send.
                return;
            }
            // Once validation passes, the main window's loading overlay is shown; Request_StreamMessage
            // hides it when the first chunk arrives.
            _mainWindow._loading.Visibility = Visibility.Visible;
            _mainWindow._loading.TextBox.Text = "正在创作";
            // Disabling the button blocks a second click until this await completes; another click
            // would clear result while the first reply is still streaming.
            CreateButton.IsEnabled = false;
            // Clearing outputText also raises OutputTextChanged, which returns the copy button to
            // its empty-state colour.
            outputText.Text = "";   
            // result and isResult are reset before the request so that the first chunk of this
            // reply starts a fresh animation and no earlier text is put in front of it.
            result = "";
            isResult = false;
            // Chunks are delivered through the subscribed event while this await is pending.
            // Because the method started on the UI thread, it resumes on the UI context after the
            // call completes.
            await RequestApi.MagicChatStream(jsonObj);
            // The button comes back as soon as the stream call returns, even if the timer is still
            // typing; template switching stays blocked by isResult until typing ends.
            CreateButton.IsEnabled = true;

        }
       /// <summary>
       /// The full reply received so far. The timer reads its current length on every tick, so text
       /// appended while typing is still running is picked up without a restart.
       /// </summary>
       string result= "";
        /// <summary>
        /// Called once for each streamed chunk. It touches controls directly, so it must be raised
        /// on the UI thread; WPF throws InvalidOperationException when a control is accessed from
        /// another thread.
        /// </summary>
        private void Request_StreamMessage(string message)
        {
            // Set to Hidden on every chunk; repeating the assignment after the first chunk changes
            // nothing.
            _mainWindow._loading.Visibility = Visibility.Hidden;
            result += message;
            // Only the first chunk after a reset starts a timer. Later chunks only extend result,
            // which the running timer keeps consuming.
            if (!isResult)
            {
                StartAnimation();
                isResult = true;
            }
           
        }
      /// <summary>
      /// Number of characters of result already shown; Timer_Tick sets it back to 0 when typing
      /// finishes.
      /// </summary>
      int currentIndex = 0;
        /// <summary>
        /// Replaced with a new instance each time StartAnimation runs.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// Starts the typewriter effect. Each tick every 40 ms reveals one more character, which is
        /// 25 characters per second, so a 500-character reply takes about 20 seconds after its
        /// first chunk. DispatcherTimer ticks on the UI thread, so Timer_Tick can update outputText
        /// directly.
        /// </summary>
        private void StartAnimation()
        {

            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(40);
            timer.Tick += Timer_Tick;
            timer.Start();
        }
        /// <summary>
        /// Each tick shows the first currentIndex+1 characters. For result "你好世界", ticks 1 to 4
        /// show "你", "你好", "你好世界" minus its last character, then "你好世界"; on tick 5 currentIndex is
        /// 4, equal to the length, so the else branch runs.
        /// </summary>
        private void Timer_Tick(object ?sender, EventArgs e)
        {
            // The length is read on every tick, so if more chunks arrive before the index catches
            // up, typing simply continues.
            if (currentIndex < result.Length)
            {
                // 更新显示的文本并自动滚动到最底端
                outputText.Text = result.Substring(0, currentIndex + 1);
                outputText.ScrollToEnd();
                currentIndex++;
            }
            else
            {
                timer.Stop(); // 停止定时器
                // Clearing isResult here lets ChooseOneOfMenuList switch templates again.
                isResult = false;
                currentIndex = 0; // 重置索引
            }
        }
        /// <summary>
        /// True only for one or more ASCII digits. Empty text, signs, spaces and decimal points all
        /// fail: "350" passes, while "35.0" and "-5" do not.
        /// </summary>
        private bool IsNumericInput(string text)
        {
            return Regex.IsMatch(text, @"^[0-9]+$");
        }

        /// <summary>
        /// True when the text is greater than 1000: "1001" gives true and "1000" gives false.
        /// Anything TryParse rejects, such as digit strings that overflow an int, gives true.
        /// </summary>
        private bool IsExceedsMaxValue(string text)
        {
            int maxValue;
            return !int.TryParse(text, out maxValue) || maxValue > 1000;
        }

        /// <summary>
        /// Keeps the copy button's look in step with the output. Any text gives the first colour;
        /// empty text gives the second, the same value the Border has in XAML, so an empty output
        /// looks as it did on load.
        /// </summary>
        private void OutputTextChanged(object sender, TextChangedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                CopyBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1675FE"));
            }
            else
            {
                CopyBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB9D5FF"));
            }

        }
        /// <summary>
        /// Copies whatever is currently shown, which during typing is only the part revealed so
        /// far. With an empty output it does nothing and shows no message.
        /// </summary>
        private void ClickOutput(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                Clipboard.SetText(outputText.Text);
                HandyControl.Controls.Growl.Info("内容已经复制");
            }

        }
    }
}
