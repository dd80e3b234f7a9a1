/*
 * Hosts the application's main shell: each first-level menu handler writes a value into
 * APP.ShowType and puts a cached feature page into a new Frame inside Page_Change. VIP, settings
 * and login views are added to stackPanel1 under a registered name and removed by that name when
 * their callback fires. Login state kept in UserInfo settings drives the header avatar, name and
 * coupon button. Updates download a channel-specific file into the working directory, swap it in
 * for the executable and restart it. Template menus and the search box rebuild their lists from
 * the templateDatas JSON setting.
 */
using ixsator.Api;
using ixsator.Common;
using ixsator.Models;
using ixsator.UserComponent;
using ixsator.Utils;
using ixsator.Views;
using ixsator.Views.Ai;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ixsator
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Both overlay views are created once, when the window is constructed, and the same
        /// instances are re-added on every opening, so whatever they hold carries over between
        /// openings.
        /// </summary>
        VipView vipView = new VipView();
        OrgSetView orgView = new OrgSetView();
        /// <summary>
        /// Feature pages are built once in the constructor and reused: each menu switch wraps the
        /// same instance in a fresh Frame, so a page keeps its inputs when the user leaves it and
        /// comes back.
        /// </summary>
        private AiQuiz aiQuiz;
        private AiWrite aiWrite;
        private Original original;
        private Keyword keyword;
        private Absrtact absrtact;
        private Conversion conversion;
        private Compare compare;
        private Assistant assistant;
        private MakeWorks makeWorks;
        /// <summary>
        /// Title of the template last picked through SelectOneOfAiWriter; the ShowMenuList handlers
        /// tick the item with this title when they rebuild a group, and an empty string means no
        /// item is ticked.
        /// </summary>
        String title = "";
        /// <summary>
        /// Holds what Tools.UploadImage returned for the report form's picture; ClickReport sends
        /// it as the "url" field, and it stays empty when no picture was chosen.
        /// </summary>
        string imageUrl = "";
        public MainWindow()
        {
            // InitializeComponent has to run first, because changeLoginStatus and checkedMenu1
            // below write to named XAML elements that exist only after it.
            InitializeComponent();
            aiQuiz = new AiQuiz();
            aiWrite = new AiWrite();
            original = new Original();
            keyword = new Keyword();
            absrtact = new Absrtact();
            conversion = new Conversion();
            compare = new Compare();
            assistant = new Assistant();
            makeWorks = new MakeWorks();
            // Runs after the pages exist and before checkedMenu1, so the header and the VIP view's
            // coupon parts already match the stored login state when the first page appears.
            changeLoginStatus();
            softName.Text = APP.AppName;
            // The handler ignores its arguments, so passing nulls lets the constructor open the
            // first menu page at startup as if the user had clicked it.
            checkedMenu1(null, null);
            // Limits the window's height to the primary screen's height, so the window cannot grow
            // taller than that screen.
            this.MaxHeight = SystemParameters.PrimaryScreenHeight;
            // The title-bar minimise and close buttons are wired here in code rather than in XAML.
            windowMin.Click += (s, e) => {
                this.WindowState = System.Windows.WindowState.Minimized;
            };
            windowClose.Click += (s, e) => {
                this.Close();
            };
        }
        //拖动窗口
        public void windowMove(object sender, MouseButtonEventArgs e)
        {
            // WPF allows DragMove only while the left mouse button is down; called outside a
            // mouse-down handler it throws InvalidOperationException.
            this.DragMove();
        }
        public void CheckMinimized()
        {
            // Sets the state to Normal unconditionally, so a maximised window is restored as well
            // as a minimised one.
            this.WindowState = System.Windows.WindowState.Normal;
        }
        public void changeLoginStatus()
        {
            // The display name prefers userName and falls back to userid; if both are empty the
            // label keeps whatever text it already had.
            if (UserInfo.GetSettingString("userName").Length > 0)
            {
                userName.Text = UserInfo.GetSettingString("userName");
            }
            else if (UserInfo.GetSettingString("userid").Length > 0)
            {
                userName.Text = UserInfo.GetSettingString("userid");
            }
            if (UserInfo.GetSettingString("userImage").Length > 0)
            {
                // new Uri with no UriKind requires an absolute URI, so the stored userImage must
                // be a full address or file path; a relative string throws UriFormatException
                // here.
                userImage.Source = new BitmapImage(new Uri(UserInfo.GetSettingString("userImage")));
            }
            else
            {
                // Falls back to the bundled default avatar, addressed relative to the application.
                userImage.Source = new BitmapImage(new Uri("../Assets/images/avatar.png", UriKind.Relative));
            }
            // The coupon is offered only when APP.Coupon is non-empty and vipstatus is not "1";
            // for example, coupon "20" with an empty vipstatus shows coupoBtn, switches the VIP
            // view to payPopupTrue and puts Tools.GetInt("20") into coupoPrice.
            if (APP.Coupon != "" && UserInfo.GetSettingString("vipstatus") != "1")
            {
                coupoBtn.Visibility = Visibility.Visible;
                vipView.payPopupFalse.Visibility = Visibility.Collapsed;
                vipView.payPopupTrue.Visibility = Visibility.Visible;
                vipView.coupoIcon.Visibility = Visibility.Visible;
                vipView.coupoPrice.Text = Tools.GetInt(APP.Coupon).ToString();
            }
            else
            {
                // Otherwise coupoBtn and the VIP view's coupon parts are hidden and payPopupFalse
                // is shown, which reverses the other branch.
                coupoBtn.Visibility = Visibility.Collapsed;
                vipView.payPopupFalse.Visibility = Visibility.Visible;
                vipView.coupoIcon.Visibility = Visibility.Collapsed;
                vipView.payPopupTrue.Visibility = Visibility.Collapsed;
            }
            ShowStatus();

        }
        /// <summary>
        /// Forwards to the cached Abstract page instance, the same one checkedMenu6 shows, so
        /// callers reach the page the user actually sees.
        /// </summary>
        public void GetTimeAfter()
        {
            absrtact.GetTimeAfter();
        }
        private void ShowStatus()
        {
        }
        //=======一级菜单切换==========

        private void checkedMenu1(object sender, RoutedEventArgs e)
        {
            // The check mark is set in code because this handler is also called from the
            // constructor and from ShowMenu, where no click has checked the button; this handler
            // also reloads the logo from APP.LogoImage.
            Menu1.IsChecked = true;
            LogoImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(APP.LogoImage, UriKind.Relative));
            // Each menu handler writes its own value into the shared static APP.ShowType before
            // swapping the content; the values do not follow the menu numbers (menu 1 writes "1",
            // menu 2 writes "0", menu 3 writes "2").
            APP.ShowType = "1";
            ShowStatus();
            // A new Frame is built on every switch, but the page inside it is the cached field.
            Page_Change.Content = new Frame { Content = makeWorks };
        }
        private void checkedMenu2(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "0";
            ShowStatus();
            // Shows the cached quiz page; unlike checkedMenu1, this handler leaves the menu check
            // state to the clicked control.
            Page_Change.Content = new Frame { Content = aiQuiz };
        }
        private void checkedMenu3(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "2";
            ShowStatus();
            Page_Change.Content = new Frame { Content = original };
        }
        public void checkedMenu4(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "3";
            ShowStatus();
            // Public so other code can open the assistant page as if its menu had been clicked.
            Page_Change.Content = new Frame { Content = assistant };
        }
        private void checkedMenu5(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "4";
            ShowStatus();
            Page_Change.Content = new Frame { Content = keyword };
        }
        private void checkedMenu6(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "5";
            ShowStatus();
            Page_Change.Content = new Frame { Content = absrtact };
        }
        public void GoCreationPage(AssistantModel model)
        {
            // Builds a fresh AiQuizCon for every call and sets its heading from the model's title;
            // APP.ShowType and the menu selection are left unchanged.
            var aiQuizCon = new AiQuizCon(model);
            aiQuizCon.TitleName.Text = model.title;
            Page_Change.Content = new Frame { Content = aiQuizCon };
        }
        public void GoDocumentPage(DocumentsModel model)
        {
            // Same pattern as GoCreationPage: each call gets a new Document page with its heading
            // from the model's title, and the menu state is not touched.
            var document = new Document(model);
            document.TitleName.Text = model.title;
            Page_Change.Content = new Frame { Content = document };
        }
        private void checkedMenu7(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "6";
            ShowStatus();
            Page_Change.Content = new Frame { Content = compare };
        }
        public void checkedMenu8(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "7";
            ShowStatus();
            // Public like checkedMenu4, so code outside the window can switch to the conversion
            // page.
            Page_Change.Content = new Frame { Content = conversion };
        }
        private void checkedMenu9(object sender, RoutedEventArgs e)
        {
            APP.ShowType = "8";
            ShowStatus();
            // Extract is the one menu page built anew on each visit, so its state starts over
            // every time its menu is chosen.
            var extract = new Extract();
            Page_Change.Content = new Frame { Content = extract };
        }
        public void ClickVip(object sender, MouseButtonEventArgs e)
        {
            // The name is registered in stackPanel1's name scope so closeVip can find the view
            // later; registering a name that is already registered throws ArgumentException, so
            // each opening must be matched by closeVip before the next.
            stackPanel1.RegisterName("vipView", vipView);
            stackPanel1.Children.Add(vipView);
            // LoadUserInfo runs on every opening, because the reused view would otherwise show the
            // details from its previous opening.
            vipView.LoadUserInfo();
            // The VIP view calls this delegate when it closes; closeVip ignores the string it
            // passes.
            vipView.closeVip = new VipView.CloseLVip(closeVip);
        }
        void closeVip(string s)
        {
            // Looks the view up by its registered name; it is the same instance as the field,
            // which the local variable hides. The view is removed from the panel before its name
            // is unregistered.
            VipView vipView = stackPanel1.FindName("vipView") as VipView;
            stackPanel1.Children.Remove(vipView);
            stackPanel1.UnregisterName("vipView");
        }
        public void ClickSet()
        {
            // Uses the same register, add and callback pattern as ClickVip, and also hides JBImage
            // while the settings view is open.
            stackPanel1.RegisterName("orgView", orgView);
            stackPanel1.Children.Add(orgView);
            orgView.closeSet = new OrgSetView.CloseSet(closeSet);
            JBImage.Visibility = Visibility.Collapsed;
        }
        void closeSet(string s)
        {
            OrgSetView orgView = stackPanel1.FindName("orgView") as OrgSetView;
            // Closing the settings view also calls ChangeDict on the cached Original page before
            // the view is taken off the panel; JBImage is then shown again.
            original.ChangeDict();
            stackPanel1.Children.Remove(orgView);
            stackPanel1.UnregisterName("orgView");
            JBImage.Visibility = Visibility.Visible;
        }
        public void ClickLogin(object sender, MouseButtonEventArgs e)
        {
            // The user counts as logged in only when userid is non-empty; a logged-in click opens
            // the user menu popup instead of a login form.
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                showChooseUserInfoPopup.IsOpen = true;
            }
            else
            {
                // A new LoginView is created for each attempt and registered as "loginView", so
                // getInfo must remove it before another one is added under that name.
                LoginView loginView = new LoginView();
                stackPanel1.RegisterName("loginView", loginView);
                stackPanel1.Children.Add(loginView);
                loginView.closeLogin = new LoginView.CloseLogin(getInfo);
            }
        }
        /// <summary>
        /// Callback from the login view: the view is removed and unregistered, then
        /// changeLoginStatus reads the settings again, so whatever the login stored shows up in the
        /// header.
        /// </summary>
        void getInfo(string s)
        {
            LoginView loginView = stackPanel1.FindName("loginView") as LoginView;
            stackPanel1.Children.Remove(loginView);
            stackPanel1.UnregisterName("loginView");
            changeLoginStatus();

        }
        private void userInfoMenu1MouseEnter(object sender, MouseEventArgs e)
        {
            // The Tag carries the icon path for this menu entry; hovering switches to the variant
            // whose file name ends in an extra 1, and leaving switches back.
            userInfoMenu_1.Tag = "/Assets/Images/myicon11.png";
        }

        private void userInfoMenu1MouseLeave(object sender, MouseEventArgs e)
        {
            userInfoMenu_1.Tag = "/Assets/Images/myicon1.png";
        }
        private void userInfoMenu2MouseEnter(object sender, MouseEventArgs e)
        {
            userInfoMenu_2.Tag = "/Assets/Images/myicon21.png";
        }

        private void userInfoMenu2MouseLeave(object sender, MouseEventArgs e)
        {
            userInfoMenu_2.Tag = "/Assets/Images/myicon2.png";
        }
        private void userInfoMenu3MouseEnter(object sender, MouseEventArgs e)
        {
            userInfoMenu_3.Tag = "/Assets/Images/myicon31.png";
        }

        private void userInfoMenu3MouseLeave(object sender, MouseEventArgs e)
        {
            userInfoMenu_3.Tag = "/Assets/Images/myicon3.png";
        }
        private void userInfoMenu4MouseEnter(object sender, MouseEventArgs e)
        {
            userInfoMenu_4.Tag = "/Assets/Images/myicon41.png";
        }

        private void userInfoMenu4MouseLeave(object sender, MouseEventArgs e)
        {
            userInfoMenu_4.Tag = "/Assets/Images/myicon4.png";
        }
        private void ShowUserInfo1(object sender, RoutedEventArgs e)
        {
            // Closes the choice popup, shows the cover and the user-info panel, resets the panel
            // with initUserInfo and then selects its first tab; ShowUserInfo2 and ShowUserInfo3
            // differ only in the radio button they select.
            showChooseUserInfoPopup.IsOpen = false;
            ShowUserInfo(null, null);
            userInfo.initUserInfo();
            userInfo.RadioButton1_Checked(null, null);
        }
        private void ShowUserInfo2(object sender, RoutedEventArgs e)
        {
            showChooseUserInfoPopup.IsOpen = false;
            ShowUserInfo(null, null);
            userInfo.initUserInfo();
            userInfo.RadioButton2_Checked(null, null);
        }
        private void ShowUserInfo3(object sender, RoutedEventArgs e)
        {
            showChooseUserInfoPopup.IsOpen = false;
            ShowUserInfo(null, null);
            userInfo.initUserInfo();
            // This entry selects RadioButton4 on the panel.
            userInfo.RadioButton4_Checked(null, null);
        }
        private void ShowUserInfo(object sender, MouseButtonEventArgs e)
        {
            // showCover is shared with the update prompts; CloseShowUserinfo hides it together
            // with the panel.
            showCover.Visibility = Visibility.Visible;
            showUserinfo.Visibility = Visibility.Visible;
        }
        public void CloseShowUserinfo()
        {
            showCover.Visibility = Visibility.Collapsed;
            showUserinfo.Visibility = Visibility.Collapsed;
        }
        //退出登录
        public void LoginOut(object sender, RoutedEventArgs e)
        {
            // Logging out writes empty strings to every stored user key; since changeLoginStatus
            // and ClickLogin test only length, empty values count as logged out.
            UserInfo.UpdateSettingString("userid", "");
            UserInfo.UpdateSettingString("vipstatus", "");
            UserInfo.UpdateSettingString("vipendtime", "");
            UserInfo.UpdateSettingString("userName", "");
            UserInfo.UpdateSettingString("userImage", "");
            UserInfo.UpdateSettingString("telephone", "");
            UserInfo.UpdateSettingString("sid","");
            showChooseUserInfoPopup.IsOpen = false;
            // The header is reset directly here, to the default avatar and the sign-in label, and
            // any open user panel and its cover are hidden.
            userImage.Source = new BitmapImage(new Uri("../Assets/images/avatar.png", UriKind.Relative));
            userName.Text = "登录/注册";
            showCover.Visibility = Visibility.Collapsed;
            showUserinfo.Visibility = Visibility.Collapsed;
        }
        //检测更新
        public void mandatoryUpdate()
        {
            // Both update prompts show over the shared cover; downloadNewVersionAPP hides either
            // one when the download starts.
            showMandatoryUpdatePopup.Visibility = Visibility.Visible;
            showCover.Visibility = Visibility.Visible;
        }
        public void upgrade()
        {
            showUpgradePopup.Visibility = Visibility.Visible;
            showCover.Visibility = Visibility.Visible;
        }
        private void downloadNewVersionAPP(object sender, MouseButtonEventArgs e)
        {
            // Starting the download hides whichever prompt was open and shows the progress panel
            // in its place.
            showUpgradePopup.Visibility = Visibility.Collapsed;
            showMandatoryUpdatePopup.Visibility = Visibility.Collapsed;
            showDownloadProgress.Visibility = Visibility.Visible;
            var url = string.Empty;
            // Each APP.DifferentMarket value from "0" to "5" picks its own download file; any
            // other value leaves url empty, and new Uri("") throws UriFormatException below.
            if ("0" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwrite_update.new"; 
            }
            if ("1" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwrite360_update.new";
            }
            if ("2" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwriteHuaWei_update.new";
            }
            if ("3" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwriteLenovo_update.new";
            }
            if ("4" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwriteJinShan_update.new";
            }
            if ("5" == APP.DifferentMarket)
            {
                url = "https://downloads.example/windows/app/aiwriteOthers_update.new";
            }
            // The file is saved in the process's current working directory, and UpdateApp looks
            // for both the download and the executable in that same directory.
            string path = Directory.GetCurrentDirectory();//应用程序当前目录
            string filename = string.Empty;
            string file = string.Empty;
            // filename only becomes the user-state token of the download; it does not decide where
            // the file is written.
            if ("0" == APP.DifferentMarket)
            {
                filename = "aiwrite_update.new";
            }
            if ("1" == APP.DifferentMarket)
            {
                filename = "aiwrite360_update.new";
            }
            if ("2" == APP.DifferentMarket)
            {
                filename = "aiwriteHuaWei_update.new";
            }
            if ("3" == APP.DifferentMarket)
            {
                filename = "aiwriteLenovo_update.new";
            }
            if ("4" == APP.DifferentMarket)
            {
                filename = "aiwriteJinShan_update.new";
            }
            if ("5" == APP.DifferentMarket)
            {
                filename = "aiwriteOthers_update.new";
            }
            // file is the working directory joined with the same name that filename holds, so for
            // "0" it ends in aiwrite_update.new; UpdateApp rebuilds exactly this path.
            if ("0" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwrite_update.new");//linux"/"、windows"//" 
            }
            if ("1" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwrite360_update.new");//linux"/"、windows"//" 
            }
            if ("2" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwriteHuaWei_update.new");//linux"/"、windows"//" 
            }
            if ("3" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwriteLenovo_update.new");//linux"/"、windows"//" 
            }
            if ("4" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwriteJinShan_update.new");//linux"/"、windows"//" 
            }
            if ("5" == APP.DifferentMarket)
            {
                file = System.IO.Path.Combine(path, "aiwriteOthers_update.new");//linux"/"、windows"//" 
            }
            // Because the download starts on the UI thread, WebClient raises its progress and
            // completion events through that thread's synchronisation context, so the handlers
            // below can update controls directly.
            WebClient wc = new WebClient();
            wc.DownloadProgressChanged += wc_DownloadProgressChanged;
            wc.DownloadFileCompleted += wc_DownloadFileCompleted;
            wc.DownloadFileAsync(new Uri(url), file, filename);
            wc.Dispose();
        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)//下载进度回调函数
        {
            // The bar's range is in bytes: with 5,000,000 bytes expected and 1,250,000 received,
            // the bar sits a quarter full and the label reads 25%; WebClient reports
            // TotalBytesToReceive as -1 when the server sends no length.
            proBarDownLoad.Minimum = 0;
            proBarDownLoad.Maximum = e.TotalBytesToReceive;
            proBarDownLoad.Value = e.BytesReceived;
            lblPercent.Text = e.ProgressPercentage.ToString() + "%";
        }
        private void wc_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)//下载完成的回调函数
        {
            // The progress panel is hidden whatever the outcome.
            showDownloadProgress.Visibility = Visibility.Collapsed;
            if (e.Error != null || e.Cancelled)
            {
                // 下载失败或取消：不进入安装，提示后回到更新弹窗重试
                MessageBox.Show(e.Error != null ? e.Error.Message : "下载已取消");
                // After an error or a cancellation the user goes back to the mandatory prompt,
                // whichever prompt started the download.
                showMandatoryUpdatePopup.Visibility = Visibility.Visible;
                return;
            }
            // Only a completed, uncancelled download with no error reaches the download-complete
            // panel.
            showDownloadComplete.Visibility = Visibility.Visible;
        }
        private void CloseshowUpgradePopup(object sender, MouseButtonEventArgs e)
        {
            // Also closes showSetPopup, then hides the optional prompt and the cover.
            showSetPopup.IsOpen = false;
            showUpgradePopup.Visibility = Visibility.Collapsed;
            showCover.Visibility = Visibility.Collapsed;
        }
        private void UpdateApp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Uses the same per-channel file names and the same working directory as
                // downloadNewVersionAPP, so it finds the file that download wrote.
                string newFilepath = Directory.GetCurrentDirectory();
                string aiwrite_update = string.Empty;
                if ("0" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwrite_update.new");
                }
                if ("1" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwrite360_update.new");
                }
                if ("2" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwriteHuaWei_update.new");
                }
                if ("3" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwriteLenovo_update.new");
                }
                if ("4" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwriteJinShan_update.new");
                }
                if ("5" == APP.DifferentMarket)
                {
                    aiwrite_update = System.IO.Path.Combine(newFilepath, "aiwriteOthers_update.new");
                }
                // The executable is expected to be named after APP.AppName with ".exe", next to
                // the download; the old copy gets the same name with ".old".
                string filepath = System.IO.Path.Combine(newFilepath, APP.AppName + ".exe");
                string filepathOld = System.IO.Path.Combine(newFilepath, APP.AppName + ".old");
                // The window is closed first, and the method then carries on with the file swap.
                this.Close();
                // 没有下载好的新文件时不动旧程序，免得程序被改名后无法启动
                if (!File.Exists(aiwrite_update))
                {
                    throw new FileNotFoundException("没有找到更新文件", aiwrite_update);
                }
                // The current executable is moved aside first to free its name for the new file;
                // the overwrite flag replaces any ".old" file left by an earlier update.
                File.Move(filepath, filepathOld, true);
                File.Move(aiwrite_update, filepath);
                // Starts the new file, which now has the executable's name.
                Process.Start(filepath);
            }
            catch (Exception ex)
            {
                // Any failure ends here, whether the update file is missing, a move fails or the
                // start fails: the message is shown and APP.WebAIWrite is passed to explorer.exe
                // so the user can get the program from the website.
                MessageBox.Show(ex.Message);
                Process.Start("explorer.exe", APP.WebAIWrite);
            }
        }
        private void ShowAppletPopup(object sender, MouseEventArgs e)
        {
            // Closing and then opening the popup makes it appear again each time the pointer
            // enters, even if it was still open; SmallImage is loaded from a relative path.
            SmallImage.Source = new BitmapImage(new Uri(APP.SmallImage,UriKind.Relative));
            showAppletPopup.IsOpen = false;
            showAppletPopup.IsOpen = true;
        }
        private void CloseShowAppletPopup(object sender, MouseEventArgs e)
        {
            showAppletPopup.IsOpen = false;
        }
        private void ShowServeWechatPopup(object sender, MouseEventArgs e)
        {
            // For the app id "winaiw" the support entry opens a web page instead of the popup,
            // with name and userid as query values, e.g.
            // "...sdkCrmSenior.html?name=winaiw&userid=123"; userid is empty when logged out.
            if (APP.AppId == "winaiw")
            {
                var url = APP.WebAIWrite + "sdkCrmSenior.html?" + "name=" + APP.AppId + "&userid=" + UserInfo.GetSettingString("userid");
                Process.Start("explorer.exe", url);
                return;
            }
            // Unlike SmallImage, APP.KefuImage is loaded with no UriKind, so it must be an
            // absolute URI.
            KefuImage.Source = new BitmapImage(new Uri(APP.KefuImage));
            showServeWechatPopup.IsOpen = false;
            showServeWechatPopup.IsOpen = true;
        }
        private void CloseShowServeWechatPopup(object sender, MouseEventArgs e)
        {
            showServeWechatPopup.IsOpen = false;
        }
        //点击官网
        private void ClickWeb(object sender, MouseButtonEventArgs e)
        {
            // Passes the site address in APP.WebAIWrite to explorer.exe to open it.
            Process.Start("explorer.exe", APP.WebAIWrite);
        }
        public void ShowAiMenu()
        {
            // aiMenu and menu take turns: the template menu replaces the main menu here, and
            // ShowMenu swaps them back.
            aiMenu.Visibility = Visibility.Visible;
            menu.Visibility = Visibility.Collapsed;
        }
        public void ShowMenu(object sender, MouseButtonEventArgs e)
        {
            aiMenu.Visibility = Visibility.Collapsed;
            menu.Visibility = Visibility.Visible;
            // Going back to the main menu also returns the content area to the first menu page.
            checkedMenu1(null, null);
        }
        private void ShowMenuList0(object sender, MouseButtonEventArgs e)
        {
            // Works as a toggle: while the group's "show" arrow is visible the group is collapsed,
            // so it is loaded and expanded; otherwise only this group is folded back.
            if (showMenuList0.Visibility == Visibility.Visible)
            {
                // The JSON setting is read again on every expansion; an empty or "null" setting
                // makes Newtonsoft return null, which the ?? turns into an empty list. Grouping by
                // type and keeping group "1" leaves the type-1 templates.
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "1")
                .SelectMany(g => g)
                .ToList();
                // Items are matched by title, so every template in the group that shares the last
                // picked title is ticked.
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList0_.ItemsSource = result;
                // ChangeStatus expands group 0 and collapses every other group, so only one group
                // is open at a time.
                ChangeStatus("0");
            }
            else
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList1(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList1.Visibility == Visibility.Visible)
            {
                // The second group lists templates of type "2"; group n always holds type n+1.
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "2")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList1_.ItemsSource = result;
                // Opens group 1 through ChangeStatus and folds the others.
                ChangeStatus("1");
            }
            else
            {
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList2(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList2.Visibility == Visibility.Visible)
            {
                // The third group lists templates of type "3".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "3")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList2_.ItemsSource = result;
                ChangeStatus("2");
            }
            else
            {
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList3(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList3.Visibility == Visibility.Visible)
            {
                // The fourth group lists templates of type "4".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "4")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList3_.ItemsSource = result;
                ChangeStatus("3");
            }
            else
            {
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList4(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList4.Visibility == Visibility.Visible)
            {
                // The fifth group lists templates of type "5".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "5")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList4_.ItemsSource = result;
                ChangeStatus("4");
            }
            else
            {
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList5(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList5.Visibility == Visibility.Visible)
            {
                // The sixth group lists templates of type "6".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "6")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList5_.ItemsSource = result;
                ChangeStatus("5");
            }
            else
            {
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList6(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList6.Visibility == Visibility.Visible)
            {
                // The seventh group lists templates of type "7".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "7")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList6_.ItemsSource = result;
                ChangeStatus("6");
            }
            else
            {
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList7(object sender, MouseButtonEventArgs e)
        {
            if (showMenuList7.Visibility == Visibility.Visible)
            {
                // The eighth group lists templates of type "8".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .GroupBy(item => item.type)
                .Where(g => g.Key == "8")
                .SelectMany(g => g)
                .ToList();
                if (title != "")
                {
                    foreach (var item in result)
                    {
                        if (item.title == title)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
                menuList7_.ItemsSource = result;
                ChangeStatus("7");
            }
            else
            {
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
        }
        private void SelectAiWriter(object sender, RoutedEventArgs e)
        {
            // The clicked list item's DataContext is its template model. A fresh CustomizeAiPage
            // is placed in the content area before the model is handed to it. This path leaves the
            // title field as it was.
            var model = (sender as FrameworkElement).DataContext as CreationContentModel;
            var customizeAiPage = new CustomizeAiPage();
            Page_Change.Content = new Frame { Content = customizeAiPage };
            customizeAiPage.ChooseOneOfMenuList(model);
        }
        /// <summary>
        /// Opens a template from outside the side menu: it switches to the template menu, shows a
        /// new CustomizeAiPage, records the title, expands the group for the template's type (type
        /// "1" opens group 0 and so on) with the matching item ticked, and finally passes the model
        /// to the page.
        /// </summary>
        public void SelectOneOfAiWriter(CreationContentModel templateModel)
        {
            ShowAiMenu();
            var customizeAiPage = new CustomizeAiPage();
            Page_Change.Content = new Frame { Content = customizeAiPage };
            title = templateModel.title;
            if (templateModel.type == "1")
            {
                // This path expects templateDatas to hold at least one template of this type,
                // because the group taken with FirstOrDefault is used directly.
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "1")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList0_.ItemsSource = result;
                ChangeStatus("0");
            }
            else if (templateModel.type == "2")
            {
                // Type "2" opens group 1; the branches differ only in the type key, the list they
                // fill and the group number they pass to ChangeStatus.
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "2")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList1_.ItemsSource = result;
                ChangeStatus("1");
            }
            else if (templateModel.type == "3")
            {
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "3")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList2_.ItemsSource = result;
                ChangeStatus("2");
            }
            else if (templateModel.type == "4")
            {
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "4")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList3_.ItemsSource = result;
                ChangeStatus("3");
            }
            else if (templateModel.type == "5")
            {
                // Type "5" opens group 4.
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "5")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList4_.ItemsSource = result;
                ChangeStatus("4");
            }
            else if (templateModel.type == "6")
            {
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "6")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList5_.ItemsSource = result;
                ChangeStatus("5");
            }
            else if (templateModel.type == "7")
            {
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "7")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList6_.ItemsSource = result;
                ChangeStatus("6");
            }
            else if (templateModel.type == "8")
            {
                // Type "8" opens group 7; a type outside "1" to "8" expands no group, but the page
                // still receives the model below.
                var result = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"))
                .GroupBy(item => item.type)
                .Where(g => g.Key == "8")
                .FirstOrDefault()
                .ToList();
                foreach (var item in result)
                {
                    if (item.title == title)
                    {
                        item.IsChecked = true;
                    }
                }
                menuList7_.ItemsSource = result;
                ChangeStatus("7");
            }
            customizeAiPage.ChooseOneOfMenuList(templateModel);
        }
        /// <summary>
        /// Each group n from 0 to 7 has three parts: showMenuListN (the expand arrow),
        /// hideMenuListN (the collapse arrow) and menuListN (the list). A status from "0" to "7"
        /// opens that group, hiding its expand arrow and showing the other two parts, and folds all
        /// the others. Any other status changes nothing.
        /// </summary>
        private void ChangeStatus(string status)
        {
            if (status == "0")
            {
                showMenuList0.Visibility = Visibility.Collapsed;
                hideMenuList0.Visibility = Visibility.Visible;
                menuList0.Visibility = Visibility.Visible;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            // Status "1" opens group 1; each branch sets all 24 properties, so the result does not
            // depend on which group was open before.
            if (status == "1")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Collapsed;
                hideMenuList1.Visibility = Visibility.Visible;
                menuList1.Visibility = Visibility.Visible;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "2")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Collapsed;
                hideMenuList2.Visibility = Visibility.Visible;
                menuList2.Visibility = Visibility.Visible;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "3")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Collapsed;
                hideMenuList3.Visibility = Visibility.Visible;
                menuList3.Visibility = Visibility.Visible;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "4")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Collapsed;
                hideMenuList4.Visibility = Visibility.Visible;
                menuList4.Visibility = Visibility.Visible;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "5")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Collapsed;
                hideMenuList5.Visibility = Visibility.Visible;
                menuList5.Visibility = Visibility.Visible;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "6")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Collapsed;
                hideMenuList6.Visibility = Visibility.Visible;
                menuList6.Visibility = Visibility.Visible;
                showMenuList7.Visibility = Visibility.Visible;
                hideMenuList7.Visibility = Visibility.Collapsed;
                menuList7.Visibility = Visibility.Collapsed;
            }
            // Status "7" opens the last group.
            if (status == "7")
            {
                showMenuList0.Visibility = Visibility.Visible;
                hideMenuList0.Visibility = Visibility.Collapsed;
                menuList0.Visibility = Visibility.Collapsed;
                showMenuList1.Visibility = Visibility.Visible;
                hideMenuList1.Visibility = Visibility.Collapsed;
                menuList1.Visibility = Visibility.Collapsed;
                showMenuList2.Visibility = Visibility.Visible;
                hideMenuList2.Visibility = Visibility.Collapsed;
                menuList2.Visibility = Visibility.Collapsed;
                showMenuList3.Visibility = Visibility.Visible;
                hideMenuList3.Visibility = Visibility.Collapsed;
                menuList3.Visibility = Visibility.Collapsed;
                showMenuList4.Visibility = Visibility.Visible;
                hideMenuList4.Visibility = Visibility.Collapsed;
                menuList4.Visibility = Visibility.Collapsed;
                showMenuList5.Visibility = Visibility.Visible;
                hideMenuList5.Visibility = Visibility.Collapsed;
                menuList5.Visibility = Visibility.Collapsed;
                showMenuList6.Visibility = Visibility.Visible;
                hideMenuList6.Visibility = Visibility.Collapsed;
                menuList6.Visibility = Visibility.Collapsed;
                showMenuList7.Visibility = Visibility.Collapsed;
                hideMenuList7.Visibility = Visibility.Visible;
                menuList7.Visibility = Visibility.Visible;
            }
        }
        private void filtMenuList_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Blank or whitespace-only text brings back the grouped menu and hides the filtered
            // list.
            if (filtMenuList.Text.Trim() == "")
            {
                menuList.Visibility = Visibility.Visible;
                filterMenuList.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Keeps every template, of any type, whose title contains the trimmed text;
                // string.Contains is ordinal and case-sensitive, so typing " Report " matches
                // titles that contain "Report" but not "report".
                var result = (JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas")) ?? new ObservableCollection<CreationContentModel>())
                .Where(a => a.title.Contains(filtMenuList.Text.Trim()))
                .ToList()
                .Distinct()
                .ToList();
                menuList_.ItemsSource = result;
                menuList.Visibility = Visibility.Collapsed;
                filterMenuList.Visibility = Visibility.Visible;
            }
        }

        private void ShowReport(object sender, MouseButtonEventArgs e)
        {
            // Shows or hides the report form; the entered text is kept while it is hidden.
            reportPopup.Visibility = Visibility.Visible;
        }
        private void HideReport(object sender, MouseButtonEventArgs e)
        {
            reportPopup.Visibility = Visibility.Collapsed;
        }
        private async void ClickReport(object sender, RoutedEventArgs e)
        {
            JObject param = new JObject();
            // Both text fields are required; the method returns before the button is disabled, so
            // an incomplete form leaves the button usable.
            if (report1.Text.Length == 0 || report2.Text.Length == 0)
            {
                HandyControl.Controls.Growl.Info("内容必填", "");
                return;
            }
            // Payload sent to RequestApi.SendAdvice: the two texts, a fixed title and type, and
            // imageUrl, which is empty when no picture was chosen.
            param.Add("advice", report1.Text);
            param.Add("contact", report2.Text);
            param.Add("title", "意见反馈");
            param.Add("type", "举报");
            param.Add("url", imageUrl);
            // The button stays disabled while the request is awaited, so the same report cannot be
            // sent twice at once.
            CreateButton.IsEnabled = false;
            // A null result from SendAdvice is shown to the user as a failed report.
            if (await RequestApi.SendAdvice(param) != null)
            {
                HandyControl.Controls.Growl.Success("举报成功", "");
            }
            else
            {
                HandyControl.Controls.Growl.Info("举报失败，请稍后重试或联系客服", "");
            }
            // After either outcome the button is enabled again and the form is closed; the fields
            // are not cleared.
            CreateButton.IsEnabled = true;
            reportPopup.Visibility = Visibility.Collapsed;
        }
        private void ChooseImportCopywritingOfImage(object sender, MouseButtonEventArgs e)
        {
            // An empty or null result means no picture was chosen, and then the form is left
            // unchanged.
            var imagepath = Tools.UploadImage();
            if (!string.IsNullOrEmpty(imagepath))
            {
                // Swaps the placeholder for the preview and stores the value for ClickReport; new
                // Uri without a UriKind needs an absolute path here.
                importCopywritingOfImage_result.Visibility = Visibility.Collapsed;
                importCopywritingOfImage_result2.Visibility = Visibility.Visible;
                imageUrl = imagepath;
                ImageUpload.Source = new BitmapImage(new Uri(imageUrl));
            }
        }
    }
}
