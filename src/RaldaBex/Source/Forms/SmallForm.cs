using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;

namespace RaldaBex.Source.Forms
{
    /// <summary>
    /// 小号与游戏管理
    /// </summary>
    public class SmallForm : Form
    {
        public delegate void OpenGameEvent(string gHost, string gName, string uName, string sId);
        public event OpenGameEvent OpenGameEventHandler;

        public delegate void UpdateSmallEvent();
        public event UpdateSmallEvent UpdateSmallEventHandler;

        private Label smallLabel;
        private ListView smallListView;
        private ColumnHeader userColumn;
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label passLabel;
        private TextBox passTextBox;
        private Button addButton;
        private Button removeButton;
        private Label gameLabel;
        private ListView gameListView;
        private ColumnHeader gameColumn;
        private ColumnHeader serverColumn;
        private Button enterButton;
        private Button delGameButton;

        public SmallForm()
        {
            InitializeComponent();
            LoadSmallUser();
            LoadCollection();
        }

        #region 数据

        /// <summary>
        /// 小号列表：userlist中除当前用户外的账号
        /// </summary>
        private void LoadSmallUser()
        {
            smallListView.BeginUpdate();
            smallListView.Items.Clear();
            foreach (UserBean user in AllGlobalData.userlist)
            {
                if (user.user_name.Equals(AllGlobalData.curuser.user_name))
                {
                    continue;
                }
                ListViewItem item = new ListViewItem(user.user_name);
                item.Tag = user;
                smallListView.Items.Add(item);
            }
            smallListView.EndUpdate();
        }

        /// <summary>
        /// 当前用户的游戏收藏
        /// </summary>
        private void LoadCollection()
        {
            gameListView.BeginUpdate();
            gameListView.Items.Clear();
            List<Collection> cols = GameDoAction.getColGamebyId(AllGlobalData.curuser.user_id);
            if (cols != null)
            {
                foreach (Collection col in cols)
                {
                    ListViewItem item = new ListViewItem(col.game.game_name);
                    item.SubItems.Add(col.sname);
                    item.Tag = col;
                    gameListView.Items.Add(item);
                }
            }
            gameListView.EndUpdate();
        }

        private void UpdateSmall()
        {
            LoadSmallUser();
            if (UpdateSmallEventHandler != null)
            {
                UpdateSmallEventHandler();
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 添加小号：账号已存在则登录，不存在则注册（关联到当前用户）后登录
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            string name = nameTextBox.Text.Trim();
            string pass = passTextBox.Text;
            if (name.Length == 0 || pass.Length == 0)
            {
                MessageBox.Show("请输入小号账号和密码", "盒子提示");
                return;
            }

            //已在列表中的账号不再添加
            foreach (UserBean u in AllGlobalData.userlist)
            {
                if (u.user_name.Equals(name))
                {
                    return;
                }
            }

            if (!UserDoAction.UserCheck(name))
            {
                //注册新账号
                if (!UserDoAction.UserRegister(name, pass))
                {
                    MessageBox.Show("注册失败", "盒子提示");
                    return;
                }
            }
            UserBean user = UserDoAction.UserLogin(name, pass);
            if (user == null)
            {
                MessageBox.Show("账号或密码错误", "盒子提示");
                return;
            }
            UserDaoAction.insertSmallUser(AllGlobalData.AppPath, AllGlobalData.curuser.user_id, user);
            AllGlobalData.userlist.Add(user);
            nameTextBox.Text = string.Empty;
            passTextBox.Text = string.Empty;
            UpdateSmall();
        }

        //删除小号
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (smallListView.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择要删除的小号", "盒子提示");
                return;
            }
            UserBean user = (UserBean)smallListView.SelectedItems[0].Tag;
            UserDaoAction.deleteSmallUser(AllGlobalData.AppPath, user.user_id);
            AllGlobalData.userlist.Remove(user);
            UpdateSmall();
        }

        /// <summary>
        /// 进入游戏：用选中的小号，未选中小号时用当前用户
        /// </summary>
        private void enterButton_Click(object sender, EventArgs e)
        {
            if (gameListView.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择要进入的游戏", "盒子提示");
                return;
            }
            Collection col = (Collection)gameListView.SelectedItems[0].Tag;
            string uName = AllGlobalData.curuser.user_name;
            if (smallListView.SelectedItems.Count > 0)
            {
                uName = ((UserBean)smallListView.SelectedItems[0].Tag).user_name;
            }
            if (OpenGameEventHandler != null)
            {
                OpenGameEventHandler(col.game.game_host, col.game.game_name, uName, col.sid);
            }
            this.Close();
        }

        //删除收藏
        private void delGameButton_Click(object sender, EventArgs e)
        {
            if (gameListView.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择要删除的收藏", "盒子提示");
                return;
            }
            Collection col = (Collection)gameListView.SelectedItems[0].Tag;
            GameDoAction.delColGameById(col.id);
            LoadCollection();
        }

        #endregion

        private void InitializeComponent()
        {
            this.smallLabel = new System.Windows.Forms.Label();
            this.smallListView = new System.Windows.Forms.ListView();
            this.userColumn = new System.Windows.Forms.ColumnHeader();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.passLabel = new System.Windows.Forms.Label();
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.gameLabel = new System.Windows.Forms.Label();
            this.gameListView = new System.Windows.Forms.ListView();
            this.gameColumn = new System.Windows.Forms.ColumnHeader();
            this.serverColumn = new System.Windows.Forms.ColumnHeader();
            this.enterButton = new System.Windows.Forms.Button();
            this.delGameButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // smallLabel
            // 
            this.smallLabel.AutoSize = true;
            this.smallLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.smallLabel.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.smallLabel.Location = new System.Drawing.Point(15, 12);
            this.smallLabel.Name = "smallLabel";
            this.smallLabel.Text = "小号列表";
            // 
            // smallListView
            // 
            this.smallListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.userColumn});
            this.smallListView.FullRowSelect = true;
            this.smallListView.HideSelection = false;
            this.smallListView.Location = new System.Drawing.Point(15, 40);
            this.smallListView.MultiSelect = false;
            this.smallListView.Name = "smallListView";
            this.smallListView.Size = new System.Drawing.Size(250, 200);
            this.smallListView.TabIndex = 0;
            this.smallListView.View = System.Windows.Forms.View.Details;
            // 
            // userColumn
            // 
            this.userColumn.Text = "账号";
            this.userColumn.Width = 220;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(15, 253);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "账号";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new System.Drawing.Point(60, 250);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(205, 21);
            this.nameTextBox.TabIndex = 1;
            // 
            // passLabel
            // 
            this.passLabel.AutoSize = true;
            this.passLabel.Location = new System.Drawing.Point(15, 283);
            this.passLabel.Name = "passLabel";
            this.passLabel.Text = "密码";
            // 
            // passTextBox
            // 
            this.passTextBox.Location = new System.Drawing.Point(60, 280);
            this.passTextBox.Name = "passTextBox";
            this.passTextBox.PasswordChar = '*';
            this.passTextBox.Size = new System.Drawing.Size(205, 21);
            this.passTextBox.TabIndex = 2;
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(60, 312);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(95, 28);
            this.addButton.TabIndex = 3;
            this.addButton.Text = "添加";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(170, 312);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(95, 28);
            this.removeButton.TabIndex = 4;
            this.removeButton.Text = "删除";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // gameLabel
            // 
            this.gameLabel.AutoSize = true;
            this.gameLabel.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.gameLabel.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.gameLabel.Location = new System.Drawing.Point(290, 12);
            this.gameLabel.Name = "gameLabel";
            this.gameLabel.Text = "游戏收藏";
            // 
            // gameListView
            // 
            this.gameListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.gameColumn,
            this.serverColumn});
            this.gameListView.FullRowSelect = true;
            this.gameListView.HideSelection = false;
            this.gameListView.Location = new System.Drawing.Point(290, 40);
            this.gameListView.MultiSelect = false;
            this.gameListView.Name = "gameListView";
            this.gameListView.Size = new System.Drawing.Size(300, 260);
            this.gameListView.TabIndex = 5;
            this.gameListView.View = System.Windows.Forms.View.Details;
            // 
            // gameColumn
            // 
            this.gameColumn.Text = "游戏";
            this.gameColumn.Width = 140;
            // 
            // serverColumn
            // 
            this.serverColumn.Text = "服务器";
            this.serverColumn.Width = 140;
            // 
            // enterButton
            // 
            this.enterButton.Location = new System.Drawing.Point(385, 312);
            this.enterButton.Name = "enterButton";
            this.enterButton.Size = new System.Drawing.Size(95, 28);
            this.enterButton.TabIndex = 6;
            this.enterButton.Text = "进入";
            this.enterButton.UseVisualStyleBackColor = true;
            this.enterButton.Click += new System.EventHandler(this.enterButton_Click);
            // 
            // delGameButton
            // 
            this.delGameButton.Location = new System.Drawing.Point(495, 312);
            this.delGameButton.Name = "delGameButton";
            this.delGameButton.Size = new System.Drawing.Size(95, 28);
            this.delGameButton.TabIndex = 7;
            this.delGameButton.Text = "删除";
            this.delGameButton.UseVisualStyleBackColor = true;
            this.delGameButton.Click += new System.EventHandler(this.delGameButton_Click);
            // 
            // SmallForm
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(605, 355);
            this.Controls.Add(this.smallLabel);
            this.Controls.Add(this.smallListView);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.passLabel);
            this.Controls.Add(this.passTextBox);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.gameLabel);
            this.Controls.Add(this.gameListView);
            this.Controls.Add(this.enterButton);
            this.Controls.Add(this.delGameButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmallForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "小号与游戏管理";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
