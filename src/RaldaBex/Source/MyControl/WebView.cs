/*
 * Shows a web page in a WebBrowser after writing the target user's fields as cookies for that
 * address, and passes page actions to the hosting form through events. Script calls reach C#
 * through a JavaScriptEvent object set as ObjectForScripting, whose game requests are relayed
 * unchanged. Pop-ups are intercepted: download links are let through, links whose host matches a
 * known game raise OpenGame, and the rest raise OpenNewUrl. Title changes report the new title
 * with the tab's current index.
 */
using RaldaBex.Common;
using RaldaBex.Common.HttpManager;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RaldaBex.Source.MyControl
{
    /// <summary>
    /// 网页界面
    /// </summary>
    public class WebView : UserControl
    {
        #region 事件中枢区
        /// <summary>
        /// The int is the index of this view's tab page within its TabControl, computed at the time
        /// the title changes.
        /// </summary>
        public delegate void NewTitleEvent(string title, int tabx);
        public event NewTitleEvent NewTitleEventHandler;

        /// <summary>
        /// Raised both from script and from pop-up interception; the pop-up path passes empty uName
        /// and sId.
        /// </summary>
        public delegate void OpenGameEvent(string gHost, string gName, string uName, string sId);
        public event OpenGameEvent OpenGameEventHandler;

        /// <summary>
        /// Carries the pop-up link exactly as read from the browser's StatusText.
        /// </summary>
        public delegate void OpenNewUrlEvent(string Url);
        public event OpenNewUrlEvent OpenNewUrlEventHandler;

        public delegate void OpenSmallGameEvent(string gId, string gName, string Url);
        public event OpenSmallGameEvent OpenSmallGameEventHandler;
        #endregion

        public int Tabcount { get; set; }

        private System.Windows.Forms.WebBrowser webbrowser;
        private String url;
        /// <summary>
        /// Captured once in the constructor; cookies are written only then, so later changes to
        /// AllGlobalData.targetUser do not affect this view.
        /// </summary>
        private UserBean curUser;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Url">页面地址</param>
        public WebView(string Url)
        {
            InitializeComponent();
            this.url = Url;
            // Must be set before setCookies, which reads its fields.
            this.curUser = AllGlobalData.targetUser;

            //JS与C#交互
            JavaScriptEvent wjs = new JavaScriptEvent();
            // This instance is referenced only through ObjectForScripting; its two events are
            // forwarded by the Js_ handlers below.
            wjs.OpenGameEventHandler += new JavaScriptEvent.OpenGameEvent(Js_OpenGameEventHandler);
            wjs.OpenSmallGameEventHandler += new JavaScriptEvent.OpenSmallGameEvent(Js_OpenSmallGameEventHandler);

            //页面
            this.webbrowser = new System.Windows.Forms.WebBrowser();
            this.webbrowser.ScriptErrorsSuppressed = true;//去掉脚本错误显示
            this.webbrowser.ObjectForScripting = wjs;//允许脚本和.net交互
            this.webbrowser.DocumentTitleChanged += new EventHandler(webBrowser_DocumentTitleChanged);
            this.webbrowser.NewWindow += new CancelEventHandler(webBrowser_NewWindow);
            this.webbrowser.Dock = DockStyle.Fill;
            // Cookies are written before Navigate so the first request to the address already
            // carries them.
            setCookies();
            this.webbrowser.Navigate(url);
            this.Controls.Add(this.webbrowser);
        }

        /// <summary>
        /// 释放页面
        /// </summary>
        public void Delrelease()
        {
            try
            {
                if (webbrowser != null)
                {
                    webbrowser.Navigate("about:blank");
                    webbrowser.Dispose();
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }

        private void setCookies()
        {
            // Each user field becomes its own cookie under the page address, with the value taken
            // as is from curUser.
            NativeMethods.InternetSetCookie(url, "user_id", curUser.user_id);
            NativeMethods.InternetSetCookie(url, "user_name", curUser.user_name);
            NativeMethods.InternetSetCookie(url, "user_nick", curUser.user_nick);
            NativeMethods.InternetSetCookie(url, "user_email", curUser.user_email);
            NativeMethods.InternetSetCookie(url, "user_token", curUser.user_token);
        }

        //标题改变，报告所在标签页此刻的序号（先前的标签关闭后，Tabcount 会过时）
        private void webBrowser_DocumentTitleChanged(object sender, EventArgs e)
        {
            WebBrowser wb = (WebBrowser)sender;
            // Parent is the tab page and Parent.Parent its TabControl. For example, with pages
            // 0–3, closing page 1 makes the page that was 3 report index 2.
            if (NewTitleEventHandler != null)
                NewTitleEventHandler(wb.DocumentTitle, this.Parent.Parent.Controls.IndexOf(this.Parent));
        }

        /// <summary>
        /// 弹出页面URL拦截
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser_NewWindow(object sender, CancelEventArgs e)
        {
            // The code takes StatusText, the link shown by the browser when the pop-up was
            // requested, as the pop-up's address.
            WebBrowser wb = (WebBrowser)sender;
            //下载链接交给浏览器
            if (wb.StatusText.Contains("download"))
            {
                // Any address containing "download" anywhere matches, compared case-sensitively,
                // and the browser opens its own window for it.
                e.Cancel = false;
                return;
            }
            //host对应游戏时打开游戏
            String host = StringTool.getHost(wb.StatusText);
            // An empty host skips the game lookup and falls through to the new-tab branch.
            if (!host.Equals(""))
            {
                GameBean gb = GameDoAction.getGameByHost(host);
                if (gb != null)
                {
                    // A matching game cancels the pop-up and opens that game with empty uName and
                    // sId.
                    e.Cancel = true;
                    if (OpenGameEventHandler != null)
                        OpenGameEventHandler(gb.game_host, gb.game_name, "", "");
                    return;
                }
            }
            //其他链接打开新标签
            AllGlobalData.targetUser = AllGlobalData.curuser;
            // Every non-download pop-up is cancelled, so no separate browser window opens even
            // when nothing handles OpenNewUrl.
            e.Cancel = true;
            if (OpenNewUrlEventHandler != null)
                OpenNewUrlEventHandler(wb.StatusText);
        }

        /// <summary>
        /// Relays the script-side game request unchanged to this control's own subscribers.
        /// </summary>
        private void Js_OpenGameEventHandler(string gHost, string gName, string uName, string sId)
        {
            if (OpenGameEventHandler != null)
                OpenGameEventHandler(gHost, gName, uName, sId);
        }

        private void Js_OpenSmallGameEventHandler(string gId, string gName, string Url)
        {
            if (OpenSmallGameEventHandler != null)
                OpenSmallGameEventHandler(gId, gName, Url);
        }

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only this control's size and scaling; the browser is built in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WebView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WebView";
            this.Size = new System.Drawing.Size(1300, 796);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
