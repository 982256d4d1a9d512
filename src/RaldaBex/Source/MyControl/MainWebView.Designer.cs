namespace RaldaBex.Source.MyControl
{
    partial class MainWebView
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.usernameText = new System.Windows.Forms.Label();
            this.panel_index = new System.Windows.Forms.Panel();
            this.panel_web_left = new System.Windows.Forms.Panel();
            this.small_pictureBox_btn = new System.Windows.Forms.PictureBox();
            this.webgame_pictureBox_btn = new System.Windows.Forms.PictureBox();
            this.index_pictureBox_btn = new System.Windows.Forms.PictureBox();
            this.usersign = new System.Windows.Forms.Label();
            this.multiUserBtn = new System.Windows.Forms.PictureBox();
            this.VIPInfoBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.small_pictureBox_btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.webgame_pictureBox_btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.index_pictureBox_btn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiUserBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.VIPInfoBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // usernameText
            // 
            this.usernameText.AutoSize = true;
            this.usernameText.ForeColor = System.Drawing.Color.Teal;
            this.usernameText.Location = new System.Drawing.Point(19, 14);
            this.usernameText.Name = "usernameText";
            this.usernameText.Size = new System.Drawing.Size(41, 12);
            this.usernameText.TabIndex = 32;
            this.usernameText.Text = "请登录";
            this.usernameText.Click += new System.EventHandler(this.usernameText_Click);
            // 
            // panel_index
            // 
            this.panel_index.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_index.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel_index.Location = new System.Drawing.Point(256, 28);
            this.panel_index.Margin = new System.Windows.Forms.Padding(0);
            this.panel_index.Name = "panel_index";
            this.panel_index.Size = new System.Drawing.Size(855, 782);
            this.panel_index.TabIndex = 35;
            // 
            // panel_web_left
            // 
            this.panel_web_left.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_web_left.AutoSize = true;
            this.panel_web_left.BackColor = System.Drawing.Color.PowderBlue;
            this.panel_web_left.Location = new System.Drawing.Point(1, 28);
            this.panel_web_left.Margin = new System.Windows.Forms.Padding(0);
            this.panel_web_left.Name = "panel_web_left";
            this.panel_web_left.Size = new System.Drawing.Size(256, 785);
            this.panel_web_left.TabIndex = 34;
            // 
            // small_pictureBox_btn
            // 
            this.small_pictureBox_btn.BackgroundImage = global::RaldaBex.Properties.Resources.small_default;
            this.small_pictureBox_btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.small_pictureBox_btn.ErrorImage = global::RaldaBex.Properties.Resources.small_default;
            this.small_pictureBox_btn.InitialImage = global::RaldaBex.Properties.Resources.small_default;
            this.small_pictureBox_btn.Location = new System.Drawing.Point(456, 3);
            this.small_pictureBox_btn.Name = "small_pictureBox_btn";
            this.small_pictureBox_btn.Size = new System.Drawing.Size(71, 28);
            this.small_pictureBox_btn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.small_pictureBox_btn.TabIndex = 29;
            this.small_pictureBox_btn.TabStop = false;
            this.small_pictureBox_btn.Tag = "small";
            this.small_pictureBox_btn.Click += new System.EventHandler(this.small_pictureBox_btn_Click);
            // 
            // webgame_pictureBox_btn
            // 
            this.webgame_pictureBox_btn.BackgroundImage = global::RaldaBex.Properties.Resources.webgame_default;
            this.webgame_pictureBox_btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.webgame_pictureBox_btn.ErrorImage = global::RaldaBex.Properties.Resources.webgame_default;
            this.webgame_pictureBox_btn.InitialImage = global::RaldaBex.Properties.Resources.webgame_default;
            this.webgame_pictureBox_btn.Location = new System.Drawing.Point(378, 3);
            this.webgame_pictureBox_btn.Name = "webgame_pictureBox_btn";
            this.webgame_pictureBox_btn.Size = new System.Drawing.Size(71, 28);
            this.webgame_pictureBox_btn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.webgame_pictureBox_btn.TabIndex = 27;
            this.webgame_pictureBox_btn.TabStop = false;
            this.webgame_pictureBox_btn.Tag = "webgame";
            this.webgame_pictureBox_btn.Click += new System.EventHandler(this.webgame_pictureBox_btn_Click);
            // 
            // index_pictureBox_btn
            // 
            this.index_pictureBox_btn.BackgroundImage = global::RaldaBex.Properties.Resources.index_click;
            this.index_pictureBox_btn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.index_pictureBox_btn.ErrorImage = global::RaldaBex.Properties.Resources.index_default;
            this.index_pictureBox_btn.InitialImage = global::RaldaBex.Properties.Resources.index_default;
            this.index_pictureBox_btn.Location = new System.Drawing.Point(301, 3);
            this.index_pictureBox_btn.Name = "index_pictureBox_btn";
            this.index_pictureBox_btn.Size = new System.Drawing.Size(71, 25);
            this.index_pictureBox_btn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.index_pictureBox_btn.TabIndex = 26;
            this.index_pictureBox_btn.TabStop = false;
            this.index_pictureBox_btn.Tag = "index";
            this.index_pictureBox_btn.Click += new System.EventHandler(this.index_pictureBox_btn_Click);
            // 
            // usersign
            // 
            this.usersign.AutoSize = true;
            this.usersign.ForeColor = System.Drawing.Color.Teal;
            this.usersign.Location = new System.Drawing.Point(113, 14);
            this.usersign.Name = "usersign";
            this.usersign.Size = new System.Drawing.Size(29, 12);
            this.usersign.TabIndex = 32;
            this.usersign.Text = "签到";
            this.usersign.Click += new System.EventHandler(this.usersign_Click);
            // 
            // multiUserBtn
            // 
            this.multiUserBtn.Image = global::RaldaBex.Properties.Resources.user;
            this.multiUserBtn.Location = new System.Drawing.Point(226, 3);
            this.multiUserBtn.Name = "multiUserBtn";
            this.multiUserBtn.Size = new System.Drawing.Size(20, 20);
            this.multiUserBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.multiUserBtn.TabIndex = 37;
            this.multiUserBtn.TabStop = false;
            this.multiUserBtn.Click += new System.EventHandler(this.multiUserBtn_Click);
            // 
            // VIPInfoBtn
            // 
            this.VIPInfoBtn.Image = global::RaldaBex.Properties.Resources.vip;
            this.VIPInfoBtn.Location = new System.Drawing.Point(73, 5);
            this.VIPInfoBtn.Name = "VIPInfoBtn";
            this.VIPInfoBtn.Size = new System.Drawing.Size(20, 20);
            this.VIPInfoBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.VIPInfoBtn.TabIndex = 37;
            this.VIPInfoBtn.TabStop = false;
            this.VIPInfoBtn.Click += new System.EventHandler(this.VIPInfoBtn_Click);
            // 
            // MainWebView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.VIPInfoBtn);
            this.Controls.Add(this.multiUserBtn);
            this.Controls.Add(this.panel_index);
            this.Controls.Add(this.panel_web_left);
            this.Controls.Add(this.usersign);
            this.Controls.Add(this.usernameText);
            this.Controls.Add(this.small_pictureBox_btn);
            this.Controls.Add(this.webgame_pictureBox_btn);
            this.Controls.Add(this.index_pictureBox_btn);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "MainWebView";
            this.Size = new System.Drawing.Size(1118, 818);
            this.Load += new System.EventHandler(this.MainWebView_Load);
            this.SizeChanged += new System.EventHandler(this.MainWebView_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainWebView_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.small_pictureBox_btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webgame_pictureBox_btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.index_pictureBox_btn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.multiUserBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.VIPInfoBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox index_pictureBox_btn;
        private System.Windows.Forms.PictureBox webgame_pictureBox_btn;
        private System.Windows.Forms.PictureBox small_pictureBox_btn;
        private System.Windows.Forms.Label usernameText;
        private System.Windows.Forms.Panel panel_index;
        private System.Windows.Forms.Panel panel_web_left;
        private System.Windows.Forms.Label usersign;
        private System.Windows.Forms.PictureBox multiUserBtn;
        private System.Windows.Forms.PictureBox VIPInfoBtn;
    }
}
