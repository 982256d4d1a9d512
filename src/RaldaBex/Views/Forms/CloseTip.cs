/*
 * Dialog asking whether closing the main window should send it to the tray or exit, and optionally
 * saving the choice as closeToTask. OK saves the choice if asked, closes the dialog, then either
 * queues ToTray on the main form or exits the application. Cancel closes only this dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Common;

namespace RaldaBex.Views.Forms
{
    /// <summary>
    /// 关闭提示：最小化到托盘或退出程序，可记住选择
    /// </summary>
    public class CloseTip : Form
    {
        /// <summary>
        /// Main form acted on by both OK branches.
        /// </summary>
        private MainFrame mainForm;

        private Label tipLabel;
        private RadioButton trayRadioButton;
        private RadioButton exitRadioButton;
        private CheckBox rememberCheckBox;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="main">主窗体</param>
        public CloseTip(MainFrame main)
        {
            InitializeComponent();
            this.mainForm = main;
        }

        #region 事件

        /// <summary>
        /// 确定：记住时保存为 closeToTask（1 退出，2 托盘），再执行所选动作
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The tray option starts checked, so pressing Enter right away chooses the tray.
            bool toTray = trayRadioButton.Checked;

            if (rememberCheckBox.Checked)
            {
                AllGlobalData.setting.closeToTask = toTray ? 2 : 1;
                // The setting is written under AppPath, so the choice carries over to later runs.
                AllGlobalData.setting.writeSetting(AllGlobalData.AppPath);
            }

            // The dialog closes before either action runs on the main form.
            this.Close();

            if (toTray)
            {
                //对话框关闭、主窗体重新激活之后再最小化，否则 Mono 下激活主窗体会把它还原
                mainForm.BeginInvoke(new MethodInvoker(ToTray));
            }
            else
            {
                //退出
                Application.Exit();
                mainForm.Dispose();
            }
        }

        /// <summary>
        /// 移入系统通知区域：只保留首页，最小化并移出任务栏，由托盘图标还原
        /// </summary>
        private void ToTray()
        {
            // Only direct children of the main form are searched.
            foreach (Control c in mainForm.Controls)
            {
                TabControl tabControl = c as TabControl;
                if (tabControl != null)
                {
                    // Going from the last index down to 1 disposes, for example, pages 3, 2 and 1
                    // of four and keeps page 0. Counting down keeps the lower indexes valid as
                    // pages leave the collection.
                    for (int i = tabControl.TabCount - 1; i > 0; i--)
                    {
                        tabControl.TabPages[i].Dispose();
                    }
                }
            }
            //先移出任务栏再最小化：改 ShowInTaskbar 会重建窗口，Mono 下重建后的窗口不再报告最小化，托盘图标就还原不了
            mainForm.ShowInTaskbar = false;
            mainForm.WindowState = FormWindowState.Minimized;
        }

        //取消
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        private void InitializeComponent()
        {
            this.tipLabel = new System.Windows.Forms.Label();
            this.trayRadioButton = new System.Windows.Forms.RadioButton();
            this.exitRadioButton = new System.Windows.Forms.RadioButton();
            this.rememberCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tipLabel
            // 
            this.tipLabel.AutoSize = true;
            this.tipLabel.Location = new System.Drawing.Point(20, 16);
            this.tipLabel.Name = "tipLabel";
            this.tipLabel.TabIndex = 0;
            this.tipLabel.Text = "您点击了关闭按钮，您是想：";
            // 
            // trayRadioButton
            // 
            this.trayRadioButton.AutoSize = true;
            this.trayRadioButton.Checked = true;
            this.trayRadioButton.Location = new System.Drawing.Point(36, 44);
            this.trayRadioButton.Name = "trayRadioButton";
            this.trayRadioButton.TabIndex = 1;
            this.trayRadioButton.TabStop = true;
            this.trayRadioButton.Text = "最小化到托盘";
            // 
            // exitRadioButton
            // 
            this.exitRadioButton.AutoSize = true;
            this.exitRadioButton.Location = new System.Drawing.Point(36, 71);
            this.exitRadioButton.Name = "exitRadioButton";
            this.exitRadioButton.TabIndex = 2;
            this.exitRadioButton.Text = "退出程序";
            // 
            // rememberCheckBox
            // 
            this.rememberCheckBox.AutoSize = true;
            this.rememberCheckBox.Location = new System.Drawing.Point(20, 106);
            this.rememberCheckBox.Name = "rememberCheckBox";
            this.rememberCheckBox.TabIndex = 3;
            this.rememberCheckBox.Text = "记住我的选择，不再提示";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(124, 140);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 28);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "确定";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(216, 140);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 28);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "取消";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // CloseTip
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(312, 182);
            this.Controls.Add(this.tipLabel);
            this.Controls.Add(this.trayRadioButton);
            this.Controls.Add(this.exitRadioButton);
            this.Controls.Add(this.rememberCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CloseTip";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "盒子温馨提示";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
