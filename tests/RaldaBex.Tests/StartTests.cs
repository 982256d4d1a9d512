/*
 * Checks what the program creates and restores when it starts. From an empty folder it creates the
 * database, the config, the tray icon and the game-centre tab, and it sends the delayed update
 * check. From a folder with a remembered account it signs that account in again with its small
 * accounts, and it starts signed out when the database file has no tables.
 */
using System.IO;
using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;
using RaldaBex.Source.MyControl;
using RaldaBex.Views.MyControl;
using Xunit;

namespace RaldaBex.Tests
{
    [Collection("app")]
    public class StartTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one: the server
        /// process is launched only on the first call, and App.Fresh deletes Data and the config
        /// and resets the statics.
        /// </summary>
        public StartTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        [Fact]
        public void FirstStartMakesDatabaseSettingsTrayIconAndGameCentreTab()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                Assert.True(File.Exists(App.Path + "Data\\User_data.db"));
                Assert.True(File.Exists(App.Path + "RaldaBex.config"));
                Assert.True(Ui.Field<NotifyIcon>(frame, "sysNotifyIcon").Visible);
                // Nobody is remembered on a first start, so the current user starts offline.
                Assert.Equal("offline", AllGlobalData.curuser.isOnline);

                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                Assert.Equal(1, tabs.TabCount);
                // The only tab at start holds the MainWebView.
                var view = (MainWebView)tabs.TabPages[0].Controls[0];
                // the page's title change, which Mono's WebBrowser never raises
                Ui.Call(view, "Browserindex_DocumentTitleChanged", Ui.Field<WebBrowser>(view, "browser"), System.EventArgs.Empty);
                // Raising the title change by hand sets the tab's text and its head image.
                Assert.Equal("游戏中心", tabs.TabPages[0].Text);
                Assert.NotNull(tabs.HeadImg);

                // the update check, 5 s after start
                for (int i = 0; i < 80 && !GameBox.Output.Contains("action=check_update"); i++)
                    Ui.Pump(100);
                // The loop above waits up to 80 × 100 ms = 8 s for the request the update thread
                // sends 5 s after start.
                Assert.Contains("action=check_update", GameBox.Output);
                frame.Dispose();
            });
        }

        [Fact]
        public void RememberedAccountIsSignedInAgainWithItsSmallAccounts()
        {
            Ui.Run(() =>
            {
                // The first start creates the Data folder and database, so the inserts below have
                // tables to write to.
                App.Start().Dispose();
                UserDaoAction.insertUser(App.Path, new UserBean { user_id = "1001", user_name = "player1", user_pass = "pass123" }, 2);
                UserDaoAction.insertSmallUser(App.Path, "1001", new UserBean { user_id = "1002", user_name = "player2", user_pass = "pass456" });
                // The list is emptied so that the next start has to rebuild it from the database.
                AllGlobalData.userlist.Clear();

                var frame = App.Start();
                Assert.Equal("player1", AllGlobalData.curuser.user_name);
                Assert.Equal("online", AllGlobalData.curuser.isOnline);
                // The remembered account comes first, followed by its small account.
                Assert.Equal(new[] { "player1", "player2" }, AllGlobalData.userlist.ConvertAll(u => u.user_name).ToArray());
                frame.Dispose();

                // a database file without its tables starts signed out
                File.WriteAllBytes(App.Path + "Data\\User_data.db", new byte[0]);
                // Restart resets the statics but keeps the empty database file, so sign-in cannot
                // find an account and the user stays offline.
                App.Restart();
                frame = App.Start();
                Assert.Equal("offline", AllGlobalData.curuser.isOnline);
                frame.Dispose();
            });
        }
    }
}
