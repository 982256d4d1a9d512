using System;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Common;

namespace RaldaBex.Views.Forms
{
    /// <summary>
    /// 设置窗口：关闭主面板时的动作、老板键、开机启动
    /// </summary>
    public class SettingForm : Form
    {
        //开机启动项的名称
        private const string RunKey = "RaldaBex";

        private GroupBox closeGroupBox;
        private RadioButton askRadioButton;
        private RadioButton exitRadioButton;
        private RadioButton trayRadioButton;
        private GroupBox otherGroupBox;
        private CheckBox bossCheckBox;
        private CheckBox autoStartCheckBox;
        private Button okButton;
        private Button cancelButton;

        public SettingForm()
        {
            InitializeComponent();
            LoadSetting();
        }

        /// <summary>
        /// 显示当前设置
        /// </summary>
        private void LoadSetting()
        {
            AppSetting setting = AllGlobalData.setting;
            // Any value other than 1 or 2 shows as "ask every time".
            switch (setting.closeToTask)
            {
                case 1:
                    exitRadioButton.Checked = true;
                    break;
                case 2:
                    trayRadioButton.Checked = true;
                    break;
                default:
                    askRadioButton.Checked = true;
                    break;
            }
            bossCheckBox.Checked = setting.enableBoss;
            autoStartCheckBox.Checked = setting.autoStart;
        }

        #region 事件

        /// <summary>
        /// 确定：保存设置到 RaldaBex.config。开机启动只在勾选变化时写入或删除注册表启动项，失败则保持原值
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            AppSetting setting = AllGlobalData.setting;

            if (exitRadioButton.Checked)
            {
                setting.closeToTask = 1;
            }
            else if (trayRadioButton.Checked)
            {
                setting.closeToTask = 2;
            }
            else
            {
                // 0 means ask on every close, and it is what CloseTip checks before showing
                // itself.
                setting.closeToTask = 0;
            }
            setting.enableBoss = bossCheckBox.Checked;

            // The registry is touched only when the box changed, so an unchanged box never
            // rewrites the startup entry.
            if (autoStartCheckBox.Checked != setting.autoStart)
            {
                try
                {
                    if (autoStartCheckBox.Checked)
                    {
                        // The current executable path is recorded, so the entry points at wherever
                        // the program runs from now.
                        AppBasicTool.WriteRegRun(Application.ExecutablePath, RunKey);
                    }
                    else
                    {
                        AppBasicTool.DelRegRun(RunKey);
                    }
                    // Reached only if the registry call succeeded. On failure the old autoStart
                    // value stays and the checkbox change is lost.
                    setting.autoStart = autoStartCheckBox.Checked;
                }
                catch (Exception ex)
                {
                    AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
                }
            }

            // The other settings are saved even when the startup entry failed.
            setting.writeSetting(AllGlobalData.AppPath);
            this.Close();
        }

        //取消
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        private void InitializeComponent()
        {
            this.closeGroupBox = new System.Windows.Forms.GroupBox();
            this.askRadioButton = new System.Windows.Forms.RadioButton();
            this.exitRadioButton = new System.Windows.Forms.RadioButton();
            this.trayRadioButton = new System.Windows.Forms.RadioButton();
            this.otherGroupBox = new System.Windows.Forms.GroupBox();
            this.bossCheckBox = new System.Windows.Forms.CheckBox();
            this.autoStartCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.closeGroupBox.SuspendLayout();
            this.otherGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // closeGroupBox
            // 
            this.closeGroupBox.Controls.Add(this.askRadioButton);
            this.closeGroupBox.Controls.Add(this.exitRadioButton);
            this.closeGroupBox.Controls.Add(this.trayRadioButton);
            this.closeGroupBox.Location = new System.Drawing.Point(16, 12);
            this.closeGroupBox.Name = "closeGroupBox";
            this.closeGroupBox.Size = new System.Drawing.Size(300, 110);
            this.closeGroupBox.TabIndex = 0;
            this.closeGroupBox.TabStop = false;
            this.closeGroupBox.Text = "关闭主面板时";
            // 
            // askRadioButton
            // 
            this.askRadioButton.AutoSize = true;
            this.askRadioButton.Location = new System.Drawing.Point(20, 25);
            this.askRadioButton.Name = "askRadioButton";
            this.askRadioButton.TabIndex = 0;
            this.askRadioButton.Text = "每次询问";
            // 
            // exitRadioButton
            // 
            this.exitRadioButton.AutoSize = true;
            this.exitRadioButton.Location = new System.Drawing.Point(20, 52);
            this.exitRadioButton.Name = "exitRadioButton";
            this.exitRadioButton.TabIndex = 1;
            this.exitRadioButton.Text = "退出程序";
            // 
            // trayRadioButton
            // 
            this.trayRadioButton.AutoSize = true;
            this.trayRadioButton.Location = new System.Drawing.Point(20, 79);
            this.trayRadioButton.Name = "trayRadioButton";
            this.trayRadioButton.TabIndex = 2;
            this.trayRadioButton.Text = "最小化到托盘";
            // 
            // otherGroupBox
            // 
            this.otherGroupBox.Controls.Add(this.bossCheckBox);
            this.otherGroupBox.Controls.Add(this.autoStartCheckBox);
            this.otherGroupBox.Location = new System.Drawing.Point(16, 132);
            this.otherGroupBox.Name = "otherGroupBox";
            this.otherGroupBox.Size = new System.Drawing.Size(300, 85);
            this.otherGroupBox.TabIndex = 1;
            this.otherGroupBox.TabStop = false;
            this.otherGroupBox.Text = "常规";
            // 
            // bossCheckBox
            // 
            this.bossCheckBox.AutoSize = true;
            this.bossCheckBox.Location = new System.Drawing.Point(20, 25);
            this.bossCheckBox.Name = "bossCheckBox";
            this.bossCheckBox.TabIndex = 0;
            this.bossCheckBox.Text = "启用老板键 Alt+Q";
            // 
            // autoStartCheckBox
            // 
            this.autoStartCheckBox.AutoSize = true;
            this.autoStartCheckBox.Location = new System.Drawing.Point(20, 52);
            this.autoStartCheckBox.Name = "autoStartCheckBox";
            this.autoStartCheckBox.TabIndex = 1;
            this.autoStartCheckBox.Text = "开机启动";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(140, 230);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 28);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "确定";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(236, 230);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 28);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "取消";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SettingForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(332, 272);
            this.Controls.Add(this.closeGroupBox);
            this.Controls.Add(this.otherGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置";
            this.closeGroupBox.ResumeLayout(false);
            this.closeGroupBox.PerformLayout();
            this.otherGroupBox.ResumeLayout(false);
            this.otherGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
