using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RaldaBex.Common;

namespace RaldaBex.Views.Forms
{
    /// <summary>
    /// 皮肤选择：Theme 目录下每个含 photo.png 和 portrait_mask.png 的文件夹是一个皮肤
    /// </summary>
    public class SkinForm : Form
    {
        public delegate void SettingThemeEvent(string skinId);
        public event SettingThemeEvent SettingThemeEventHandle;

        private string currentSkin;
        private List<string> skinIds = new List<string>();

        private ListBox skinListBox;
        private Label tipLabel;
        private Button applyButton;
        private Button cancelButton;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentSkin">当前皮肤（Theme 下的文件夹名）</param>
        public SkinForm(string currentSkin)
        {
            InitializeComponent();
            this.currentSkin = currentSkin;
            LoadSkins();
        }

        /// <summary>
        /// 列出可用皮肤，当前皮肤选中并标明
        /// </summary>
        private void LoadSkins()
        {
            string themePath = AllGlobalData.AppPath + "Theme\\";
            if (Directory.Exists(themePath))
            {
                foreach (string dir in Directory.GetDirectories(themePath))
                {
                    if (File.Exists(Path.Combine(dir, "photo.png")) && File.Exists(Path.Combine(dir, "portrait_mask.png")))
                    {
                        //MONO_IOMAP 下返回的路径用 "/" 分隔
                        skinIds.Add(Path.GetFileName(dir.TrimEnd('\\', '/')));
                    }
                }
            }
            skinIds.Sort(StringComparer.Ordinal);

            if (skinIds.Count == 0)
            {
                tipLabel.Text = "没有可用的皮肤";
                skinListBox.Enabled = false;
                applyButton.Enabled = false;
                return;
            }

            foreach (string id in skinIds)
            {
                if (id.Equals(currentSkin))
                {
                    skinListBox.Items.Add(id + "（当前）");
                    skinListBox.SelectedIndex = skinListBox.Items.Count - 1;
                }
                else
                {
                    skinListBox.Items.Add(id);
                }
            }
        }

        /// <summary>
        /// 应用选中的皮肤，重启后生效
        /// </summary>
        private void ApplySkin()
        {
            int index = skinListBox.SelectedIndex;
            if (index < 0)
            {
                return;
            }
            if (SettingThemeEventHandle != null)
            {
                SettingThemeEventHandle(skinIds[index]);
            }
            this.Close();
        }

        #region 事件

        private void applyButton_Click(object sender, EventArgs e)
        {
            ApplySkin();
        }

        private void skinListBox_DoubleClick(object sender, EventArgs e)
        {
            ApplySkin();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        private void InitializeComponent()
        {
            this.skinListBox = new System.Windows.Forms.ListBox();
            this.tipLabel = new System.Windows.Forms.Label();
            this.applyButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // skinListBox
            // 
            this.skinListBox.IntegralHeight = false;
            this.skinListBox.ItemHeight = 20;
            this.skinListBox.Location = new System.Drawing.Point(16, 16);
            this.skinListBox.Name = "skinListBox";
            this.skinListBox.Size = new System.Drawing.Size(260, 160);
            this.skinListBox.TabIndex = 0;
            this.skinListBox.DoubleClick += new System.EventHandler(this.skinListBox_DoubleClick);
            // 
            // tipLabel
            // 
            this.tipLabel.AutoSize = true;
            this.tipLabel.ForeColor = System.Drawing.Color.DimGray;
            this.tipLabel.Location = new System.Drawing.Point(14, 186);
            this.tipLabel.Name = "tipLabel";
            this.tipLabel.TabIndex = 1;
            this.tipLabel.Text = "更换皮肤后重启生效";
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(100, 214);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(80, 28);
            this.applyButton.TabIndex = 2;
            this.applyButton.Text = "应用";
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(196, 214);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 28);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "取消";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SkinForm
            // 
            this.AcceptButton = this.applyButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(292, 256);
            this.Controls.Add(this.skinListBox);
            this.Controls.Add(this.tipLabel);
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SkinForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更换皮肤";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
