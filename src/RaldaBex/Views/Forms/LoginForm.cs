/*
 * Login dialog. It checks the inputs, authenticates through UserDoAction.UserLogin, makes the
 * returned user the current and target user and saves it for auto-login, then raises LoginSuccess
 * and closes. The register and find-password links instead raise OpenNewUrl with fixed addresses
 * and close. Callers subscribe to these events before showing the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;
using GlobalUrl = RaldaBex.Common.CustomData.AllGlobalUrl;

namespace RaldaBex.Views.Forms
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public class LoginForm : Form
    {
        public delegate void OpenNewUrlEvent(string Url);
        public event OpenNewUrlEvent OpenNewUrlEventHandler;

        public delegate void LoginSuccessEvent();
        public event LoginSuccessEvent LoginSuccessEventHandler;

        private Label nameLabel;
        private Label passLabel;
        private TextBox nameTextBox;
        private TextBox passTextBox;
        private Button loginButton;
        private LinkLabel registerLinkLabel;
        private LinkLabel findLinkLabel;

        public LoginForm()
        {
            InitializeComponent();
        }

        #region 事件

        /// <summary>
        /// 登录：成功后成为当前用户，保存为下次启动自动登录的账号
        /// </summary>
        private void loginButton_Click(object sender, EventArgs e)
        {
            // The account name is trimmed but the password is not, so spaces in a password are
            // kept.
            string name = nameTextBox.Text.Trim();
            string pass = passTextBox.Text;
            // An empty name or password shows a message and makes no login call.
            if (name.Length == 0 || pass.Length == 0)
            {
                MessageBox.Show("请输入账号和密码", "盒子提示");
                return;
            }

            UserBean user = UserDoAction.UserLogin(name, pass);
            // A null result is treated as a wrong account or password; no other error detail is
            // shown.
            if (user == null)
            {
                MessageBox.Show("账号或密码错误", "盒子提示");
                return;
            }

            //被替换的在线账号先存回普通账号（同注销）
            UserBean old = AllGlobalData.curuser;
            // Runs only when the previous user was online under a different user_name; logging in
            // again as the same account saves nothing here.
            if (old != null && "online".Equals(old.isOnline) && !user.user_name.Equals(old.user_name))
            {
                UserDaoAction.insertUser(AllGlobalData.AppPath, old, 1);
            }

            user.isOnline = "online";
            AllGlobalData.curuser = user;
            // targetUser is set too, because WebView reads it for cookies, so pages opened next
            // carry the new user.
            AllGlobalData.targetUser = user;
            // The user list is reduced to just the logged-in user.
            AllGlobalData.userlist.Clear();
            AllGlobalData.userlist.Add(user);
            //2：当前登录账号，下次启动时自动登录
            UserDaoAction.insertUser(AllGlobalData.AppPath, user, 2);

            // Raised before Close, so handlers run while this form is still open.
            if (LoginSuccessEventHandler != null)
            {
                LoginSuccessEventHandler();
            }
            this.Close();
        }

        //注册
        private void registerLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OpenNewUrlEventHandler != null)
            {
                // Without a subscriber, the link simply closes the dialog.
                OpenNewUrlEventHandler(GlobalUrl.registerUrl);
            }
            this.Close();
        }

        //找回密码
        private void findLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (OpenNewUrlEventHandler != null)
            {
                // Same pattern as registering, with the find-password address.
                OpenNewUrlEventHandler(GlobalUrl.findUrl);
            }
            this.Close();
        }

        #endregion

        private void InitializeComponent()
        {
            this.nameLabel = new System.Windows.Forms.Label();
            this.passLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.loginButton = new System.Windows.Forms.Button();
            this.registerLinkLabel = new System.Windows.Forms.LinkLabel();
            this.findLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.nameLabel.Location = new System.Drawing.Point(30, 33);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "账号";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.nameTextBox.Location = new System.Drawing.Point(80, 30);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(190, 25);
            this.nameTextBox.TabIndex = 0;
            // 
            // passLabel
            // 
            this.passLabel.AutoSize = true;
            this.passLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.passLabel.Location = new System.Drawing.Point(30, 73);
            this.passLabel.Name = "passLabel";
            this.passLabel.Text = "密码";
            // 
            // passTextBox
            // 
            this.passTextBox.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.passTextBox.Location = new System.Drawing.Point(80, 70);
            this.passTextBox.Name = "passTextBox";
            this.passTextBox.PasswordChar = '*';
            this.passTextBox.Size = new System.Drawing.Size(190, 25);
            this.passTextBox.TabIndex = 1;
            // 
            // loginButton
            // 
            this.loginButton.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.loginButton.Location = new System.Drawing.Point(80, 110);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new System.Drawing.Size(190, 32);
            this.loginButton.TabIndex = 2;
            this.loginButton.Text = "登录";
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // registerLinkLabel
            // 
            this.registerLinkLabel.AutoSize = true;
            this.registerLinkLabel.Location = new System.Drawing.Point(80, 155);
            this.registerLinkLabel.Name = "registerLinkLabel";
            this.registerLinkLabel.TabIndex = 3;
            this.registerLinkLabel.TabStop = true;
            this.registerLinkLabel.Text = "注册";
            this.registerLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.registerLinkLabel_LinkClicked);
            // 
            // findLinkLabel
            // 
            this.findLinkLabel.AutoSize = true;
            this.findLinkLabel.Location = new System.Drawing.Point(210, 155);
            this.findLinkLabel.Name = "findLinkLabel";
            this.findLinkLabel.TabIndex = 4;
            this.findLinkLabel.TabStop = true;
            this.findLinkLabel.Text = "找回密码";
            this.findLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.findLinkLabel_LinkClicked);
            // 
            // LoginForm
            // 
            this.AcceptButton = this.loginButton;  //回车登录
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(310, 190);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.passLabel);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.registerLinkLabel);
            this.Controls.Add(this.findLinkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
