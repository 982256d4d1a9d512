/*
 * Builds the borderless, rounded main window of a tabbed game and web client, and routes the work
 * between its tabs, menus, tray icon and timers. The form paints its own background, frame and
 * caption buttons, and answers hit tests itself so that edges and corners resize it. Tab 0 always
 * holds MainView, the home page. MainWebView, WebView, GameView, SmallGameView and LoginForm raise
 * events that come back into the handlers here, and those handlers add a new TabPage or select an
 * existing one. The ToolTipText of each tab ("web", "game", "smallgame") records what kind of view
 * it holds, and the close and selection handlers read it back. Shared state lives in
 * AllGlobalData, which initData fills before any view is created, and a one-minute timer runs
 * periodic memory trimming and login-state checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;
using RaldaBex.Common;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;
using RaldaBex.Common.SystemButton;
using RaldaBex.Properties;
using RaldaBex.Source.MyControl;
using RaldaBex.Views.MyControl;

namespace RaldaBex.Views.Forms
{
    /// <summary>
    /// Owner-drawn main form. The constructor order matters: InitializeComponent creates the
    /// controls that initData and the event wiring then touch.
    /// </summary>
    public class MainFrame : Form
    {
        /// <summary>
        /// Corner radius in pixels, passed to RenderHelper for the window region and the border
        /// drawing.
        /// </summary>
        private int _radius = 5;
        /// <summary>
        /// Read by WmNcHitTest. When false, no edge or corner resize zones are reported.
        /// </summary>
        private bool _canResize = true;
        /// <summary>
        /// Image for the outer border, drawn last in OnPaint and released in Dispose.
        /// </summary>
        private Image _fringe = Resources.fringe_bkg;
        /// <summary>
        /// Backing field for the overridden BackgroundImage. It is released in Dispose.
        /// </summary>
        private Image _formBkg = Resources.bgs;
        /// <summary>
        /// Double-click state for OnMouseDown. True means one left click has been seen and the next
        /// one may complete a double click.
        /// </summary>
        private bool _onClick;
        /// <summary>
        /// Environment.TickCount taken at the first click of a possible double click.
        /// </summary>
        private int _ontime;
        /// <summary>
        /// Created lazily by the SystemButtonManager property. It holds the caption buttons that
        /// are laid out in OnSizeChanged.
        /// </summary>
        private SystemButtonManager systemButtonManager;
        /// <summary>
        /// Counts the one-minute ticks of userStatusChecked. It is reset to 0 after 120 ticks.
        /// </summary>
        private int timerCount = 0;
        /// <summary>
        /// True while hotKeyOperation has made the window fully transparent (Opacity 0). showNormal
        /// clears it.
        /// </summary>
        private bool isHidden = false;
        /// <summary>
        /// Keyboard hook set in the constructor and removed in Dispose. Its key-down event drives
        /// the Alt+Q toggle.
        /// </summary>
        private KeyBoardHook kh;
        /// <summary>
        /// Periodic timer. Its Elapsed handler runs on a thread-pool thread, because no
        /// SynchronizingObject is set.
        /// </summary>
        private System.Timers.Timer userStatusChecked = new System.Timers.Timer();
        /// <summary>
        /// Home-page view. It sits in tab 0, which the logout and close-to-tray loops keep while
        /// they dispose every other tab.
        /// </summary>
        private MainWebView MainView;

        //MenuItem
        private ContextMenuStrip MobileMenu;   //移动菜单
        /// <summary>
        /// Items of MobileMenu, the drop-down shown under the settings caption button. They are
        /// built and wired in InitializeComponent.
        /// </summary>
        private ToolStripMenuItem settingToolStripMenuItem;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private ToolStripMenuItem offWebsiteToolStripMenuItem;
        private ToolStripMenuItem offForumToolStripMenuItem;
        private ToolStripMenuItem checkUpdateToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;

        /// <summary>
        /// Menu shown next to the avatar when a user is online. It offers account switching and
        /// logout.
        /// </summary>
        private ContextMenuStrip UserMenu;     //账户菜单
        /// <summary>
        /// Custom tab control that draws the avatar (HeadImg) and close buttons. It raises
        /// HeadClick and CloseTab events.
        /// </summary>
        private RaldaBex.Views.MyControl.TabControlEx tabControlEx;  //tab
        private ToolStripMenuItem ChangeMenuItem;
        private ToolStripMenuItem LogoutMenuItem;

        //icon
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Tray icon. A left click or the "show" item calls showNormal, and the exit item calls
        /// exitApp.
        /// </summary>
        private NotifyIcon sysNotifyIcon;
        /// <summary>
        /// Items of the classic ContextMenu attached to the tray icon in the constructor.
        /// </summary>
        private MenuItem showDlgMenu = new MenuItem("显示窗体");
        private MenuItem exitMenu = new MenuItem("退出");
        private ContextMenu notifyContextMenu = new ContextMenu();

        /// <summary>
        /// Sets up data, the window, the views and the background services in a fixed order.
        /// initData needs the controls from InitializeComponent and reads this.Handle, so the
        /// native window is created at that point.
        /// </summary>
        public MainFrame()
        {

            // Builds the controls and menus first, because everything below refers to them.
            this.InitializeComponent();
            // Switches to full owner painting before the window is shown.
            SetStyles();
            // Loads settings, the theme, the user and the window size. This must come before
            // MainView is created, because it fills AllGlobalData.
            initData();
            // The update check runs on its own thread. checkUpdate first sleeps 5 seconds, so
            // startup is not held up.
            Thread checkUpdateThread = new Thread(new ThreadStart(checkUpdate));
            checkUpdateThread.Start();

            // The property getter creates the manager on first use. Assigning it back to the field
            // leaves the same instance in place.
            this.systemButtonManager = this.SystemButtonManager;
            this.systemButtonManager.CloseEvent += new SystemButtonManager.CloseButtonEventHandler(this.systemButtonManager_CloseEvent);
            this.systemButtonManager.SettingEvent += new SystemButtonManager.SettingButtonEventHandler(this.systemButtonManager_SettingEvent);
            this.systemButtonManager.SkinEvent += new SystemButtonManager.SkinButtonEventHandler(this.SystemButtonManager_SkinEvent);
            // Keeps MaximizedBounds equal to the screen's working area when the resolution or
            // taskbar changes. initData sets the first value.
            SystemEvents.DisplaySettingsChanged += new EventHandler(this.SystemEvents_DisplaySettingsChanged);

            // Owner drawing lets TabControlEx paint its own tab headers.
            tabControlEx.DrawMode = TabDrawMode.OwnerDrawFixed;


            // CloseTab passes the index of the tab whose close box was pressed. HeadClick fires
            // when the avatar area is clicked.
            this.tabControlEx.CloseTabEventHandler += new TabControlEx.CloseTabEvent(tabControlEx_CloseTabEventHandler);
            this.tabControlEx.HeadClickEventHandler += new TabControlEx.HeadClickEvent(this.tabControlEx_HeadClickEventHandler);
            
            // The home view becomes the first tab. Its Tabcount is taken while TabCount is still
            // 0, so it matches the index that NewTitleEventHandler treats as the home page.
            MainView = new MainWebView();
            MainView.OpenGameEventHandler += new MainWebView.OpenGameEvent(OpenGameEventHandler);
            MainView.NewTitleEventHandler += new MainWebView.NewTitleEvent(NewTitleEventHandler);
            MainView.OpenNewUrlEventHandler += new MainWebView.OpenNewUrlEvent(OpenNewUrlEventHandler);
            MainView.LoginSuccessEventHandler += LoginSuccessEventHandler;
            MainView.OpenSmallGameEventHandler += OpenSmallGameEventHandler;
            // Each view is given the tab count as it stands just before its page is added, which
            // equals the index its new page will have.
            MainView.Tabcount = this.tabControlEx.TabCount;
            MainView.Dock = DockStyle.Fill;
            // The home page gets no ToolTipText, so the kind checks in the close and selection
            // handlers treat it as neither a game nor a small game.
            TabPage myTabPage = new TabPage();
            myTabPage.ForeColor = Color.RoyalBlue;
            myTabPage.Name = "myWebView" + this.tabControlEx.TabCount;
            myTabPage.Tag = "" + this.tabControlEx.TabCount;
            myTabPage.Controls.Add(MainView);
            this.tabControlEx.Controls.Add(myTabPage);

            // Hides the standard caption buttons; the custom SystemButtonManager buttons take
            // their place.
            this.ControlBox = false;

            //窗体名称
            this.Text = "星辰游戏盒子";
            // Replaces the icon set in InitializeComponent with one built from the icon resource's
            // handle.
            this.Icon = Icon.FromHandle(Resources.icon.GetHicon());
            //初始化最小化
            this.sysNotifyIcon.Visible = true;
            this.sysNotifyIcon.Text = "星辰游戏盒子";

            // Tray context menu: the first item restores the window, the second exits the whole
            // app.
            this.showDlgMenu.Click += new EventHandler(showDlgMenu_Click);
            this.exitMenu.Click += new EventHandler(exitMenu_Click);
            this.notifyContextMenu.MenuItems.Add(this.showDlgMenu);
            this.notifyContextMenu.MenuItems.Add(this.exitMenu);
            this.sysNotifyIcon.ContextMenu = this.notifyContextMenu;

            // With a 60000 ms interval, each tick is one minute. The handler is attached after
            // Start, but the first Elapsed only comes after a full interval.
            userStatusChecked.Enabled = true;
            userStatusChecked.Interval = 60000;
            userStatusChecked.AutoReset = true;
            userStatusChecked.Start();
            userStatusChecked.Elapsed += UserStatusChecked_Elapsed;

            #region 监听热键
            // Installs the keyboard hook before subscribing. Kh_OnKeyDownEvent filters for Alt+Q.
            kh = new KeyBoardHook();
            kh.SetHook();
            kh.OnKeyDownEvent += Kh_OnKeyDownEvent;
            #endregion

        }

        /// <summary>
        /// Updates the maximized area after display changes, so that maximizing does not cover the
        /// taskbar.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            this.MaximizedBounds = Screen.FromControl(this).WorkingArea;
        }

        /// <summary>
        /// Routes all painting through OnPaint with double buffering. Together with the
        /// WM_ERASEBKGND case in WndProc, this avoids a separate background erase before each
        /// paint.
        /// </summary>
        private void SetStyles()
        {
            DoubleBuffered = true;
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw |
                ControlStyles.DoubleBuffer |
                ControlStyles.SupportsTransparentBackColor,
                true);
            // Applies the new style bits to the window, if it already exists.
            UpdateStyles();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(MainFrame));

            this.MobileMenu = new ContextMenuStrip(components);
            this.UserMenu = new ContextMenuStrip(components);
            this.sysNotifyIcon = new NotifyIcon(components);
            this.tabControlEx = new TabControlEx();
            this.settingToolStripMenuItem = new ToolStripMenuItem();
            this.downloadToolStripMenuItem = new ToolStripMenuItem();
            this.offWebsiteToolStripMenuItem = new ToolStripMenuItem();
            this.offForumToolStripMenuItem = new ToolStripMenuItem();
            this.checkUpdateToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.ChangeMenuItem = new ToolStripMenuItem();
            this.LogoutMenuItem = new ToolStripMenuItem();
            MobileMenu.SuspendLayout();
            UserMenu.SuspendLayout();
            SuspendLayout();
            //mobile
            this.MobileMenu.Items.AddRange(new ToolStripItem[] {
            this.settingToolStripMenuItem,this.downloadToolStripMenuItem,
            this.offWebsiteToolStripMenuItem,
            this.offForumToolStripMenuItem,
            this.checkUpdateToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.MobileMenu.Name = "MenuState";
            this.MobileMenu.Size = new Size(125, 158);
            //setpad
            this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
            this.settingToolStripMenuItem.Size = new Size(124, 22);
            this.settingToolStripMenuItem.Text = "设置";
            this.settingToolStripMenuItem.Click += new EventHandler(this.settingToolStripMenuItem_Click);
            //downleoad
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Size = new Size(124, 22);
            this.downloadToolStripMenuItem.Text = "下载管理";
            this.downloadToolStripMenuItem.Click += new EventHandler(this.downloadToolStripMenuItem1_Click);
            //offwebsite
            this.offWebsiteToolStripMenuItem.Name = "offWebsiteToolStripMenuItem";
            this.offWebsiteToolStripMenuItem.Size = new Size(124, 22);
            this.offWebsiteToolStripMenuItem.Text = "官方网站";
            this.offWebsiteToolStripMenuItem.Click += new EventHandler(this.offWebsiteToolStripMenuItem_Click);
            //offforum
            this.offForumToolStripMenuItem.Name = "offForumToolStripMenuItem";
            this.offForumToolStripMenuItem.Size = new Size(124, 22);
            this.offForumToolStripMenuItem.Text = "官方论坛";
            this.offForumToolStripMenuItem.Click += new EventHandler(this.offForumToolStripMenuItem_Click);
            //update
            this.checkUpdateToolStripMenuItem.Name = "checkUpdateToolStripMenuItem";
            this.checkUpdateToolStripMenuItem.Size = new Size(124, 22);
            this.checkUpdateToolStripMenuItem.Text = "检查更新";
            this.checkUpdateToolStripMenuItem.Click += new EventHandler(this.checkUpdateToolStripMenuItem_Click);
            //about
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(124, 22);
            this.aboutToolStripMenuItem.Text = "关于";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            //exit
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(124, 22);
            this.exitToolStripMenuItem.Text = "退出";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            //user
            this.UserMenu.Items.AddRange(new ToolStripItem[] {
            this.ChangeMenuItem,
            this.LogoutMenuItem});
            this.UserMenu.Name = "MenuState";
            this.UserMenu.Size = new Size(125, 48);
            //change
            this.ChangeMenuItem.Name = "ChangeMenuItem";
            this.ChangeMenuItem.Size = new Size(124, 22);
            this.ChangeMenuItem.Text = "切换账号";
            this.ChangeMenuItem.Click += new EventHandler(this.ChangeMenuItem_Click);
            //logout
            this.LogoutMenuItem.Name = "LogoutMenuItem";
            this.LogoutMenuItem.Size = new Size(124, 22);
            this.LogoutMenuItem.Text = "注销";
            this.LogoutMenuItem.Click += new EventHandler(this.LogoutMenuItem_Click);
            // 
            // sysNotifyIcon
            // 
            this.sysNotifyIcon.Icon = (System.Drawing.Icon)resources.GetObject("sysNotifyIcon.Icon");
            this.sysNotifyIcon.Text = "星辰游戏盒子";
            this.sysNotifyIcon.Visible = true;
            this.sysNotifyIcon.MouseClick += new MouseEventHandler(this.sysNotifyIcon_MouseClick);
            // 
            // tabControlEx
            // 
            this.tabControlEx.BackColor = System.Drawing.Color.Transparent;
            this.tabControlEx.BaseColor = System.Drawing.Color.FromArgb(88, 144, 255);
            this.tabControlEx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlEx.Font = new System.Drawing.Font("宋体", 10.5F);
            this.tabControlEx.HeadImg = ((System.Drawing.Image)(resources.GetObject("tabControlEx.HeadImg")));
            this.tabControlEx.ItemSize = new System.Drawing.Size(150, 30);
            this.tabControlEx.Location = new System.Drawing.Point(0, 3);
            this.tabControlEx.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlEx.Name = "tabControlEx";
            this.tabControlEx.Padding = new System.Drawing.Point(0, 0);
            this.tabControlEx.SelectedIndex = 0;
            this.tabControlEx.ShowClose = true;
            this.tabControlEx.Size = new System.Drawing.Size(1280, 725);
            this.tabControlEx.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControlEx.TabIndex = 3;
            this.tabControlEx.SelectedIndexChanged += new System.EventHandler(this.tabControlEx_SelectedIndexChanged);
            // 
            // MainFrame
            this.AutoScroll = true;
            this.ClientSize = new Size(1280, 728);
            this.Controls.Add(this.tabControlEx);
            this.Font = new System.Drawing.Font("微软雅黑", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.ForeColor = Color.Transparent;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(1024, 728);
            this.Name = "MainFrame";
            this.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            MobileMenu.ResumeLayout(false);
            UserMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Setting the same value does nothing. A new value repaints, but the window region is
        /// reshaped only on the next OnCreateControl or OnSizeChanged.
        /// </summary>
        [DefaultValue(typeof(byte), "5")]
        public int Radius
        {
            get { return _radius; }
            set
            {
                if (_radius != value)
                {
                    _radius = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Changes take effect at the next hit test, because WmNcHitTest reads this property each
        /// time.
        /// </summary>
        public bool CanResize
        {
            get { return _canResize; }
            set
            {
                if (_canResize != value)
                {
                    _canResize = value;
                }
            }
        }

        /// <summary>
        /// A reference comparison decides whether to repaint. Assigning the same Image instance
        /// again does not invalidate.
        /// </summary>
        public override Image BackgroundImage
        {
            get { return _formBkg; }
            set
            {
                if (!ReferenceEquals(_formBkg, value))
                {
                    _formBkg = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A square of the small system icon size, using its width for both sides, placed at (8,6).
        /// It is empty when ShowIcon is false, and InitializeComponent sets ShowIcon to false.
        /// </summary>
        internal Rectangle IconRect
        {
            get
            {
                return ShowIcon && Icon != null ? new Rectangle(8, 6, SystemInformation.SmallIconSize.Width, SystemInformation.SmallIconSize.Width) : Rectangle.Empty;
            }
        }

        /// <summary>
        /// Caption text area starting 2 px to the right of the icon. For example, with an empty
        /// IconRect (Right 0, Width 0) and Width 1280, the area is x=2, y=4, width 1272, height
        /// Font.Height. It is empty when Text is empty.
        /// </summary>
        internal Rectangle TextRect
        {
            get
            {
                return Text.Length != 0 ? new Rectangle(IconRect.Right + 2, 4, Width - (8 + IconRect.Width + 2), Font.Height) : Rectangle.Empty;
            }
        }

        /// <summary>
        /// Lazy getter. Every caller (layout, mouse and paint) goes through it, so the first use
        /// creates the manager.
        /// </summary>
        internal SystemButtonManager SystemButtonManager
        {
            get
            {
                if (this.systemButtonManager == null)
                {
                    this.systemButtonManager = new SystemButtonManager(this);
                }

                return this.systemButtonManager;
            }
        }

        /// <summary>
        /// Adds the maximize and minimize style bits whenever those boxes are enabled, even though
        /// the form has no border. Design mode gets the base parameters unchanged.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                if (!DesignMode)
                {
                    if (MaximizeBox)
                    {
                        createParams.Style |= (int)Common.Enums.WindowStyle.WS_MAXIMIZEBOX;
                    }

                    if (MinimizeBox)
                    {
                        createParams.Style |= (int)Common.Enums.WindowStyle.WS_MINIMIZEBOX;
                    }
                    createParams.ExStyle |= 0x02000000;
                }

                return createParams;
            }
        }

        /// <summary>
        /// Applies the rounded window region once the control exists, so the first frame already
        /// has rounded corners.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            RenderHelper.SetFormRoundRectRgn(this, Radius);
        }

        /// <summary>
        /// Re-applies the rounded region and lays out the caption buttons from right to left, each
        /// at y = -1. Index 0 (close) sits at the right edge. Index 1 (maximize) goes to its left
        /// only if MaximizeBox is set. Index 2 (minimize) goes left of 1, or left of 0 when there
        /// is no maximize. Indexes 3 and 4 follow leftwards.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            RenderHelper.SetFormRoundRectRgn(this, Radius);
            bool showMax = this.MaximizeBox;
            bool showMin = this.MinimizeBox;
            // Example: with Width 1280 and a close image 30 px wide, the close button spans x =
            // 1250 to 1280. A 30 px maximize image then starts at 1220.
            Rectangle closeButtonRect = new Rectangle(Width - this.SystemButtonManager.SystemButtonArray[0].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[0].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[0].NormalImg.Height);
            this.SystemButtonManager.SystemButtonArray[0].LocationRect = closeButtonRect;
            if (showMax)
                this.SystemButtonManager.SystemButtonArray[1].LocationRect = new Rectangle(closeButtonRect.X - this.SystemButtonManager.SystemButtonArray[1].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[1].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[1].NormalImg.Height);
            else
                this.SystemButtonManager.SystemButtonArray[1].LocationRect = Rectangle.Empty;
            // Without MinimizeBox, the method returns at the else branch. In that case buttons 3
            // and 4 keep their old rectangles and the maximize/restore images are not refreshed.
            if (showMin)
            {
                if (showMax)
                    this.SystemButtonManager.SystemButtonArray[2].LocationRect = new Rectangle(this.SystemButtonManager.SystemButtonArray[1].LocationRect.X - this.SystemButtonManager.SystemButtonArray[2].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[2].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[2].NormalImg.Height);
                else
                    this.SystemButtonManager.SystemButtonArray[2].LocationRect = new Rectangle(closeButtonRect.X - this.SystemButtonManager.SystemButtonArray[2].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[2].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[2].NormalImg.Height);
            }
            else
            {
                this.SystemButtonManager.SystemButtonArray[2].LocationRect = Rectangle.Empty;
                return;
            }
            this.SystemButtonManager.SystemButtonArray[3].LocationRect = new Rectangle(this.SystemButtonManager.SystemButtonArray[2].LocationRect.X - this.SystemButtonManager.SystemButtonArray[3].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[3].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[3].NormalImg.Height);
            this.SystemButtonManager.SystemButtonArray[4].LocationRect = new Rectangle(this.SystemButtonManager.SystemButtonArray[3].LocationRect.X - this.SystemButtonManager.SystemButtonArray[4].NormalImg.Width, -1, this.SystemButtonManager.SystemButtonArray[4].NormalImg.Width, this.SystemButtonManager.SystemButtonArray[4].NormalImg.Height);

            // Toggles button 1 between restore and maximize images and tooltips to match the
            // window state that produced this size change.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.SystemButtonManager.SystemButtonArray[1].NormalImg = Resources.restore_normal;
                this.SystemButtonManager.SystemButtonArray[1].HighLightImg = Resources.restore_highlight;
                this.SystemButtonManager.SystemButtonArray[1].PressedImg = Resources.restore_press;
                this.SystemButtonManager.SystemButtonArray[1].ToolTip = "还原";
            }
            else
            {
                this.SystemButtonManager.SystemButtonArray[1].NormalImg = Resources.max_normal;
                this.SystemButtonManager.SystemButtonArray[1].HighLightImg = Resources.max_highlight;
                this.SystemButtonManager.SystemButtonArray[1].PressedImg = Resources.max_press;
                this.SystemButtonManager.SystemButtonArray[1].ToolTip = "最大化";
            }
        }

        /// <summary>
        /// Forwards hover movement so the caption buttons can update their highlight state.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.SystemButtonManager.ProcessMouseOperate(e.Location, MouseOperate.Move);
        }

        /// <summary>
        /// Detects a double click by hand, because the whole client area acts as a caption. For
        /// example, clicks at tick 1000 and 1250 toggle maximized state (250 &lt; 300). A second
        /// click at 1400 instead restarts timing, and _onClick ends up true again, so that click
        /// counts as a new first click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                this.SystemButtonManager.ProcessMouseOperate(e.Location, MouseOperate.Down);

                if (!_onClick)
                    _ontime = Environment.TickCount;
                else
                {
                    // Subtraction of TickCount values gives the elapsed milliseconds, and the 300
                    // ms limit is the double-click window.
                    if ((Environment.TickCount - _ontime) < 300)
                    {
                        if (this.WindowState == FormWindowState.Maximized)
                            this.WindowState = FormWindowState.Normal;
                        else
                            this.WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        _ontime = Environment.TickCount;
                        _onClick = !_onClick;
                    }
                }

                // Toggles after every left press. On a completed double click this returns the
                // state to false, so a third click starts fresh.
                _onClick = !_onClick;
            }
        }

        /// <summary>
        /// Only left-button releases reach the caption buttons, matching OnMouseDown, which
        /// forwards only left presses.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                this.SystemButtonManager.ProcessMouseOperate(e.Location, MouseOperate.Up);
            }
        }

        /// <summary>
        /// Point.Empty with Leave lets the manager clear hover states when the pointer exits the
        /// form.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SystemButtonManager.ProcessMouseOperate(Point.Empty, MouseOperate.Leave);
        }

        /// <summary>
        /// Paints in layers: the theme background is stretched nine-patch style over the client
        /// area, then the main body, then the caption buttons, and the border last so it sits on
        /// top. The smoothing settings must be in place before any drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            //绘制背景
            RenderHelper.DrawNineRect(e.Graphics, AllGlobalData.photo, this.ClientRectangle, new Rectangle(0, 0,AllGlobalData.photo.Width, AllGlobalData.photo.Height));

            //绘制窗体主体
            RenderHelper.DrawFromAlphaMainPart(this, e.Graphics);

            //绘制按钮
            this.SystemButtonManager.DrawSystemButtons(e.Graphics);

            //绘制外围边框
            RenderHelper.DrawFormFringe(this, e.Graphics, _fringe, Radius);
        }

        /// <summary>
        /// Runs the base disposal first, then releases the caption button manager and the two form
        /// images. It then removes the keyboard hook and disposes the tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (this.systemButtonManager != null)
                {
                    this.systemButtonManager.Dispose();
                    this.systemButtonManager = null;
                    _formBkg.Dispose();
                    _formBkg = null;
                    _fringe.Dispose();
                    _fringe = null;
                }
                // kh is set in the constructor, so every instance created through it has a hook to
                // remove here.
                kh.UnHook();
                sysNotifyIcon.Dispose();
            }
        }

        /// <summary>
        /// Handles two messages itself and passes all others to the base window procedure.
        /// </summary>
        protected override void WndProc(ref Message msg)
        {
            switch (msg.Msg)
            {
                // Dropping this message skips the base class, so no erase happens before the
                // owner-drawn paint.
                case 0x0014: //屏蔽擦除背景
                    break;
                // The base handler is not called for this message, so WmNcHitTest alone decides
                // the result.
                case 0x0084: //移动窗体
                    WmNcHitTest(ref msg);
                    break;
                default:
                    base.WndProc(ref msg);
                    break;
            }
        }


        /// <summary>
        /// Forces a full collection, waits for finalizers, and then on NT-family systems calls
        /// SetProcessWorkingSetSize with -1 for both sizes. For the Win32 function of that name,
        /// this asks Windows to trim the process working set. The timer calls it every tenth
        /// minute.
        /// </summary>
        private void ClearMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();

            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                NativeMethods.SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle, -1, -1);
            }
        }

        /// <summary>
        /// Turns the screen point in LParam into client coordinates and reports border zones.
        /// Corners are tested first (5 px squares), then the edges (3 px strips) in the order top,
        /// bottom, left, right. Example: with Width 1280, the point (1278, 2) meets X &gt; 1275 and
        /// Y &lt; 5, so it gets the top-right corner value before the top-edge test is reached.
        /// </summary>
        private void WmNcHitTest(ref Message m)
        {
            int lParam = m.LParam.ToInt32();
            Point location = new Point(RenderHelper.LOWORD(lParam), RenderHelper.HIWORD(lParam));
            location = this.PointToClient(location);

            // A maximized window, or one with CanResize set to false, skips every border test.
            if (this.WindowState != FormWindowState.Maximized && this.CanResize)
            {
                if (location.X < 5 && location.Y < 5)
                {
                    m.Result = new IntPtr(0x0d);
                    return;
                }

                if (location.X > this.Width - 5 && location.Y < 5)
                {
                    m.Result = new IntPtr(0x0e);
                    return;
                }

                if (location.X < 5 && location.Y > this.Height - 5)
                {
                    m.Result = new IntPtr(0x10);
                    return;
                }

                if (location.X > this.Width - 5 && location.Y > this.Height - 5)
                {
                    m.Result = new IntPtr(0x11);
                    return;
                }

                if (location.Y < 3)
                {
                    m.Result = new IntPtr(0xc);
                    return;
                }
                if (location.Y > this.Height - 3)
                {
                    m.Result = new IntPtr(0xf);
                    return;
                }
                if (location.X < 3)
                {
                    m.Result = new IntPtr(0xa);
                    return;
                }

                if (location.X > this.Width - 3)
                {
                    m.Result = new IntPtr(0xb);
                    return;
                }
            }

            // The result for every point outside the border zones, and for all points when the
            // tests are skipped.
            m.Result = new IntPtr(0x1);
        }

        #region 函数

        /// <summary>
        /// Fills AllGlobalData in dependency order: window handle and app path, database, user,
        /// settings, theme images, then window size and the browser registry entry. The avatar is
        /// loaded last. AppPath always ends with a backslash, because later paths are built by
        /// plain concatenation.
        /// </summary>
        private void initData()
        {
            AllGlobalData.MainWindowHandle = this.Handle;
            AllGlobalData.AppPath = Application.StartupPath + "\\";

            //初始化数据库
            AppBasicTool.Dbfull(AllGlobalData.AppPath);

            //初始化用户
            AppBasicTool.UserInit();

            //读取设置
            AllGlobalData.setting = AppSetting.getInstance();
            // initSetting runs before readSetting, and both receive the app directory.
            AllGlobalData.setting.initSetting(AllGlobalData.AppPath);
            AllGlobalData.setting.readSetting(AllGlobalData.AppPath);

            //加载当前皮肤
            try
            {
                // Example: with AppPath "C:\App\" and currentSkin "blue", this reads
                // "C:\App\Theme\blue\photo.png" and "portrait_mask.png" from the same folder.
                string dirPath = AllGlobalData.AppPath + @"Theme\" + AllGlobalData.setting.currentSkin + @"\";
                AllGlobalData.photo = Image.FromStream(System.IO.File.OpenRead(dirPath + "photo.png"));
                AllGlobalData.portrait_mask = Image.FromStream(System.IO.File.OpenRead(dirPath + "portrait_mask.png"));
            }
            catch
            {
                // Any failure while loading either file replaces both images with the built-in
                // resources. This includes the case where photo.png loaded but the mask did not.
                AllGlobalData.photo = Resources.bgs;
                AllGlobalData.portrait_mask = Resources.headbg;
            }

            //界面初始化
            this.MaximizedBounds = Screen.FromControl(this).WorkingArea;

            // Screens whose working area is at least 728 px tall get 1280x728. Shorter ones get a
            // width of 1080 and the full working-area height; for example, a 700 px area gives
            // 1080x700.
            if (Screen.FromControl(this).WorkingArea.Height >= 728)
            {
                this.ClientSize = new Size(1280, 728);
            }
            else
            {
                this.ClientSize = new Size(1080,  Screen.FromControl(this).WorkingArea.Height);
            }

            //操作ie浏览器需要用到的注册表
            if (System.Environment.OSVersion.Version.Major == 5)
            {
                AppBasicTool.WriteIeReg("RaldaBex.exe", "8888");
            }
            else
            {
                AppBasicTool.WriteIeReg("RaldaBex.exe", "9999");
            }
            //更新头像
            GetHead(AllGlobalData.curuser.user_id);
            //隐藏下载按钮
            downloadToolStripMenuItem.Visible = false;
        }

        /// <summary>
        /// Runs on the thread started in the constructor, so any update dialog is shown from that
        /// thread rather than the UI thread.
        /// </summary>
        private void checkUpdate()
        {
            Thread.Sleep(5000);
            this.updateOperation();
        }

        /// <summary>
        /// Returns true whenever a newer version is reported, whether or not the user agrees to
        /// update. If the updater fails to start, the exception is logged rather than thrown. The
        /// menu handler uses a false result to report that the app is up to date.
        /// </summary>
        private bool updateOperation()
        {
            string curVersion = string.Empty;
            if (AppBasicTool.checkUpdate(out curVersion))
            {
                if (MessageBox.Show("检测到新版本，是否立即更新？\n提示：更新完成后盒子会自动重启", "盒子新版本提示", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start("update.exe",curVersion);
                    }
                    catch (Exception e)
                    {
                        AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + e.ToString());
                    }

                }
                return true;
            }
            else
            {
                return false;
            }
        }

        //查询重复的窗口
        private int HasTabUser(string tabtitle)
        {
            int i = 0;
            foreach (TabPage tab in tabControlEx.TabPages)
            {
                if (tab.Text.Equals(tabtitle))
                {
                    return i;
                }
                i++;
            }
            return -1;

        }

        /// <summary>
        /// Sets the avatar on the tab control. If UserDoAction returns no image, the built-in
        /// default avatar is used, so HeadImg is never set to null here.
        /// </summary>
        private void GetHead(string userid)
        {

            Image img = UserDoAction.UserHead(userid);
            if (img == null)
            {
                img = RaldaBex.Properties.Resources.heads;
            }
            tabControlEx.HeadImg = img;
        }

        #endregion

        #region 子菜单
        /// <summary>
        /// Removes the tray icon and requests application exit. It then stops and releases the
        /// status timer and disposes the form, which also unhooks the keyboard.
        /// </summary>
        private void exitApp()
        {
            this.sysNotifyIcon.Dispose();
            Application.Exit();
            this.userStatusChecked.Stop();
            userStatusChecked.Dispose();
            //清理资源
            this.Dispose();
        }
        /// <summary>
        /// Reverses hotKeyOperation's transparency, pins the window on top, and restores the window
        /// from minimized. It is called by the tray icon and its menu.
        /// </summary>
        private void showNormal()
        {
            if (this.isHidden)
            {
                this.Opacity = 1;
                this.TopMost = true;
                this.isHidden = false;
            }
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;
        }
        //热键控制隐藏和显示
        private void hotKeyOperation()
        {
            // Toggles between fully visible and fully transparent by changing Opacity only. The
            // window stays where it is and is not minimized.
            if (this.isHidden)
            {
                this.Opacity = 1;
                this.isHidden = false;
            }
            else
            {
                this.Opacity = 0;
                this.isHidden = true;
            }
        }
        #endregion

        #region 事件
        //用户登录成功触发
        private void LoginSuccessEventHandler()
        {
            // Refreshes the home page user label, calls AppBasicTool.smallUserInit, and reloads
            // the avatar for the new current user. It is wired both to MainView and to every
            // LoginForm opened here.
            MainView.UpUserLabel();
            AppBasicTool.smallUserInit();
            GetHead(AllGlobalData.curuser.user_id);
        }

        /// <summary>
        /// 打开新的Url
        /// </summary>
        /// <param name="Url"></param>
        private void OpenNewUrlEventHandler(string Url)
        {
            // Every new web tab is wired back to these same handlers, so links opened from inside
            // it create further tabs here. Its title starts as a loading text until
            // NewTitleEventHandler replaces it.
            WebView webView = new WebView(Url);

            webView.NewTitleEventHandler += new WebView.NewTitleEvent(NewTitleEventHandler);
            webView.OpenGameEventHandler += new WebView.OpenGameEvent(OpenGameEventHandler);
            webView.OpenNewUrlEventHandler += new WebView.OpenNewUrlEvent(OpenNewUrlEventHandler);
            webView.OpenSmallGameEventHandler += OpenSmallGameEventHandler;
            webView.Tabcount = this.tabControlEx.TabCount;
            webView.Dock = DockStyle.Fill;
            TabPage myTabPage = new TabPage();
            myTabPage.ForeColor = Color.RoyalBlue;
            myTabPage.Controls.Add(webView);
            myTabPage.Name = "myWebView" + this.tabControlEx.TabCount;
            myTabPage.Tag = "" + this.tabControlEx.TabCount;
            myTabPage.Text = "正在加载...";
            myTabPage.ToolTipText = "web";
            this.tabControlEx.Controls.Add(myTabPage);
            this.tabControlEx.SelectedTab = myTabPage;
        }

        /// <summary>
        /// 打开游戏
        /// </summary>
        private void OpenGameEventHandler(string gHost, string gName, string uName, string sId)
        {
            // The view is built first so that its title can be used to look for an existing tab.
            // When a tab with that title exists, it is selected and the new view is not added.
            GameView gameView = new GameView(gHost, gName, uName, sId);

            gameView.OpenGameEventHandler += new GameView.OpenGameEvent(OpenGameEventHandler);
            gameView.OpenNewUrlEventHandler += new GameView.OpenNewUrlEvent(OpenNewUrlEventHandler);
            gameView.OpenSmallGameEventHandler += OpenSmallGameEventHandler;
            gameView.BossKeyClicked += BossKeyClicked;

            string tabName = gameView.getTitle();
            int index = HasTabUser(tabName);
            if (index < 0)
            {

                gameView.Tabcount = this.tabControlEx.TabCount;
                gameView.Dock = DockStyle.Fill;
                TabPage myTabPage = new TabPage();
                myTabPage.ForeColor = Color.RoyalBlue;
                myTabPage.Controls.Add(gameView);

                myTabPage.Name = "myWebView" + this.tabControlEx.TabCount;
                myTabPage.Tag = "" + this.tabControlEx.TabCount;
                myTabPage.Text = tabName;
                myTabPage.ToolTipText = "game";
                this.tabControlEx.Controls.Add(myTabPage);
                this.tabControlEx.SelectedTab = myTabPage;
            }
            else
            {
                // Selecting by index raises SelectedIndexChanged, which refreshes the game's user
                // list.
                tabControlEx.SelectTab(index);
                //切换
            }
        }

        /// <summary>
        /// The in-game boss key toggles visibility directly, without checking the enableBoss
        /// setting.
        /// </summary>
        private void BossKeyClicked(object sender)
        {
            hotKeyOperation();
        }

        /// <summary>
        /// 打开小游戏
        /// </summary>
        /// <param name="Url"></param>
        private void OpenSmallGameEventHandler(string gId, string gName, string Url)
        {
            // Small-game tabs are always new: unlike OpenGameEventHandler, no duplicate title
            // check is made.
            SmallGameView smallGameView = new SmallGameView(gId, gName, Url);

            smallGameView.Tabcount = this.tabControlEx.TabCount;
            smallGameView.Dock = DockStyle.Fill;
            TabPage myTabPage = new TabPage();
            myTabPage.ForeColor = Color.RoyalBlue;

            myTabPage.Controls.Add(smallGameView);

            myTabPage.Name = "myWebView" + this.tabControlEx.TabCount;
            myTabPage.Tag = "" + this.tabControlEx.TabCount;
            myTabPage.Text = smallGameView.name;
            myTabPage.ToolTipText = "smallgame";
            this.tabControlEx.Controls.Add(myTabPage);
            this.tabControlEx.SelectedTab = myTabPage;
        }

        private void Kh_OnKeyDownEvent(object sender, KeyEventArgs e)
        {
            // Alt+Q works only when the boss-key setting is enabled. The in-game boss key calls
            // hotKeyOperation directly, without checking that setting.
            if (e.KeyData == (Keys.Q | Keys.Alt))
            {
                if (AllGlobalData.setting.enableBoss)
                {
                    hotKeyOperation();
                }
            }
        }
        #region 重要控件的事件触发

        /// <summary>
        /// When the current user is online, shows UserMenu near the avatar. Otherwise it opens a
        /// non-modal LoginForm whose events come back to this form. Example: with
        /// tabControlEx.Location (0,3), the menu opens at the screen point of (0,3) moved by +25 in
        /// x and +18 in y.
        /// </summary>
        private void tabControlEx_HeadClickEventHandler()
        {
            if (AllGlobalData.curuser.isOnline == "online")
            {
                Point pl = this.PointToScreen(tabControlEx.Location);
                pl.Y = pl.Y + tabControlEx.Location.Y + 15;
                pl.X = pl.X + tabControlEx.Location.X + 25;
                UserMenu.Show(pl);
            }
            else
            {
                LoginForm loginform = new LoginForm();
                loginform.OpenNewUrlEventHandler += new LoginForm.OpenNewUrlEvent(OpenNewUrlEventHandler);
                loginform.LoginSuccessEventHandler += new LoginForm.LoginSuccessEvent(LoginSuccessEventHandler);
                loginform.Show();
            }

        }

        /// <summary>
        /// Closes the currently selected tab, reading its view type from ToolTipText, and releases
        /// its view first. A running game asks for confirmation, and answering No keeps the tab.
        /// Any tab that is neither a game nor a small game is cast to WebView. Afterwards, the tab
        /// at selectIndex - 1 is selected; for example, closing from index 3 selects index 2.
        /// </summary>
        private void tabControlEx_CloseTabEventHandler(int selectIndex)
        {
            int index = selectIndex;

            TabPage tab = tabControlEx.SelectedTab;    //当前
            if (tab.ToolTipText.Equals("game"))
            {
                GameView gu = (GameView)tab.Controls[0];
                if (gu.isGaming)
                {
                    if (MessageBox.Show("是否退出游戏？", "盒子温馨提示", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                }
                gu.Delrelease();

            }
            else if (tab.ToolTipText.Equals("smallgame"))
            {
                SmallGameView su = (SmallGameView)tab.Controls[0];
                su.Delrelease();
            }
            else
            {
                WebView wu = (WebView)tab.Controls[0];
                wu.Delrelease();
            }
            this.tabControlEx.TabPages.Remove(tab);
            tabControlEx.SelectTab(index - 1);
        }

        /// <summary>
        /// Returning to the home tab refreshes its history list. Switching to a game tab refreshes
        /// that game's user list. Other tabs need no update.
        /// </summary>
        private void tabControlEx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlEx.SelectedIndex == 0)
            {
                //更新
                MainView.refreshHistory();
            }
            else
            {
                if (tabControlEx.SelectedTab.ToolTipText == "game")
                {
                    GameView gu = (GameView)tabControlEx.SelectedTab.Controls[0];
                    gu.UpdateUserList();
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 定时做一些事情
        /// </summary>
        private void UserStatusChecked_Elapsed(object sender, ElapsedEventArgs e)
        {

            this.timerCount++;

            if (timerCount % 10 == 0)
            {
                ClearMemory();
            }

            if (timerCount >= 120)
            {
                //120分钟执行一次
                this.timerCount = 0;
                foreach (UserBean u in AllGlobalData.userlist)
                {
                    UserDoAction.UserLoginStateChecked(u.user_id, u.user_token);
                }

            }


        }

        #region 系统按钮
        /// <summary>
        /// The sender is the pressed caption button. The menu opens at its left edge, 1 px below
        /// its bottom.
        /// </summary>
        private void systemButtonManager_SettingEvent(object sender)
        {
            SystemButton b = (SystemButton)sender;

            Point pl = this.PointToScreen(b.LocationRect.Location);
            pl.Y = pl.Y + b.LocationRect.Size.Height + 1;
            MobileMenu.Show(pl);
        }
        /// <summary>
        /// Opens the skin picker modally with the current skin preselected. A chosen theme comes
        /// back through SkinForm_SettingThemeEventHandle.
        /// </summary>
        void SystemButtonManager_SkinEvent()
        {
            SkinForm skinform = new SkinForm(AllGlobalData.setting.currentSkin);
            skinform.SettingThemeEventHandle += new SkinForm.SettingThemeEvent(SkinForm_SettingThemeEventHandle);
            skinform.ShowDialog();
        }

        /// <summary>
        /// Reads the close behaviour from disk on each click, so a change saved by the settings
        /// dialog applies at once. 0 asks the user, 1 exits, and 2 disposes every tab except the
        /// home tab and minimizes the window with no taskbar button. Any other value does nothing.
        /// </summary>
        private void systemButtonManager_CloseEvent()
        {
            AppSetting setting = AppSetting.getInstance();
            setting.readSetting(AllGlobalData.AppPath);

            switch (setting.closeToTask)
            {
                case 0:
                    //弹出询问框
                    RaldaBex.Views.Forms.CloseTip tip = new RaldaBex.Views.Forms.CloseTip(this);
                    tip.ShowDialog();
                    break;
                case 1:
                    //退出
                    Application.Exit();
                    this.Dispose();
                    break;
                case 2:
                    //移入系统通知区域
                    for (int i = this.tabControlEx.TabCount - 1; i > 0; i--)
                    {
                        this.tabControlEx.TabPages[i].Dispose();
                    }
                    this.ShowInTaskbar = false;
                    this.WindowState = FormWindowState.Minimized;
                    break;
            }
        }

        //文本变化事件
        private void NewTitleEventHandler(string title, int index)
        {

            try
            {

                if (index == 0)
                {
                    //首页
                    tabControlEx.TabPages[index].Text = "游戏中心";
                }
                else
                {
                    //web窗口

                    if (tabControlEx.TabPages[index].ToolTipText.Equals("web"))
                    {
                        // Trimming first means a title made only of whitespace is treated as
                        // empty.
                        title = title.Trim();
                        if (title.Length > 0)
                        {
                            tabControlEx.TabPages[index].Text = HttpTool.GetTitle(title, false);
                        }
                        else
                        {
                            tabControlEx.TabPages[index].Text = "正在加载中...";
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }

        #endregion
        #region Menu

        //切换账号
        private void ChangeMenuItem_Click(object sender, EventArgs e)
        {
            LoginForm loginform = new LoginForm();
            loginform.OpenNewUrlEventHandler += new LoginForm.OpenNewUrlEvent(OpenNewUrlEventHandler);
            loginform.LoginSuccessEventHandler += new LoginForm.LoginSuccessEvent(LoginSuccessEventHandler);
            loginform.Show();
        }

        //用户退出
        private void LogoutMenuItem_Click(object sender, EventArgs e)
        {
            // Stores the outgoing user through insertUser with flag 1, then replaces the current
            // user with a fresh offline UserBean. That offline state makes the next avatar click
            // open LoginForm.
            UserDaoAction.insertUser(AllGlobalData.AppPath, AllGlobalData.curuser, 1);
            AllGlobalData.curuser = new UserBean();
            AllGlobalData.curuser.user_name = "未登录";
            AllGlobalData.curuser.isOnline = "offline";
            //清理webview
            for (int i = this.tabControlEx.TabCount - 1; i > 0; i--)
            {
                this.tabControlEx.TabPages[i].Dispose();
            }
            // The label and avatar are refreshed after curuser is replaced. GetHead falls back to
            // the default image if the new user's avatar is not found.
            MainView.UpUserLabel();
            GetHead(AllGlobalData.curuser.user_id);
        }

        //设置
        private void settingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modally. systemButtonManager_CloseEvent reads the closeToTask value from disk
            // again on each close.
            SettingForm sf = new SettingForm();
            sf.ShowDialog();

        }
        //下载管理
        private void downloadToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Opens the address in a new in-app web tab through the usual handler. The menu item
            // is hidden in initData.
            OpenNewUrlEventHandler("http://ie.icoa.cn/");
        }
        //皮肤
        private void SkinForm_SettingThemeEventHandle(string skinId)
        {
            this.Invalidate();
            AllGlobalData.setting.currentSkin = skinId;
            AllGlobalData.setting.writeSetting(AllGlobalData.AppPath);
        }
        //官方网站
        private void offWebsiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with a URL opens it in the system's default handler rather than in a
            // tab.
            System.Diagnostics.Process.Start("http://app.gamebox.example");
        }
        //官方论坛
        private void offForumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://bbs.gamebox.example");
        }
        //检查更新
        private void checkUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // updateOperation shows its own prompt when an update exists, so this method only adds
            // the up-to-date message.
            if (!updateOperation())
            {
                MessageBox.Show("您已经是最新版本了", " 盒子温馨提示");
            }
        }
        //关于
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutForm about = new AboutForm();
            about.ShowDialog();
        }
        //关闭
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same full shutdown as the tray menu's exit item.
            this.exitApp();
        }
        #endregion
        #region 菜单事件

        private void showDlgMenu_Click(object sender, EventArgs e)
        {
            this.showNormal();
        }

        private void exitMenu_Click(object sender, EventArgs e)
        {
            this.exitApp();
        }

        /// <summary>
        /// Only a left click restores the window. A right click is left to the tray icon's context
        /// menu.
        /// </summary>
        private void sysNotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.showNormal();
            }
        }
        #endregion
    }
}
