using RaldaBex.Common;
using System;
using System.Windows.Forms;

namespace RaldaBex.Source.Forms
{
    /// <summary>
    /// 全屏游戏窗体
    /// </summary>
    public class MyMaxForm : Form
    {
        public delegate void BackViewEventHandler();
        public event BackViewEventHandler BackViewEvent;

        public MyMaxForm()
        {
            InitializeComponent();
            //铺满屏幕（没有窗口管理器时最大化不起作用）
            this.Bounds = Screen.PrimaryScreen.Bounds;
        }

        //Esc退出全屏
        private void MyMaxForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 关闭时把游戏控件交还给游戏界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyMaxForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Controls.Count > 0)
            {
                AllGlobalData.Webs = this.Controls[0];
                this.Controls.Remove(AllGlobalData.Webs);
                if (BackViewEvent != null)
                    BackViewEvent();
            }
        }

        #region Windows 窗体设计器生成的代码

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MyMaxForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1300, 796);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "MyMaxForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "星辰游戏盒子";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MyMaxForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyMaxForm_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
