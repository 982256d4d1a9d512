/*
 * Tests the main window's tabs. Game tabs are opened through the page's OpenGame handler and then
 * enter a server, refresh, toggle the account panel, switch accounts, go full screen, use the boss
 * key and open pop-ups. Closing asks first while in a server, and page and small-game tabs take
 * their titles and select the tab to the left when closed. StartSignedIn runs inside each test's
 * Ui.Run and fills frame, tabs and view, which the helpers then use. OpenGame returns the GameView
 * of whichever tab ends up selected.
 */
using System.Drawing;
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
    [Collection("app")]
    public class TabTests
    {
        /// <summary>
        /// Set by StartSignedIn on the UI thread; xUnit makes a new instance per test, so these
        /// fields never carry over between tests.
        /// </summary>
        private MainFrame frame;
        private TabControlEx tabs;
        private MainWebView view;

        public TabTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        /// <summary>
        /// player1 signed in, with player2 as a small account.
        /// </summary>
        private void StartSignedIn()
        {
            frame = App.Start();
            tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
            view = Ui.Field<MainWebView>(frame, "MainView");
            // The small account is inserted after the start has created the database and before
            // sign-in, so signing in player1 also lists player2.
            UserDaoAction.insertSmallUser(App.Path, "1001", new UserBean { user_id = "1002", user_name = "player2", user_pass = "pass456" });
            AccountTests.SignIn(frame, "player1", "pass123");
        }

        /// <summary>
        /// A page's OpenGame call, on the object the page calls.
        /// </summary>
        private GameView OpenGame(string host, string name)
        {
            // Passes the host and game name with two empty arguments; the pump lets the new or
            // reused tab be created and selected.
            Ui.Call(view, "Js_OpenGameEventHandler", host, name, "", "");
            Ui.Pump(200);
            return (GameView)tabs.SelectedTab.Controls[0];
        }

        [Fact]
        public void AGameOpensOnceEntersAServerAndRefreshes()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                // A game tab's text is "account|game" and its tooltip marks its kind; isGaming
                // stays false until a server is entered.
                Assert.Equal("player1|星辰战记", tabs.SelectedTab.Text);
                Assert.Equal("game", tabs.SelectedTab.ToolTipText);
                Assert.False(game.isGaming);

                tabs.SelectedIndex = 0;
                // Opening the same game again selects the existing tab and returns the same view,
                // so the count stays 2.
                Assert.Same(game, OpenGame("xczj", "星辰战记"));
                Assert.Equal(2, tabs.TabCount);

                // the game page's game_play link
                Ui.Call(game, "loginGame", "s1");
                var browser = Ui.Field<CefWebBrowser>(game, "browser");
                Assert.True(game.isGaming);
                Assert.Contains("action=game_play&server_id=s1&user_id=1001&user_name=player1&user_token=" + AllGlobalData.curuser.user_token, browser.Address);
                Ui.Click(game, "refreshPBBtn_Click");
                // The refresh button reloads the browser exactly once.
                Assert.Equal(1, browser.ReloadCount);
                frame.Dispose();
            });
        }

        [Fact]
        public void TheAccountPanelCollapsesAndAnotherAccountsAvatarOpensItsGame()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                var accounts = Ui.Field<ListView>(game, "listView_account");
                // Both player1 and player2 are listed.
                Assert.Equal(2, accounts.Items.Count);

                // The button toggles between the full left panel and the narrow one.
                Ui.Click(game, "smallPBBtn_Click");
                Assert.False(Ui.Field<Panel>(game, "panel_left").Visible);
                Assert.True(Ui.Field<Panel>(game, "miniLeftPanel").Visible);
                Ui.Click(game, "smallPBBtn_Click");
                Assert.True(Ui.Field<Panel>(game, "panel_left").Visible);

                accounts.Items[1].Selected = true;
                // Clicking the second account's entry opens the same game for player2 in a new,
                // third tab.
                Ui.Call(game, "listView_account_MouseClick", accounts, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Ui.Pump(200);
                Assert.Equal("player2|星辰战记", tabs.SelectedTab.Text);
                Assert.Equal(3, tabs.TabCount);
                frame.Dispose();
            });
        }

        [Fact]
        public void FullScreenShowsTheGameAndEscapeHandsItBack()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                // Before a server is entered, full screen is refused with a single message.
                Assert.Equal(new[] { "非游戏模式下不允许全屏" }, Ui.Answering(DialogResult.OK, () => Ui.Click(game, "fullscreenPBBtn_Click")));

                Ui.Call(game, "loginGame", "s1");
                var browser = Ui.Field<CefWebBrowser>(game, "browser");
                Ui.Click(game, "fullscreenPBBtn_Click");
                var full = Ui.Find<MyMaxForm>();
                // In full screen the browser control is moved into the MyMaxForm.
                Assert.Same(full, browser.Parent);

                Ui.Call(full, "MyMaxForm_KeyDown", full, new KeyEventArgs(Keys.Escape));
                Ui.Pump(200);
                // Escape moves the browser back into panel_index and disposes the full-screen
                // form.
                Assert.Same(Ui.Field<Panel>(game, "panel_index"), browser.Parent);
                Assert.True(full.IsDisposed);
                frame.Dispose();
            });
        }

        [Fact]
        public void TheInGameBossKeyHidesTheWindowEvenWithTheSettingOff()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                // The setting is turned off after the game is open; the in-game button still sets
                // Opacity to 0 and then back to 1.
                AllGlobalData.setting.enableBoss = false;
                Ui.Click(game, "bossKeyPBBtn_Click");
                Assert.Equal(0, frame.Opacity);
                Ui.Click(game, "bossKeyPBBtn_Click");
                Assert.Equal(1, frame.Opacity);
                frame.Dispose();
            });
        }

        [Fact]
        public void GamePopUpsOpenThePayPageAndOtherPagesInTabs()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                Ui.Call(game, "loginGame", "s1");
                var browser = Ui.Field<CefWebBrowser>(game, "browser");

                // A pay-page pop-up is handled (true) and opens a web tab with the query removed,
                // while game_id and server_id are set for the payment.
                Assert.True(browser.OnBeforePopup("http://www.gamehall.example/pay-game.php?server_id=s1"));
                Assert.Equal("web", tabs.SelectedTab.ToolTipText);
                Assert.Equal("http://www.gamehall.example/pay-game.php", Ui.Field<string>(tabs.SelectedTab.Controls[0], "url"));
                Assert.Equal("1", AllGlobalData.game_id);
                Assert.Equal("s1", AllGlobalData.server_id);

                // Any other pop-up keeps its full address; the four tabs are the game centre, the
                // game, the pay page and this page.
                Assert.True(browser.OnBeforePopup("http://www.gamehall.example/news.php?id=3"));
                Assert.Equal("http://www.gamehall.example/news.php?id=3", Ui.Field<string>(tabs.SelectedTab.Controls[0], "url"));
                Assert.Equal(4, tabs.TabCount);
                frame.Dispose();
            });
        }

        [Fact]
        public void ClosingARunningGameAsksFirst()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                var game = OpenGame("xczj", "星辰战记");
                Ui.Call(game, "loginGame", "s1");

                // With the game in a server, closing asks once; No keeps the tab and Yes closes
                // it.
                Assert.Equal(new[] { "是否退出游戏？" }, Ui.Answering(DialogResult.No, () => Ui.Call(frame, "tabControlEx_CloseTabEventHandler", 1)));
                Assert.Equal(2, tabs.TabCount);
                Ui.Answering(DialogResult.Yes, () => Ui.Call(frame, "tabControlEx_CloseTabEventHandler", 1));
                Assert.Equal(1, tabs.TabCount);

                // a game not yet in a server closes without asking
                OpenGame("xjcs", "仙境传说");
                // No message appears, and the tab closes straight away.
                Assert.Empty(Ui.Answering(DialogResult.No, () => Ui.Call(frame, "tabControlEx_CloseTabEventHandler", 1)));
                Assert.Equal(1, tabs.TabCount);
                frame.Dispose();
            });
        }

        [Fact]
        public void PageAndMiniGameTabsOpenWithTheirTitlesAndCloseToTheLeft()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                Ui.Click(view, "VIPInfoBtn_Click");
                // The VIP button opens a WebView tab that shows the loading text until a title
                // arrives.
                var page = (WebView)tabs.SelectedTab.Controls[0];
                Assert.Equal("http://www.gamebox.example/user_VIP.php", Ui.Field<string>(page, "url"));
                Assert.Equal("正在加载...", tabs.SelectedTab.Text);
                // the page's title change: a long title is cut at its first separator
                Ui.Call(frame, "NewTitleEventHandler", "会员中心 - 星辰游戏", page.Tabcount);
                Assert.Equal("会员中心", tabs.SelectedTab.Text);
                // When the page raises its own title change, the tab text changes again.
                Ui.Call(page, "webBrowser_DocumentTitleChanged", Ui.Field<WebBrowser>(page, "webbrowser"), System.EventArgs.Empty);
                Assert.Equal("正在加载中...", tabs.SelectedTab.Text);

                // A small game opens its own tab type, titled with the game's name.
                Ui.Call(view, "Js_OpenSmallGameEventHandler", "7", "连连看", "http://www.gamebox.example/Box/minigames/llk.swf");
                Assert.Equal("连连看", tabs.SelectedTab.Text);
                Assert.Equal("smallgame", tabs.SelectedTab.ToolTipText);
                Assert.IsType<SmallGameView>(tabs.SelectedTab.Controls[0]);

                // Closing the selected tab selects the one to its left, so closing 2 and then 1
                // leaves only tab 0.
                Ui.Call(frame, "tabControlEx_CloseTabEventHandler", 2);
                Assert.Equal(1, tabs.SelectedIndex);
                Ui.Call(frame, "tabControlEx_CloseTabEventHandler", 1);
                Assert.Equal(0, tabs.SelectedIndex);
                Assert.Equal(1, tabs.TabCount);
                frame.Dispose();
            });
        }

        [Fact]
        public void TheHomeAndWebGameButtonsMarkTheirPage()
        {
            Ui.Run(() =>
            {
                StartSignedIn();
                // The background colour that marks the selected button, read at pixel (1, 1) of
                // its image.
                Color selected = Color.FromArgb(0x58, 0x90, 0xff);
                Ui.Click(view, "webgame_pictureBox_btn_Click");
                Assert.Equal(selected.ToArgb(), ((Bitmap)Ui.Field<PictureBox>(view, "webgame_pictureBox_btn").BackgroundImage).GetPixel(1, 1).ToArgb());
                Assert.NotEqual(selected.ToArgb(), ((Bitmap)Ui.Field<PictureBox>(view, "index_pictureBox_btn").BackgroundImage).GetPixel(1, 1).ToArgb());
                // Clicking home moves the mark back to the home button.
                Ui.Click(view, "index_pictureBox_btn_Click");
                Assert.Equal(selected.ToArgb(), ((Bitmap)Ui.Field<PictureBox>(view, "index_pictureBox_btn").BackgroundImage).GetPixel(1, 1).ToArgb());

                frame.Dispose();
            });
        }
    }
}
