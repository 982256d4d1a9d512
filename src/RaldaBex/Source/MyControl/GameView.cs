/*
 * Hosts one game for one account: an embedded WebBrowser shows the lobby page with the account's
 * details set as cookies, and a second WebBrowser shows a side page in the left panel. Choosing a
 * server swaps the lobby browser for a CefGlue CefWebBrowser that loads the game-play URL with the
 * account's credentials in the query string. New-window and popup requests from these browsers are
 * intercepted: server links start the game in place, links to known game hosts and account clicks
 * raise OpenGameEventHandler, and other links go out through OpenNewUrlEventHandler or to the
 * system browser. The left panel lists every account in AllGlobalData.userlist with its avatar and
 * can collapse to a 60-pixel strip; leftTF records which layout is active and GameView_SizeChanged
 * lays out panel_index from it.
 */
using RaldaBex.Common;
using RaldaBex.Common.HttpManager;
using System;
using System.Net;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Source.Forms;
using CoreAudio;

namespace RaldaBex.Source.MyControl
{
    /// <summary>
    /// 游戏界面
    /// </summary>
    public class GameView : UserControl
    {
        /// <summary>
        /// Asks the hosting code to open a game; gHost and gName identify the game, uName the
        /// account and sId the server, which is passed empty when no server is chosen.
        /// </summary>
        public delegate void OpenGameEvent(String gHost, String gName, String uName, String sId);
        public delegate void OpenNewUrlEvent(String Url);
        public delegate void OpenSmallGameEvent(String gId, String gName, String Url);
        public event OpenGameEvent OpenGameEventHandler;
        public event OpenNewUrlEvent OpenNewUrlEventHandler;
        public event OpenSmallGameEvent OpenSmallGameEventHandler;
        /// <summary>
        /// Raised with this control as sender when the boss-key button is clicked; what happens
        /// next is left to the subscriber.
        /// </summary>
        public delegate void BossKeyClickedEvent(object sender);
        public event BossKeyClickedEvent BossKeyClicked;

        public int Tabcount { get; set; }
        //已进入服务器
        public bool isGaming { get { return browser != null; } }

        /// <summary>
        /// Game browser; null until loginGame runs, and its presence is what switches refresh,
        /// fullscreen and isGaming into game mode.
        /// </summary>
        private Xilium.CefGlue.WindowsForms.CefWebBrowser browser;
        /// <summary>
        /// Lobby browser shown in panel_index; loginGame disposes it and sets it to null when a
        /// game starts.
        /// </summary>
        private System.Windows.Forms.WebBrowser webbrowser;
        private System.Windows.Forms.WebBrowser browserleft;
        /// <summary>
        /// Fullscreen form that takes the game browser as its child while fullscreen is active.
        /// </summary>
        private RaldaBex.Source.Forms.MyMaxForm mys;
        /// <summary>
        /// True while the full account panel is shown, false while only the 60-pixel strip is
        /// shown.
        /// </summary>
        private bool leftTF = true;
        /// <summary>
        /// url is the lobby address and also the address setCookies writes cookies for; an empty
        /// serverid means no server has been entered yet.
        /// </summary>
        private String url, serverid="", gamehost="", gamename = "";
        /// <summary>
        /// Account whose id, name, token and email go into the cookies and the game URL.
        /// </summary>
        private UserBean curUser;
        /// <summary>
        /// One tooltip shared by every hover handler.
        /// </summary>
        ToolTip tip = new ToolTip();
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="game_host">游戏host</param>
        /// <param name="game_name">游戏名称</param>
        /// <param name="user_name">用户名称</param>
        /// <param name="server_id">服务器ID</param>
        public GameView(String game_host, String game_name, String user_name = "", String server_id = "")
        {
            //双缓冲
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);


            // Designer controls must exist before the fields below are used and before
            // UpdateUserList fills listView_account.
            InitializeComponent();
            this.gamehost = game_host;
            this.gamename = game_name;
            this.serverid = server_id;

            // An empty user_name selects the global current account; otherwise the first entry of
            // userlist with that user_name is used, and if none matches curUser stays null.
            if (user_name.Equals(""))
            {
                this.curUser = AllGlobalData.curuser;
            }
            else
            {
                foreach (var i in AllGlobalData.userlist)
                {
                    if (user_name.Equals(i.user_name))
                    {
                        this.curUser = i;
                        break;
                    }
                }
            }
            // Fills the avatar list at construction, before the Load handler runs.
            UpdateUserList();
        }
        /// <summary>
        /// Tab title in the form account|game, e.g. user_name "player1" and gamename "Legend" give
        /// "player1|Legend".
        /// </summary>
        public string getTitle()
        {
            return curUser.user_name + "|" + gamename;
        }
        /// <summary>
        /// Each existing browser is first pointed at about:blank to stop its page, then disposed;
        /// any exception is logged rather than thrown to the caller.
        /// </summary>
        public void Delrelease()
        {
            try
            {
                if (browser != null)
                {
                    browser.Browser.GetMainFrame().LoadUrl("about:blank");
                    browser.Dispose();
                }
                if (webbrowser != null)
                {
                    webbrowser.Navigate("about:blank");
                    webbrowser.Dispose();
                }
                if (browserleft != null)
                {
                    browserleft.Navigate("about:blank");
                    browserleft.Dispose();
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }
        //设置静音
        public void SetMute(Boolean tag)
        {
            // Works on the system's default playback endpoint, so true mutes all audio on that
            // device, not just this control; false unmutes it.
            MMDeviceEnumerator deviceEnum = new CoreAudio.MMDeviceEnumerator();//获取本地音频设备(如音箱)对象  
            MMDevice device = deviceEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
            device.AudioEndpointVolume.Mute = tag;//此处master声卡静音值，false为开启、true为静音  
        }
        /// <summary>
        /// 更新ListView(头像)
        /// </summary>
        public void UpdateUserList()
        {
            //更新小头像集合
            imageListLargeIcon.Images.Clear();
            // Avatars are added in userlist order so that image n belongs to the nth account; the
            // second loop relies on this order.
            foreach (UserBean a in AllGlobalData.userlist)
            {
                try
                {
                    Image img = UserDoAction.UserHead(a.user_id);
                    imageListLargeIcon.Images.Add(AppBasicTool.TransformImg(img));
                }
                catch (Exception e)
                {
                    // 头像取不到时放一张空白图，保持列表项按位置对应的头像序号
                    imageListLargeIcon.Images.Add(new Bitmap(50, 50));
                    AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + e.ToString());
                }
            }
            // The list shows 50x50 icons, replacing the 70x70 size set in the designer.
            listView_account.LargeImageList = imageListLargeIcon;
            listView_account.View = System.Windows.Forms.View.LargeIcon;
            listView_account.LargeImageList.ImageSize = new System.Drawing.Size(50, 50);

            // Drawing is suspended while the items are removed and rebuilt, and resumed by
            // EndUpdate below.
            listView_account.BeginUpdate();

            listView_account.Clear();

            // Item n points at image n, e.g. the third account in userlist gets ImageIndex 2.
            int index = 0;
            foreach (UserBean a in AllGlobalData.userlist)
            {
                ListViewItem item = new ListViewItem();
                item.ImageIndex = index;
                item.Text = a.user_name;
                listView_account.Items.Add(item);
                index++;
            }

            listView_account.EndUpdate();
        }

        /// <summary>
        /// Re-lays out panel_index whenever the control resizes; with the full panel at 210 wide
        /// and the control at 1300x796, panel_index becomes 1090x796, and with the strip at 60 wide
        /// it sits at x=60 and becomes 1240x796.
        /// </summary>
        private void GameView_SizeChanged(object sender, EventArgs e)
        {
            if (leftTF)
            {
                panel_index.Dock = DockStyle.Bottom;
                panel_index.Height = this.Size.Height;
                System.Threading.Thread.Sleep(50);
                panel_index.Dock = DockStyle.None;
                panel_index.Size = new System.Drawing.Size(this.Size.Width - panel_left.Width, this.Size.Height);
            }
            else
            {
                panel_index.Dock = DockStyle.None;
                panel_index.Height = this.Size.Height;
                System.Threading.Thread.Sleep(50);
                miniLeftPanel.Height = this.Size.Height;
                panel_index.Location = new Point(miniLeftPanel.Width, 0);
                panel_index.Size = new System.Drawing.Size(this.Size.Width - miniLeftPanel.Width, this.Size.Height);
            }
        }

        /// <summary>
        /// Runs once when the control loads; it builds both browsers here rather than in the
        /// constructor, after curUser and gamehost are known.
        /// </summary>
        private void GameView_Load(object sender, EventArgs e)//加载
        {
            smallPBox.MouseHover += new EventHandler(pictureBox_MouseHover);
            closePBox.MouseHover += new EventHandler(pictureBox_MouseHover);
            pictureBox1.MouseHover += new EventHandler(pictureBox_MouseHover);
            pictureBox2.MouseHover += new EventHandler(pictureBox_MouseHover);
            pictureBox3.MouseHover += new EventHandler(pictureBox_MouseHover);

            smallPBBtn.MouseHover += new EventHandler(pictureBox_MouseHover);
            refreshPBBtn.MouseHover += new EventHandler(pictureBox_MouseHover);
            fullscreenPBBtn.MouseHover += new EventHandler(pictureBox_MouseHover);
            bossKeyPBBtn.MouseHover += new EventHandler(pictureBox_MouseHover);

            // Fixes the left column at 210 pixels wide with a 270-pixel side page at its bottom,
            // regardless of designer sizes.
            panel_web_left.Height = 270;
            panel_left.Width = 210;
            panel_left.Height = this.Size.Height;
            panel_web_left.Width = 210;
            listView_account.Width = 210;
            // The strip starts 28 pixels down, below the toolbar row, so its height is the control
            // height minus 28; it stays hidden until the panel is collapsed.
            miniLeftPanel.Location = new Point(0, 28);
            miniLeftPanel.Size = new Size(60, this.Size.Height-28);

            miniLeftPanel.Hide();

            //Js选项
            JavaScriptEvent wjs = new JavaScriptEvent();
            wjs.OpenGameEventHandler += new JavaScriptEvent.OpenGameEvent(Js_OpenGameEventHandler);
            wjs.OpenSmallGameEventHandler += new JavaScriptEvent.OpenSmallGameEvent(Js_OpenSmallGameEventHandler);

            //游戏页面
            this.url = "http://www.gamehall.example/game.php?client=pcclient&host=" + gamehost;
            this.webbrowser = new System.Windows.Forms.WebBrowser();
            this.webbrowser.ScriptErrorsSuppressed = true;
            this.webbrowser.IsWebBrowserContextMenuEnabled = false;
            this.webbrowser.NewWindow += webBrowser_NewWindow;
            this.webbrowser.ObjectForScripting = wjs;
            this.webbrowser.Dock = DockStyle.Fill;
            // Cookies are scoped to url, so they are written after url is built and before
            // Navigate sends the first request.
            setCookies();
            this.webbrowser.Navigate(url);

            this.panel_index.Controls.Add(this.webbrowser);

           
            //左边页面
            this.browserleft = new System.Windows.Forms.WebBrowser();
            this.browserleft.IsWebBrowserContextMenuEnabled = false;
            this.browserleft.ScrollBarsEnabled = false;
            this.browserleft.ScriptErrorsSuppressed = true;
            this.browserleft.ObjectForScripting = wjs;
            this.browserleft.NewWindow += webBrowser_NewWindow;
            this.browserleft.Navigate("http://www.gamehall.example/gameBox/web/left2.php");
            this.panel_web_left.Controls.Add(this.browserleft);
            browserleft.Dock = DockStyle.Fill;

            //根据serverid选择是否进入游戏
            if (serverid!="")
            {
                loginGame(serverid);
            }
        }
        /// <summary>
        /// Passes small-game requests from page scripts straight to the host.
        /// </summary>
        private void Js_OpenSmallGameEventHandler(string gId, string gName, string Url)
        {
            if (OpenSmallGameEventHandler != null)
                OpenSmallGameEventHandler(gId,gName,Url);
        }

        /// <summary>
        /// The uName argument is ignored and replaced by this view's account, so requests from page
        /// scripts and from SmallForm open games as curUser.
        /// </summary>
        private void Js_OpenGameEventHandler(String gHost, String gName, String uName, String sId)
        {
            if (OpenGameEventHandler != null)
                OpenGameEventHandler(gHost, gName, this.curUser.user_name, sId);
        }
        /// <summary>
        /// 游戏内部js响应方法（打开新游戏）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void browser_BeforePopup(object sender, Xilium.CefGlue.WindowsForms.BeforePopupEventArgs e)
        {
            // Server and game ids are published globally before dispatching, so whoever opens the
            // new URL can read them.
            AllGlobalData.server_id = serverid;
            AllGlobalData.game_id = GameDoAction.getGameByHost(gamehost).game_id;
            //打开浏览器
            if (e.TargetUrl.Contains("pay-game"))
            {
                if (OpenNewUrlEventHandler != null)
                    OpenNewUrlEventHandler("http://www.gamehall.example/pay-game.php");
            }
            else if (e.TargetUrl.Contains("bbs"))
            {
                // Forum links open in the system's default browser.
                System.Diagnostics.Process.Start("http://bbs.gamehall.example");
                e.Handled = true;
                return;
            }
            else
            {
                if (OpenNewUrlEventHandler != null)
                    OpenNewUrlEventHandler(e.TargetUrl);
            }
            // Every path marks the popup handled, so Cef never opens a window of its own.
            e.Handled = true;
        }

        private void pictureBox_MouseHover(object sender, EventArgs e)
        {
            // Matches on the Name values set in InitializeComponent; a control whose name is not
            // listed shows no tooltip.
            switch(((PictureBox)sender).Name)
            {
                case "smallPBox":
                    tip.Show("小号与游戏收藏管理", smallPBox);
                    break;
                case "closePBox":
                    tip.Show("关闭小号列表", closePBox);
                    break;
                case "refreshPBBtn":
                    tip.Show("刷新", refreshPBBtn);
                    break;
                case "smallPBBtn":
                    tip.Show("关闭小号列表", smallPBBtn);
                    break;
                case "fullscreenPBBtn":
                    tip.Show("全屏", fullscreenPBBtn);
                    break;
                case "bossKeyPBBtn":
                    tip.Show("老板键", bossKeyPBBtn);
                    break;
                case "pictureBox1":
                    tip.Show("全屏", pictureBox1);
                    break;
                case "pictureBox2":
                    tip.Show("刷新", pictureBox2);
                    break;
                case "pictureBox3":
                    tip.Show("显示小号列表", pictureBox3);
                    break;
            }
        }

        /// <summary>
        /// 处理页面跳转
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser_NewWindow(object sender, CancelEventArgs e)
        {
            // StatusText holds the address of the link being opened, and every branch below reads
            // the target from it.
            AllGlobalData.server_id = serverid;
            AllGlobalData.game_id = GameDoAction.getGameByHost(gamehost).game_id;
            WebBrowser wb = (WebBrowser)sender;
            //对需要打开的url进行判断，截取host，判断host是否跟开游戏相关
            if (wb.StatusText.Contains("game_play"))//h首页游戏链接
            {
                // This local shadows the field; loginGame then stores it into the field.
                String serverid = StringTool.getServerid(wb.StatusText);
                //打开游戏
                loginGame(serverid);
                e.Cancel = true;
            }
            else if (wb.StatusText.Contains("download"))
            {
                // Download links are the only case where the browser is allowed to open its own
                // new window.
                e.Cancel = false;
            }
            else if (wb.StatusText.Contains("bbs"))
            {
                System.Diagnostics.Process.Start("http://bbs.gamehall.example");
                e.Cancel = true;
                return;
            }
            else
            {
                // An empty host means no game host could be parsed, so the link falls through to
                // the generic URL path.
                String host = StringTool.getHost(wb.StatusText);
                if (!host.Equals(""))//包含host
                {
                    GameBean g = GameDoAction.getGameByHost(host);
                    if (g != null)//非游戏首页游戏链接
                    {
                        if (OpenGameEventHandler != null)
                            OpenGameEventHandler(host, g.game_name, curUser.user_name,"");//打开游戏
                        e.Cancel = true;
                        return;
                    }
                }
                // Records which account the generic URL was opened for before asking the host to
                // open it.
                AllGlobalData.targetUser = curUser;

                if (OpenNewUrlEventHandler != null)
                    OpenNewUrlEventHandler(wb.StatusText);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes five account fields as cookies for url so the lobby request carries the account's
        /// identity and token.
        /// </summary>
        private void setCookies()
        {
            NativeMethods.InternetSetCookie(url, "user_id", curUser.user_id);
            NativeMethods.InternetSetCookie(url, "user_name", curUser.user_name);
            NativeMethods.InternetSetCookie(url, "user_nick", curUser.user_nick);
            NativeMethods.InternetSetCookie(url, "user_email", curUser.user_email);
            NativeMethods.InternetSetCookie(url, "user_token", curUser.user_token);

        }


        /// <summary>
        /// Callback from the fullscreen form; it adds the control held in AllGlobalData.Webs back
        /// into panel_index.
        /// </summary>
        private void BackView()
        {
            this.panel_index.Controls.Add(AllGlobalData.Webs);
        }

        /// <summary>
        /// 登陆游戏
        /// </summary>
        /// <param name="serverid">服务器ID</param>
        private void loginGame(String serverid)
        {
            // The field is updated so later popups and new-window requests publish the current
            // server.
            this.serverid = serverid;

            // Each value is URL-encoded, e.g. a server id of "s 1" becomes "&server_id=s+1".
            string getstr = "&server_id=" + WebUtility.UrlEncode(serverid) + "&user_id=" + WebUtility.UrlEncode(curUser.user_id) + "&user_name=" + WebUtility.UrlEncode(curUser.user_name) + "&user_token=" + WebUtility.UrlEncode(curUser.user_token) + "&user_email=" + WebUtility.UrlEncode(curUser.user_email);
            // The lobby browser is blanked, disposed and cleared, so refresh afterwards takes the
            // Cef path.
            if (webbrowser != null)
            {
                webbrowser.Navigate("");
                webbrowser.Dispose();
                webbrowser = null;
            }
            // The first call creates the Cef browser with StartUrl; later calls reuse it and only
            // load the new game URL, so switching servers does not rebuild it.
            if (browser == null)
            {
                this.browser = new Xilium.CefGlue.WindowsForms.CefWebBrowser();
                this.browser.BeforePopup += new EventHandler<Xilium.CefGlue.WindowsForms.BeforePopupEventArgs>(browser_BeforePopup);
                browser.StartUrl = "http://www.gamehall.example/pcBox/index.php?type=web&action=game_play" + getstr;
                this.browser.Dock = DockStyle.Fill;

                this.panel_index.Controls.Remove(this.webbrowser);
                this.panel_index.Controls.Add(this.browser);
            }
            else
            {
                browser.Browser.GetMainFrame().LoadUrl("http://www.gamehall.example/pcBox/index.php?type=web&action=game_play" + getstr);
            }
        }
        /// <summary>
        /// 点击小头像触发游戏进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_account_MouseClick(object sender, MouseEventArgs e)
        {
            // Only a left click counts; the first selected item's text is the account name, and
            // the host is asked to open this same game for it with no server.
            if (e.Button == MouseButtons.Left)
            {
                foreach(ListViewItem a in listView_account.Items)
                {
                    if (a.Selected)
                    {
                        if (OpenGameEventHandler != null)
                            OpenGameEventHandler(gamehost, gamename, a.Text, "");
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 小号窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void smallPBox_Click(object sender, EventArgs e)
        {
            // Modal dialog; its game requests pass through Js_OpenGameEventHandler, so they run as
            // this view's account, and its update event rebuilds the avatar list.
            SmallForm sf = new SmallForm();
            sf.OpenGameEventHandler += new SmallForm.OpenGameEvent(Js_OpenGameEventHandler);
            sf.UpdateSmallEventHandler += new SmallForm.UpdateSmallEvent(UpdateUserList);
            sf.ShowDialog();
        }

        private void closePBox_Click(object sender, EventArgs e)
        {
            // Collapses only; with the control 1300 wide, panel_index moves to x=60 and becomes
            // 1240 wide.
            leftTF = false;
            panel_index.Size = new System.Drawing.Size(this.Size.Width - 60, this.Size.Height);
            panel_index.Location = new Point(60, 0);
            panel_left.Hide();
            miniLeftPanel.Size = new Size(60, this.Size.Height - 28);
            miniLeftPanel.Show();
        }

        /// <summary>
        /// Toggles between the two layouts and is also wired to the strip's pictureBox3; expanding
        /// uses panel_left.Width, 210 after Load.
        /// </summary>
        private void smallPBBtn_Click(object sender, EventArgs e)//小号吸附按钮
        {

            if (leftTF)
            {
                leftTF = false;
                panel_index.Size = new System.Drawing.Size(this.Size.Width - 60, this.Size.Height);
                panel_index.Location = new Point(60, 0);
                panel_left.Hide();
                miniLeftPanel.Size = new Size(60, this.Size.Height - 28);
                miniLeftPanel.Show();
            }
            else
            {
                leftTF = true;
                panel_index.Size = new System.Drawing.Size(this.Size.Width - panel_left.Width, this.Size.Height);
                panel_index.Location = new Point(panel_left.Width, 0);
                panel_left.Show();
                miniLeftPanel.Hide();
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void refreshPBBtn_Click(object sender, EventArgs e)
        {
            // In game mode the Cef page is reloaded; otherwise the cookies are written again
            // before the lobby is refreshed.
            if(browser!=null)
                this.browser.Browser.Reload();
            else
            {
                setCookies();
                webbrowser.Refresh();
            }
        }

        /// <summary>
        /// 全屏游戏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fullscreenPBBtn_Click(object sender, EventArgs e)
        {
            // Adding the game browser to the new form moves it out of panel_index; BackView is the
            // callback for putting a control back.
            if (this.browser != null)
            {
                mys = new MyMaxForm();
                mys.BackViewEvent += new MyMaxForm.BackViewEventHandler(BackView);
                mys.Controls.Add(this.browser);
                mys.Show();
            }
            else
                MessageBox.Show("非游戏模式下不允许全屏");
        }

        /// <summary>
        /// 游戏内老板键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bossKeyPBBtn_Click(object sender, EventArgs e)
        {
            // Only forwards the click; this control hides nothing itself.
            if (BossKeyClicked != null)
                BossKeyClicked(this);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// Designer-created controls; pictureBox1 to pictureBox3 live in the collapsed strip and
        /// mirror the toolbar buttons.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel_web_left;
        private System.Windows.Forms.Panel panel_left;
        private System.Windows.Forms.Panel panel_index;
        private System.Windows.Forms.ListView listView_account;
        private System.Windows.Forms.ImageList imageListLargeIcon;
        private System.Windows.Forms.PictureBox closePBox;
        private System.Windows.Forms.PictureBox smallPBox;
        private System.Windows.Forms.Panel topToolStrip;
        private System.Windows.Forms.PictureBox fullscreenPBBtn;
        private System.Windows.Forms.PictureBox bossKeyPBBtn;
        private System.Windows.Forms.PictureBox refreshPBBtn;
        private System.Windows.Forms.PictureBox smallPBBtn;
        private System.Windows.Forms.Panel miniLeftPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only the avatar ImageList; child controls are released by
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; pictureBox1, pictureBox2 and pictureBox3 reuse the fullscreen, refresh
        /// and panel-toggle handlers, so the strip behaves like the toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel_web_left = new System.Windows.Forms.Panel();
            this.panel_left = new System.Windows.Forms.Panel();
            this.topToolStrip = new System.Windows.Forms.Panel();
            this.listView_account = new System.Windows.Forms.ListView();
            this.panel_index = new System.Windows.Forms.Panel();
            this.imageListLargeIcon = new System.Windows.Forms.ImageList(this.components);
            this.miniLeftPanel = new System.Windows.Forms.Panel();
            this.fullscreenPBBtn = new System.Windows.Forms.PictureBox();
            this.bossKeyPBBtn = new System.Windows.Forms.PictureBox();
            this.refreshPBBtn = new System.Windows.Forms.PictureBox();
            this.smallPBBtn = new System.Windows.Forms.PictureBox();
            this.closePBox = new System.Windows.Forms.PictureBox();
            this.smallPBox = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            this.panel_left.SuspendLayout();
            this.topToolStrip.SuspendLayout();
            this.miniLeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fullscreenPBBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bossKeyPBBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.refreshPBBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallPBBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallPBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this.closePBox);
            this.panel2.Controls.Add(this.smallPBox);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(210, 40);
            this.panel2.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.label1.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.label1.Location = new System.Drawing.Point(3, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "小号列表";
            // 
            // panel_web_left
            // 
            this.panel_web_left.BackColor = System.Drawing.SystemColors.GrayText;
            this.panel_web_left.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_web_left.Location = new System.Drawing.Point(0, 524);
            this.panel_web_left.Name = "panel_web_left";
            this.panel_web_left.Size = new System.Drawing.Size(210, 269);
            this.panel_web_left.TabIndex = 16;
            // 
            // panel_left
            // 
            this.panel_left.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_left.BackColor = System.Drawing.Color.Transparent;
            this.panel_left.Controls.Add(this.topToolStrip);
            this.panel_left.Controls.Add(this.listView_account);
            this.panel_left.Controls.Add(this.panel2);
            this.panel_left.Controls.Add(this.panel_web_left);
            this.panel_left.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel_left.Location = new System.Drawing.Point(0, 0);
            this.panel_left.Name = "panel_left";
            this.panel_left.Size = new System.Drawing.Size(210, 793);
            this.panel_left.TabIndex = 1;
            // 
            // topToolStrip
            // 
            this.topToolStrip.BackColor = System.Drawing.Color.WhiteSmoke;
            this.topToolStrip.Controls.Add(this.bossKeyPBBtn);
            this.topToolStrip.Controls.Add(this.fullscreenPBBtn);
            this.topToolStrip.Controls.Add(this.refreshPBBtn);
            this.topToolStrip.Controls.Add(this.smallPBBtn);
            this.topToolStrip.Location = new System.Drawing.Point(30, 0);
            this.topToolStrip.Name = "topToolStrip";
            this.topToolStrip.Size = new System.Drawing.Size(180, 28);
            this.topToolStrip.TabIndex = 0;
            // 
            // listView_account
            // 
            this.listView_account.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listView_account.BackColor = System.Drawing.Color.Snow;
            this.listView_account.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView_account.Location = new System.Drawing.Point(0, 68);
            this.listView_account.Name = "listView_account";
            this.listView_account.Size = new System.Drawing.Size(210, 457);
            this.listView_account.TabIndex = 17;
            this.listView_account.UseCompatibleStateImageBehavior = false;
            this.listView_account.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_account_MouseClick);
            // 
            // panel_index
            // 
            this.panel_index.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_index.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel_index.Location = new System.Drawing.Point(210, 0);
            this.panel_index.Margin = new System.Windows.Forms.Padding(0);
            this.panel_index.Name = "panel_index";
            this.panel_index.Size = new System.Drawing.Size(1088, 793);
            this.panel_index.TabIndex = 3;
            // 
            // imageListLargeIcon
            // 
            this.imageListLargeIcon.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            this.imageListLargeIcon.ImageSize = new System.Drawing.Size(70, 70);
            this.imageListLargeIcon.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // miniLeftPanel
            // 
            this.miniLeftPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.miniLeftPanel.Controls.Add(this.pictureBox1);
            this.miniLeftPanel.Controls.Add(this.pictureBox2);
            this.miniLeftPanel.Controls.Add(this.pictureBox3);
            this.miniLeftPanel.Location = new System.Drawing.Point(71, 42);
            this.miniLeftPanel.Name = "miniLeftPanel";
            this.miniLeftPanel.Size = new System.Drawing.Size(60, 400);
            this.miniLeftPanel.TabIndex = 0;
            // 
            // fullscreenPBBtn
            // 
            this.fullscreenPBBtn.Image = RaldaBex.Properties.Resources.fullscreen;
            this.fullscreenPBBtn.Location = new System.Drawing.Point(120, 1);
            this.fullscreenPBBtn.Name = "fullscreenPBBtn";
            this.fullscreenPBBtn.Size = new System.Drawing.Size(30, 30);
            this.fullscreenPBBtn.TabIndex = 0;
            this.fullscreenPBBtn.TabStop = false;
            this.fullscreenPBBtn.Click += new System.EventHandler(this.fullscreenPBBtn_Click);
            // 
            // bossKeyPBBtn
            // 
            this.bossKeyPBBtn.Image = RaldaBex.Properties.Resources.bosskey;
            this.bossKeyPBBtn.Location = new System.Drawing.Point(150, 0);
            this.bossKeyPBBtn.Name = "bossKeyPBBtn";
            this.bossKeyPBBtn.Size = new System.Drawing.Size(30, 30);
            this.bossKeyPBBtn.TabIndex = 0;
            this.bossKeyPBBtn.TabStop = false;
            this.bossKeyPBBtn.Click += new System.EventHandler(this.bossKeyPBBtn_Click);
            // 
            // refreshPBBtn
            // 
            this.refreshPBBtn.Image = RaldaBex.Properties.Resources.refresh;
            this.refreshPBBtn.Location = new System.Drawing.Point(88, 0);
            this.refreshPBBtn.Name = "refreshPBBtn";
            this.refreshPBBtn.Size = new System.Drawing.Size(30, 30);
            this.refreshPBBtn.TabIndex = 0;
            this.refreshPBBtn.TabStop = false;
            this.refreshPBBtn.Click += new System.EventHandler(this.refreshPBBtn_Click);
            // 
            // smallPBBtn
            // 
            this.smallPBBtn.Image = RaldaBex.Properties.Resources.smallID;
            this.smallPBBtn.Location = new System.Drawing.Point(23, 3);
            this.smallPBBtn.Name = "smallPBBtn";
            this.smallPBBtn.Size = new System.Drawing.Size(60, 30);
            this.smallPBBtn.TabIndex = 0;
            this.smallPBBtn.TabStop = false;
            this.smallPBBtn.Click += new System.EventHandler(this.smallPBBtn_Click);
            // 
            // closePBox
            // 
            this.closePBox.Image = RaldaBex.Properties.Resources.close;
            this.closePBox.Location = new System.Drawing.Point(181, 8);
            this.closePBox.Name = "closePBox";
            this.closePBox.Size = new System.Drawing.Size(26, 24);
            this.closePBox.TabIndex = 7;
            this.closePBox.TabStop = false;
            this.closePBox.Click += new System.EventHandler(this.closePBox_Click);
            // 
            // smallPBox
            // 
            this.smallPBox.Image = RaldaBex.Properties.Resources.acmane;
            this.smallPBox.Location = new System.Drawing.Point(150, 10);
            this.smallPBox.Name = "smallPBox";
            this.smallPBox.Size = new System.Drawing.Size(26, 24);
            this.smallPBox.TabIndex = 7;
            this.smallPBox.TabStop = false;
            this.smallPBox.Click += new System.EventHandler(this.smallPBox_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = RaldaBex.Properties.Resources.fullscreen;
            this.pictureBox1.Location = new System.Drawing.Point(13, 109);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(30, 30);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.fullscreenPBBtn_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = RaldaBex.Properties.Resources.refresh;
            this.pictureBox2.Location = new System.Drawing.Point(13, 62);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(30, 30);
            this.pictureBox2.TabIndex = 2;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.refreshPBBtn_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = RaldaBex.Properties.Resources.showSmallID;
            this.pictureBox3.Location = new System.Drawing.Point(17, 17);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(26, 30);
            this.pictureBox3.TabIndex = 3;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.smallPBBtn_Click);
            // 
            // GameView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel_index);
            this.Controls.Add(this.panel_left);
            this.Controls.Add(this.miniLeftPanel);
            this.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "GameView";
            this.Size = new System.Drawing.Size(1300, 796);
            this.Load += new System.EventHandler(this.GameView_Load);
            this.SizeChanged += new System.EventHandler(this.GameView_SizeChanged);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel_left.ResumeLayout(false);
            this.topToolStrip.ResumeLayout(false);
            this.miniLeftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fullscreenPBBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bossKeyPBBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.refreshPBBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallPBBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.closePBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.smallPBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
