/*
 * Hosts two embedded WebBrowser panes: a left navigation pane at panel_web_left and a main content
 * pane at panel_index. Above them sit picture-box tabs, a user-name label, a sign-in label and VIP
 * and multi-user buttons. A single JavaScriptEvent object is shared by both browsers, so page
 * script in either pane calls back into this control, which passes game and URL requests to its
 * owner through its own events. Popup requests from either pane go through webBrowser_NewWindow to
 * be routed. Login state is read from AllGlobalData.curuser by UpUserLabel, which runs on Load and
 * from a once-a-minute timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Source.Forms;
using RaldaBex.Views.Forms;
using RaldaBex.Common.HttpManager;
using RaldaBex.Properties;

namespace RaldaBex.Source.MyControl
{
    public partial class MainWebView : UserControl
    {
        // 基本变量
        #region 变量区
        private string path = "";
        /// <summary>
        /// One ToolTip instance is shared by button_MouseHover for both the VIP and the multi-user
        /// buttons.
        /// </summary>
        private ToolTip tip = new System.Windows.Forms.ToolTip();
        // 定时器
        private Timer userStatusChecked = new System.Windows.Forms.Timer();
        #endregion

        /// <summary>
        /// Passed along with every title change, so the owner can tell which tab's control reported
        /// the new title.
        /// </summary>
        public int Tabcount { get; set; } 
        
        /// <summary>
        /// 初始化 
        /// </summary>
        public MainWebView()
        {
   
            // Must run first, because the panels and buttons used below are created by the
            // designer code.
            InitializeComponent();
            
            // 解决窗体闪烁问题
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            // Together with AllPaintingInWmPaint, this keeps the translucent bar drawn in
            // MainWebView_Paint from flickering on resize.
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            // UserDataInfo初始化
            if (AllGlobalData.curuser.user_id == null)
            {
                // A null id is replaced with an empty string, so later code reading user_id sees a
                // string rather than null.
                AllGlobalData.curuser.user_id = string.Empty;
            }

            // The left pane's address ends with the current user id, or with nothing when no user
            // is set.
            path = "http://www.gamebox.example/PCBox/index.php?type=web&action=left&user_id=" + AllGlobalData.curuser.user_id;

            // targetUser starts equal to the current user. webBrowser_NewWindow resets it the same
            // way before opening a generic URL.
            AllGlobalData.targetUser = AllGlobalData.curuser;
            
            // JS与C#交互
            JavaScriptEvent jsEvent = new JavaScriptEvent();
            // The same jsEvent instance is handed to both browsers, so script callbacks from
            // either pane reach these same three handlers.
            jsEvent.CallBackEventHandle += new JavaScriptEvent.OpenUrlCallBack ( js_CallBackEvent );
            jsEvent.OpenGameEventHandler += new JavaScriptEvent.OpenGameEvent ( Js_OpenGameEventHandler );
            jsEvent.OpenSmallGameEventHandler += new JavaScriptEvent.OpenSmallGameEvent(Js_OpenSmallGameEventHandler);
            //右侧游戏列表
            browser = new System.Windows.Forms.WebBrowser();
            // Only the main pane reports title changes. Titles from the left pane are never
            // forwarded.
            browser.DocumentTitleChanged += new EventHandler(Browserindex_DocumentTitleChanged);   
            // Both browsers share webBrowser_NewWindow, so popups from either pane are routed by
            // the same rules.
            browser.NewWindow += new System.ComponentModel.CancelEventHandler(webBrowser_NewWindow);
            browser.Navigate("http://www.gamebox.example/PCBox/index.php?type=web&action=index");
            browser.ScriptErrorsSuppressed = true;//去掉脚本错误显示
            browser.ObjectForScripting = jsEvent;//允许脚本和.net交互
            browser.Dock = DockStyle.Fill;
            this.panel_index.Controls.Add(browser);  
            //左侧点击游戏列表
            browserleft = new System.Windows.Forms.WebBrowser();
            browserleft.NewWindow += new System.ComponentModel.CancelEventHandler(webBrowser_NewWindow);
            browserleft.Navigate(path);
            // The left pane is locked down: no context menu, no scrollbars, no keyboard shortcuts
            // and no drag-and-drop.
            browserleft.IsWebBrowserContextMenuEnabled = false;//右键菜单
            browserleft.ScrollBarsEnabled = false;//滚动
            browserleft.ScriptErrorsSuppressed = true;//去掉脚本错误显示
            browserleft.WebBrowserShortcutsEnabled = false;//快捷键  
            browserleft.AllowWebBrowserDrop = false;//允许拖动    
            browserleft.ObjectForScripting = jsEvent;//允许脚本和.net交互
            browserleft.Dock = DockStyle.Fill;
            this.panel_web_left.Controls.Add(browserleft);
           
            // 用户登录状态监控
            userStatusChecked.Enabled = true;
            // With a 60-second interval, usually exactly one tick falls inside the 00:01 minute
            // that userStatusChecked_Tick looks for.
            userStatusChecked.Interval = 60 * 1000;//60秒检查一次
            userStatusChecked.Tick += new EventHandler(userStatusChecked_Tick);
            userStatusChecked.Start(); // 打开定时器

        }
        //定时检查
        private void userStatusChecked_Tick(object sender, EventArgs e)
        {

            //每天零点零一分刷新登陆状态
            if (DateTime.Now.ToString("HH:mm").Equals("00:01"))
            {
                // This is the only timed refresh. For example, ticks at 00:00:40 and 00:01:40 read
                // "00:00" and "00:01", so only the second one refreshes.
                UpUserLabel();
            }
        }


        #region 左侧的标签
        /// <summary>
        /// Rebuilds the top-left status area from AllGlobalData.curuser and then reloads the left
        /// pane. A null user is handled the same way as an "offline" one.
        /// </summary>
        public void UpUserLabel()
        {

            if (AllGlobalData.curuser != null)
            {
                if (AllGlobalData.curuser.isOnline == "offline")
                {
                    usersign.Visible=false;
                    usernameText.Text="请登录";                 
                }
                else
                {
              
                    // 上面的按钮
                    usernameText.Text = AllGlobalData.curuser.user_name;
                    // When UserSignState returns true, the label shows a disabled "已签到". Otherwise
                    // it shows a clickable "签到" in teal.
                    if (UserDoAction.UserSignState(AllGlobalData.curuser.user_id))
                    {
                        usersign.Visible = true;
                        usersign.Text = "已签到";
                        usersign.Enabled = false;
                    }
                    else
                    {
                        usersign.Visible = true;
                        usersign.Text = "签到";
                        usersign.ForeColor = Color.Teal;
                        usersign.Enabled = true;
                    }
                }
            }

            else
            {
                usersign.Visible = false;
                usernameText.Text = "请登录";//"请登录";
            }
              // The VIP button is placed right after the user name, and the sign label 2 px after
              // the VIP button. For example, a name at x=63 that is 41 px wide puts VIP at x=104
              // and the sign label at x=126.
              VIPInfoBtn.Location = new Point(this.usernameText.Bounds.Right,3);
              usersign.Location = new Point(VIPInfoBtn.Bounds.Right+2, 7);
               // The address is rebuilt here rather than reusing the constructor's, so a login or
               // logout changes the user_id in the left pane.
               path = "http://www.gamebox.example/PCBox/index.php?type=web&action=left&user_id=" + (AllGlobalData.curuser != null ? AllGlobalData.curuser.user_id : "");

              //左侧导航
                browserleft.Navigate(path);
         }

        /// <summary>
        /// Reloads whatever page the left pane currently shows, without rebuilding its address.
        /// </summary>
        public void refreshHistory()
        {
            this.browserleft.Refresh();
        }
        #endregion  

        private void Browserindex_DocumentTitleChanged(object sender, EventArgs e)
        {

            // Sender is always the main browser, because only that browser subscribes to this
            // handler.
            WebBrowser wb = (WebBrowser)sender;
            if (NewTitleEventHandler != null)
            {
                NewTitleEventHandler(wb.DocumentTitle, this.Tabcount);//DocumentTitleChanged
            }
        }

    #region 处理主要Web的URL跳转

        /// <summary>
        /// Holds the main pane's address from just before the last search. It stays null until a
        /// search happens, and only one step back is kept.
        /// </summary>
        private string lastUrl;//记录上次打开的页面


        /// <summary>
        /// 弹出页面URL拦截
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The browser's StatusText is treated as the address of the link that tried to open a
            // new window.
            WebBrowser wb = (WebBrowser)sender;
            // 盒子网的链接直接在盒子中处理
            
            // 针对开服列表做处理

            if (wb.StatusText.Contains("today_open_server=today_open_server"))
            {
                // A server-list link is shown in the main pane instead of a popup. The web-game
                // tab is highlighted and the index tab is reset.
                browser.Navigate("http://www.gamebox.example/PCBox/index.php?type=web&action=server_list");
                webgame_pictureBox_btn.BackgroundImage = (Properties.Resources.webgame_click);
                index_pictureBox_btn.BackgroundImage = (Properties.Resources.index_default);
                e.Cancel = true;
                return;

            }

            if (wb.StatusText.Contains("download"))
            {
                // Leaving Cancel false lets the browser open its own window for any link whose
                // text contains "download".
                e.Cancel = false;
                return;
            }
            else
            {
               // When the link's host matches a known game, the link is opened as a game. An empty
               // host or no match falls through to the generic URL request below.
               string  host=StringTool.getHost(wb.StatusText);
               if (host != "")
               {
                   GameBean gb = GameDoAction.getGameByHost(host);
                   if (gb != null)
                   {
                       e.Cancel = true;
                       if (OpenGameEventHandler != null)
                       {
                           // User name and server id are passed as empty strings when a game is
                           // opened from a link.
                           OpenGameEventHandler(gb.game_host, gb.game_name, "","");
                       }
                       return;
                   }
               }
               // Every popup that reaches this point is cancelled and handed to the owner as a
               // plain URL.
               AllGlobalData.targetUser = AllGlobalData.curuser;
               e.Cancel = true;
               if (OpenNewUrlEventHandler != null)
               {
                   OpenNewUrlEventHandler(wb.StatusText);
               }
            }
           
            
        }

        /// <summary>
        /// 其他操作的URL拦截处理
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        private void js_CallBackEvent(string url, string type)
        {
            // "search" saves the current main-pane address and then navigates, and "back" returns
            // to that saved address. Any other type is ignored.
            if (type.Equals("search"))
            {
                lastUrl = browser.Url.ToString();
                // EscapeUriString percent-encodes characters such as spaces and non-ASCII text
                // before the address is loaded.
                browser.Navigate(Uri.EscapeUriString(url));
            }
            else if (type.Equals("back"))
            {
                browser.Navigate(lastUrl);
            }
           
        }
        #endregion

        // 字符串 转换为 unicode码
        public string String2Unicode(string source)
        {
            // UTF-16 little-endian yields two bytes per code unit, low byte first.
            byte[] bytes = Encoding.Unicode.GetBytes(source);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i += 2)
            {
                stringBuilder.AppendFormat("\\u{0}{1}", bytes[i + 1].ToString("x").PadLeft(2, '0'), bytes[i].ToString("x").PadLeft(2, '0'));
            }
            return stringBuilder.ToString();
        }
       
        #region 事件中枢区

        // 事件 定义

        // 事件参数及方法
        public delegate void OpenGameEvent(string gHost, string gName, string uName, string sId);
        /// <summary>
        /// Raised from page script, from popups on known game links, and from SmallForm through
        /// Js_OpenGameEventHandler.
        /// </summary>
        public event OpenGameEvent OpenGameEventHandler;

        public delegate void NewTitleEvent(string title,int tabx);
        public event NewTitleEvent NewTitleEventHandler;

        public delegate void OpenNewUrlEvent(string Url);
        public event OpenNewUrlEvent OpenNewUrlEventHandler;

        /// <summary>
        /// Raised only when a LoginForm opened by this control reports success.
        /// </summary>
        public delegate void LoginSuccessEvent();
        public event LoginSuccessEvent LoginSuccessEventHandler;

        public delegate void OpenSmallGameEvent(string gId, string gName, string Url);
        public event OpenSmallGameEvent OpenSmallGameEventHandler;


        // 事件封装
        private void Form_OpenNewUrlEventHandler ( string Url )
        {
            // Passes on address requests from a LoginForm opened by this control.
            if ( OpenNewUrlEventHandler != null )
            {
                OpenNewUrlEventHandler ( Url );
            }
        }

        private void Form_LoginSuccessEventHandler ()
        {
            if ( LoginSuccessEventHandler != null )
            {
                LoginSuccessEventHandler ();
            }
        }

        /// <summary>
        /// Passes small-game requests from page script straight to the owner.
        /// </summary>
        private void Js_OpenSmallGameEventHandler(string gId, string gName, string Url)
        {
            if (OpenSmallGameEventHandler != null)
            {
                OpenSmallGameEventHandler(gId, gName, Url);
            }
        }

        /// <summary>
        /// Shared by page script and SmallForm, so game openings from either reach the owner
        /// through one event.
        /// </summary>
        private void Js_OpenGameEventHandler ( string gHost, string gName, string uName, string sId )
        {
            if ( OpenGameEventHandler != null )
            {
                OpenGameEventHandler ( gHost, gName, uName, sId );
            }
        }
        #endregion
        //右侧游戏列表
        private System.Windows.Forms.WebBrowser browser;
        //左侧点击游戏列表 
        private System.Windows.Forms.WebBrowser browserleft;

        #region 窗口初始化

        private void MainWebView_Load(object sender, EventArgs e)
        {
            // The left pane is 256 px wide under a 28 px top bar, and the main pane fills the
            // rest. For example, at 1118x818 the left pane is 256x790 and the main pane is
            // 862x790.
            this.panel_web_left.Width = 256;
            this.panel_web_left.Location = new System.Drawing.Point(0, 28);
            this.panel_web_left.Height = this.Height - 28;
            this.panel_index.Size = new Size(this.Width - panel_web_left.Width, this.Height - 28);
            this.panel_index.Location = new System.Drawing.Point(256,28);
            this.index_pictureBox_btn.BackColor = Color.Transparent;
            this.index_pictureBox_btn.Location = new System.Drawing.Point(265, 0);
            this.index_pictureBox_btn.Size = new System.Drawing.Size(60, 28);
            this.index_pictureBox_btn.BackgroundImage = (Properties.Resources.index_click);

            this.webgame_pictureBox_btn.BackColor = Color.Transparent;
            this.webgame_pictureBox_btn.Location = new System.Drawing.Point(345, 0);
            this.webgame_pictureBox_btn.Size = new System.Drawing.Size(60, 28);

            this.small_pictureBox_btn.BackColor = Color.Transparent;
            this.small_pictureBox_btn.Location = new System.Drawing.Point(425 , 0);
            this.small_pictureBox_btn.Size = new System.Drawing.Size(60, 28);
            // The third tab is hidden at load, although its click handler stays wired.
            this.small_pictureBox_btn.Visible = false;

            // Hover tooltips are attached here, and button_MouseHover picks the text by control
            // Name.
            VIPInfoBtn.MouseHover += new EventHandler(button_MouseHover);
            multiUserBtn.MouseHover += new EventHandler(button_MouseHover);

            usernameText.Location = new Point(63, 7);
            multiUserBtn.Location = new Point(225, 4);
            // Besides updating the labels, this navigates the left pane a second time after the
            // constructor's first load.
            UpUserLabel();
        }

        private void MainWebView_SizeChanged(object sender, EventArgs e)
        {
            // After any resize the left pane is 260 px wide and the main pane starts at x=260. For
            // example, at 1118x818 the main pane is 858x790.
            this.panel_web_left.Width = 260;
            this.panel_web_left.Height = this.Height-28;
            this.panel_index.Location = new System.Drawing.Point(260, 28);
            this.panel_index.Size = new Size(this.Width - panel_web_left.Width, this.Height - 28);
        }

        private void MainWebView_Paint(object sender, PaintEventArgs e)
        {
            ///btn面板
            Rectangle toolRec = new Rectangle(60, 0, this.Width - 60, 30);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(210, 255,255, 255)))
            {
                e.Graphics.FillRectangle(brush, toolRec);
            }
        }

        private void button_MouseHover(object sender, EventArgs e)// 按钮：VIP和小号管理提示
        {
            PictureBox _pic = sender as PictureBox;
            // Matching is by the Name set in the designer. A picture box with any other name shows
            // no tip.
            switch (_pic.Name)
            {
               
               
                case "VIPInfoBtn":
                    tip.Show("VIP个人中心", VIPInfoBtn);
                    break;

                case "multiUserBtn":
                    tip.Show("小号与游戏管理", multiUserBtn);
                    break;
            }

        }
        #endregion

        #region 按钮操作 来回

        /// <summary>
        /// 顶部按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void index_pictureBox_btn_Click(object sender, EventArgs e)//首页
        {
            // The three tabs are exclusive: each click loads one page in the main pane and
            // highlights only its own image.
            browser.Navigate("http://www.gamebox.example/PCBox/index.php?type=web&action=index");
            index_pictureBox_btn.BackgroundImage = (Properties.Resources.index_click);
            webgame_pictureBox_btn.BackgroundImage = (Properties.Resources.webgame_default);
            small_pictureBox_btn.BackgroundImage = (Properties.Resources.small_default);
        }

        private void webgame_pictureBox_btn_Click(object sender, EventArgs e)//网页游戏库
        {
            browser.Navigate("http://www.gamebox.example/PCBox/index.php?type=web&action=web_game");
            index_pictureBox_btn.BackgroundImage = (Properties.Resources.index_default);
            webgame_pictureBox_btn.BackgroundImage = (Properties.Resources.webgame_click);
            small_pictureBox_btn.BackgroundImage = (Properties.Resources.small_default);
        }
        private void small_pictureBox_btn_Click(object sender, EventArgs e)//游戏社区
        {
            // Loads a fixed search query on the host without "www".
            browser.Navigate("http://gamebox.example/PCBox/index.php?type=web&action=game_search&q=灵域");
            index_pictureBox_btn.BackgroundImage = (Properties.Resources.index_default);
            webgame_pictureBox_btn.BackgroundImage = (Properties.Resources.webgame_default);
            small_pictureBox_btn.BackgroundImage = (Properties.Resources.small_click);
        }
        #endregion

        #region button 右侧主界面区域

        /// <summary>
        /// 用户名点击按钮，未登录时弹出登录界面，已登录时打开个人中心
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void usernameText_Click(object sender, EventArgs e)//用户名点击
        {

            // A user marked "offline" gets a non-modal LoginForm whose events this control relays.
            // Otherwise the owner is asked to open the user page.
            if (AllGlobalData.curuser.isOnline == "offline")
            {
                LoginForm uform = new LoginForm();
                uform.OpenNewUrlEventHandler += new LoginForm.OpenNewUrlEvent(Form_OpenNewUrlEventHandler);
                uform.LoginSuccessEventHandler += new LoginForm.LoginSuccessEvent(Form_LoginSuccessEventHandler);
                uform.Show();
            }
            else
            {
                string cntUrl = "http://www.gamebox.example/user.php";
                if (OpenNewUrlEventHandler != null)
                {
                    OpenNewUrlEventHandler(cntUrl);
                }


            }
        }
        private void usersign_Click(object sender, EventArgs e)
        {

            // Acts only while the label is visible and enabled, which is the state UpUserLabel
            // sets when the user is not yet signed in.
            if (usersign.Visible == true)
            {
                //签到
                if (usersign.Enabled == true)
                {
                    string isSign = UserDoAction.UserSign(AllGlobalData.curuser.user_id);
                    // A reply of "failed" or an empty reply counts as failure. Any other reply
                    // text is shown to the user as the success message.
                    if (isSign.Equals("failed")||isSign.Length==0)
                    {
                        MessageBox.Show("签到失败","盒子提示");
                    }
                    else
                    {
                        MessageBox.Show(isSign, "盒子提示");
                        usersign.Text = "已签到";
                        usersign.ForeColor = Color.Black;
                        usersign.Enabled = false;
                       
                    }
             
                 }
            }


           
        }
 

        private void VIPInfoBtn_Click(object sender, EventArgs e)
        {
            //VIP个人中心
            if (AllGlobalData.curuser.isOnline == "offline")
            {
                LoginForm uform = new LoginForm();
                uform.OpenNewUrlEventHandler += new LoginForm.OpenNewUrlEvent(Form_OpenNewUrlEventHandler);
                uform.LoginSuccessEventHandler += new LoginForm.LoginSuccessEvent(Form_LoginSuccessEventHandler);
                uform.Show();
            }
            else
            {              
                string cntUrl = "http://www.gamebox.example/user_VIP.php";
                if (OpenNewUrlEventHandler != null)
                {
                    OpenNewUrlEventHandler(cntUrl);
                }
            }

        }

        private void multiUserBtn_Click(object sender, EventArgs e)
        {
            //多用户管理界面
            if (AllGlobalData.curuser.isOnline == "offline")
            {
                LoginForm uform = new LoginForm();
                uform.OpenNewUrlEventHandler += new LoginForm.OpenNewUrlEvent(Form_OpenNewUrlEventHandler);
                uform.LoginSuccessEventHandler += new LoginForm.LoginSuccessEvent(Form_LoginSuccessEventHandler);
                uform.Show();
            }
            else
            {

                SmallForm form = new SmallForm();
                form.OpenGameEventHandler += new SmallForm.OpenGameEvent(Js_OpenGameEventHandler);
                form.ShowDialog();
            }
        }
        #endregion

    }
}
