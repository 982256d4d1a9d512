using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;
using RaldaBex.Source.Forms;
using RaldaBex.Source.MyControl;
using RaldaBex.Views.Forms;
using RaldaBex.Views.MyControl;
using Xilium.CefGlue.WindowsForms;
using Xunit;

namespace RaldaBex.Tests
{
    /// <summary>
    /// Both test classes share this xUnit collection, so their tests never run in parallel; they
    /// share AllGlobalData, App.Path and the GameBox server.
    /// </summary>
    [Collection("app")]
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this setup runs before each one.
        /// </summary>
        public AccountTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        /// <summary>
        /// Types into the login window the program has opened and presses 登录.
        /// </summary>
        internal static System.Collections.Generic.List<string> LogIn(string name, string pass)
        {
            // The login window must already be open; callers open it first by clicking the tab
            // head or the switch-account menu.
            LoginForm login = Ui.Find<LoginForm>();
            Ui.Field<TextBox>(login, "nameTextBox").Text = name;
            Ui.Field<TextBox>(login, "passTextBox").Text = pass;
            return Ui.Answering(DialogResult.OK, () => Ui.Click(login, "loginButton_Click"));
        }

        internal static void SignIn(MainFrame frame, string name, string pass)
        {
            // Clicking the tab head while signed out is what opens the LoginForm that LogIn looks
            // for.
            Ui.Call(frame, "tabControlEx_HeadClickEventHandler");
            // No message at all means the sign-in succeeded.
            Assert.Empty(LogIn(name, pass));
        }

        [Fact]
        public void SignInRefusesAnEmptyFieldAndAWrongPasswordThenSignsIn()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var view = Ui.Field<MainWebView>(frame, "MainView");
                Ui.Call(frame, "tabControlEx_HeadClickEventHandler");

                Assert.Equal(new[] { "请输入账号和密码" }, LogIn("player1", ""));
                Assert.Equal(new[] { "账号或密码错误" }, LogIn("player1", "wrong"));
                // a password that only begins with the right one, followed by a form's "&"
                Assert.Equal(new[] { "账号或密码错误" }, LogIn("player1", "pass123&"));
                // Refused attempts must leave the user offline.
                Assert.Equal("offline", AllGlobalData.curuser.isOnline);

                Assert.Empty(LogIn("player1", "pass123"));
                // A successful sign-in closes the login window.
                Assert.Null(Ui.Find<LoginForm>());
                Assert.Equal("online", AllGlobalData.curuser.isOnline);
                Assert.Equal("player1", Ui.Field<Label>(view, "usernameText").Text);
                // "签到" shows that today's check-in is still open.
                Assert.Equal("签到", Ui.Field<Label>(view, "usersign").Text);
                // The signed-in account is also stored in the database under App.Path.
                Assert.Equal("player1", UserDaoAction.getCurUser(App.Path).user_name);
                frame.Dispose();
            });
        }

        [Fact]
        public void LoginLinksOpenTheRegisterAndForgotPasswordPagesInTabs()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                Ui.Call(frame, "tabControlEx_HeadClickEventHandler");
                Ui.Call(Ui.Find<LoginForm>(), "registerLinkLabel_LinkClicked", null, null);
                // Following the register link closes the login window, so the switch-account menu
                // opens it again for the second link.
                Ui.Call(frame, "ChangeMenuItem_Click", null, null);
                Ui.Call(Ui.Find<LoginForm>(), "findLinkLabel_LinkClicked", null, null);

                // The main tab plus one tab for each link.
                Assert.Equal(3, tabs.TabCount);
                Assert.IsType<WebView>(tabs.TabPages[1].Controls[0]);
                Assert.Equal("web", tabs.TabPages[2].ToolTipText);
                // The tab opened last becomes the selected one.
                Assert.Same(tabs.TabPages[2], tabs.SelectedTab);
                frame.Dispose();
            });
        }

        [Fact]
        public void SwitchingAccountKeepsThePreviousOneAsAListedAccountAndPagesCarryTheNewOne()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                var view = Ui.Field<MainWebView>(frame, "MainView");
                SignIn(frame, "player1", "pass123");
                // Clicking the user name opens a page tab whose control holds the signed-in user.
                Ui.Click(view, "usernameText_Click");
                Assert.Equal("player1", Ui.Field<UserBean>(tabs.SelectedTab.Controls[0], "curUser").user_name);
                // Switching account opens the login window again, this time for another account.
                Ui.Call(frame, "ChangeMenuItem_Click", null, null);
                Assert.Empty(LogIn("player3", "pass789"));

                Ui.Click(view, "usernameText_Click");
                // A page opened after the switch must carry the new account, not the old one.
                Assert.Equal("player3", Ui.Field<UserBean>(tabs.SelectedTab.Controls[0], "curUser").user_name);
                Assert.Equal("player3", AllGlobalData.curuser.user_name);
                // The previous account stays listed, with list_rank 1.
                Assert.Equal(1, UserDaoAction.selectUser(App.Path, "player1").list_rank);
                Assert.Equal("player3", UserDaoAction.getCurUser(App.Path).user_name);
                frame.Dispose();
            });
        }

        [Fact]
        public void SignOutClosesTheTabsAndForgetsTheSignedInAccount()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                var view = Ui.Field<MainWebView>(frame, "MainView");
                SignIn(frame, "player1", "pass123");
                Ui.Click(view, "usernameText_Click");
                // The main tab plus the page tab just opened.
                Assert.Equal(2, tabs.TabCount);
                // Kept so the test can check that sign-out disposes it.
                var page = tabs.TabPages[1].Controls[0];

                Ui.Call(frame, "LogoutMenuItem_Click", null, null);
                Assert.Equal("offline", AllGlobalData.curuser.isOnline);
                Assert.Equal(1, tabs.TabCount);
                Assert.True(page.IsDisposed);
                Assert.Equal("请登录", Ui.Field<Label>(view, "usernameText").Text);
                // Signing out also clears the stored current account.
                Assert.Null(UserDaoAction.getCurUser(App.Path));
                frame.Dispose();
            });
        }

        [Fact]
        public void CheckInWorksOnceADay()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var view = Ui.Field<MainWebView>(frame, "MainView");
                var sign = Ui.Field<Label>(view, "usersign");
                SignIn(frame, "player3", "pass789");

                var said = Ui.Answering(DialogResult.OK, () => Ui.Click(view, "usersign_Click"));
                Assert.Single(said);
                Assert.NotEqual("签到失败", said[0]);
                Assert.Equal("已签到", sign.Text);
                // The label is disabled so the same day's check-in cannot be clicked again.
                Assert.False(sign.Enabled);

                // the daily refresh asks the server again
                view.UpUserLabel();
                Assert.Equal("已签到", sign.Text);
                // Enabled again by hand so the second click reaches the server, which refuses a
                // second check-in on the same day.
                sign.Enabled = true;
                Assert.Equal(new[] { "签到失败" }, Ui.Answering(DialogResult.OK, () => Ui.Click(view, "usersign_Click")));
                frame.Dispose();
            });
        }

        [Fact]
        public void SmallAccountsAreAddedRegisteredAndRemoved()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var view = Ui.Field<MainWebView>(frame, "MainView");
                SignIn(frame, "player1", "pass123");
                Ui.Modal<SmallForm>(() => Ui.Click(view, "multiUserBtn_Click"), small =>
                {
                    var name = Ui.Field<TextBox>(small, "nameTextBox");
                    var pass = Ui.Field<TextBox>(small, "passTextBox");
                    var list = Ui.Field<ListView>(small, "smallListView");
                    Assert.Equal(new[] { "请输入小号账号和密码" }, Ui.Answering(DialogResult.OK, () => Ui.Click(small, "addButton_Click")));
                    name.Text = "player2";
                    pass.Text = "bad";
                    Assert.Equal(new[] { "账号或密码错误" }, Ui.Answering(DialogResult.OK, () => Ui.Click(small, "addButton_Click")));
                    pass.Text = "pass456";
                    Ui.Click(small, "addButton_Click");
                    // a listed account is not signed in again, so its token stays valid
                    UserBean player2 = AllGlobalData.userlist[1];
                    name.Text = "player2";
                    pass.Text = "pass456";
                    Ui.Click(small, "addButton_Click");
                    Assert.True(UserDoAction.UserLoginStateChecked(player2.user_id, player2.user_token));
                    name.Text = "newcomer";
                    pass.Text = "secret";
                    Ui.Click(small, "addButton_Click");
                    // Adding player2 a second time adds no second entry, so the list holds player2
                    // and newcomer.
                    Assert.Equal(2, list.Items.Count);
                    // An unknown name is registered on the server when it is added.
                    Assert.True(UserDoAction.UserCheck("newcomer"));

                    // Index 1 is newcomer, the account registered just above.
                    list.Items[1].Selected = true;
                    Ui.Click(small, "removeButton_Click");
                    Assert.Single(list.Items);
                });
                // Small accounts are stored under the main account's id, which this test seeds as
                // "1001" for player1.
                Assert.Equal(new[] { "player2" }, UserDaoAction.getAllSmallUser(App.Path, "1001").ConvertAll(u => u.user_name).ToArray());
                // The removed account also leaves the in-memory list.
                Assert.Equal(new[] { "player1", "player2" }, AllGlobalData.userlist.ConvertAll(u => u.user_name).ToArray());
                frame.Dispose();
            });
        }

        [Fact]
        public void ACollectedGameOpensForASmallAccountAndCollectionsAreDeleted()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                // Seeded before sign-in so SmallForm lists player2 as its first small account.
                UserDaoAction.insertSmallUser(App.Path, "1001", new UserBean { user_id = "1002", user_name = "player2", user_pass = "pass456" });
                var view = Ui.Field<MainWebView>(frame, "MainView");
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                SignIn(frame, "player1", "pass123");
                Ui.Modal<SmallForm>(() => Ui.Click(view, "multiUserBtn_Click"), small =>
                {
                    var games = Ui.Field<ListView>(small, "gameListView");
                    Assert.Equal("星辰战记", games.Items[0].Text);
                    Assert.Equal("双线1服", games.Items[0].SubItems[1].Text);
                    Ui.Field<ListView>(small, "smallListView").Items[0].Selected = true;
                    games.Items[0].Selected = true;
                    Ui.Click(small, "enterButton_Click");
                });
                // Lets the game tab open and load before it is inspected.
                Ui.Pump(300);
                // The tab title joins the account name and the game name with "|".
                Assert.Equal("player2|星辰战记", tabs.SelectedTab.Text);
                var game = (GameView)tabs.SelectedTab.Controls[0];
                Assert.True(game.isGaming);
                string address = Ui.Field<CefWebBrowser>(game, "browser").Address;
                // The game address carries the small account's id 1002, not the main account's.
                Assert.Contains("server_id=s1&user_id=1002", address);

                Ui.Modal<SmallForm>(() => Ui.Click(view, "multiUserBtn_Click"), small =>
                {
                    var games = Ui.Field<ListView>(small, "gameListView");
                    games.Items[0].Selected = true;
                    Ui.Click(small, "delGameButton_Click");
                    Assert.Empty(games.Items);
                });
                // Deleting the entry also removes the collection on the server.
                Assert.Null(GameDoAction.getColGamebyId("1001"));
                frame.Dispose();
            });
        }
    }
}
