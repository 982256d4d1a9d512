/*
 * Hosts one game page in a WebBrowser that fills the control and starts loading the given address
 * in the constructor. Delrelease blanks the page, then disposes the browser.
 */
using RaldaBex.Common;
using System;
using System.Windows.Forms;

namespace RaldaBex.Source.MyControl
{
    /// <summary>
    /// 小游戏界面
    /// </summary>
    public class SmallGameView : UserControl
    {
        /// <summary>
        /// 标签名称（游戏名称）
        /// </summary>
        public string name;

        public int Tabcount { get; set; }

        private System.Windows.Forms.WebBrowser webbrowser;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="gId">游戏ID</param>
        /// <param name="gName">游戏名称</param>
        /// <param name="Url">游戏地址</param>
        public SmallGameView(string gId, string gName, string Url)
        {
            InitializeComponent();
            this.name = gName;

            //小游戏页面
            this.webbrowser = new System.Windows.Forms.WebBrowser();
            this.webbrowser.ScriptErrorsSuppressed = true;//去掉脚本错误显示
            this.webbrowser.IsWebBrowserContextMenuEnabled = false;//右键菜单
            this.webbrowser.Dock = DockStyle.Fill;
            // Navigation is asynchronous, so the constructor returns before the game page has
            // loaded.
            this.webbrowser.Navigate(Url);
            // As a child control, the browser is also disposed along with this control through
            // base.Dispose.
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
                    // Loading a blank page first unloads the game page before the browser is
                    // disposed.
                    webbrowser.Navigate("about:blank");
                    webbrowser.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Any failure while blanking or disposing is logged with the calling method's info
                // and swallowed, so the caller closing the tab never sees it.
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only designer-created non-control components; the browser is a
            // child control and is released by base.Dispose instead.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only this control's size and scaling; the browser is created and added afterwards
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SmallGameView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SmallGameView";
            this.Size = new System.Drawing.Size(1300, 796);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
