/*
 * Tests services that run beside the window or without it: the minute timer that checks each
 * account's login, log upload, muting the audio device, title shortening, long encrypted requests,
 * and game lookups, including the case with no network. Each test starts from the same fresh
 * folder as the other "app" tests.
 */
using System.Net;
using CoreAudio;
using RaldaBex.Common;
using RaldaBex.Common.HttpManager;
using RaldaBex.Source.MyControl;
using Xunit;

namespace RaldaBex.Tests
{
    [Collection("app")]
    public class ServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one: the server
        /// process is launched only on the first call, and App.Fresh deletes Data and the config
        /// and resets the statics.
        /// </summary>
        public ServiceTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        [Fact]
        public void TheTimersTrimMemoryAndCheckEveryAccountsLoginEvery120Minutes()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                AccountTests.SignIn(frame, "player1", "pass123");
                // another sign-in elsewhere makes this client's token stale
                UserDoAction.UserLogin("player1", "pass123");
                // The Elapsed handler is called 119 times with no login check, and the 120th call
                // runs the check. That check finds the stale token, logs a logout and sets
                // timerCount back to 0.
                for (int minute = 1; minute < 120; minute++)
                    Ui.Call(frame, "UserStatusChecked_Elapsed", null, null);
                Assert.DoesNotContain("UserLoginStateChecked", GameBox.Output);
                Ui.Call(frame, "UserStatusChecked_Elapsed", null, null);
                Assert.Contains("UserDoAction.UserLoginStateChecked -- catch -- logout", GameBox.Output);
                Assert.Equal(0, Ui.Field<int>(frame, "timerCount"));
                frame.Dispose();
            });
        }

        [Fact]
        public void ErrorsAreUploadedToTheServerLog()
        {
            // The expected line joins the calling method's name from GetMethodInfo with the
            // message text.
            AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + "磁盘已满");
            // the stand-in's output reaches the tests on its own thread
            for (int i = 0; i < 50 && !GameBox.Output.Contains("磁盘已满"); i++)
                System.Threading.Thread.Sleep(100);
            Assert.Contains("ServiceTests.ErrorsAreUploadedToTheServerLog -- catch -- 磁盘已满", GameBox.Output);
        }

        [Fact]
        public void SetMuteMutesTheDefaultRenderDevice()
        {
            Ui.Run(() =>
            {
                // A window is started and disposed first, as at program start, before a GameView
                // is built on its own.
                App.Start().Dispose();
                var game = new GameView("xczj", "星辰战记");
                // The same default render device that SetMute is expected to change is read back
                // here.
                var device = new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
                game.SetMute(true);
                Assert.True(device.AudioEndpointVolume.Mute);
                game.SetMute(false);
                Assert.False(device.AudioEndpointVolume.Mute);
            });
        }

        [Fact]
        public void PageTitlesAreCutAtTheFirstSeparatorAndToEightCharacters()
        {
            // The first title is cut before '_'. The second has no separator but is longer than
            // eight characters, so only the first eight are kept and "..." is added.
            Assert.Equal("星辰战记", HttpTool.GetTitle("星辰战记_官方网站", false));
            Assert.Equal("星辰游戏盒子会员...", HttpTool.GetTitle("星辰游戏盒子会员中心欢迎你", false));
        }

        [Fact]
        public void LongRequestsAreEncryptedInChunksTheServerCanRead()
        {
            // A 200-character name makes each request long enough to be encrypted in several
            // chunks; the server must still decode them and answer false and null.
            string name = new string('x', 200);
            Assert.False(UserDoAction.UserCheck(name));
            Assert.Null(UserDoAction.UserLogin(name, "pw"));
            // Chinese text takes three bytes a character
            Assert.Equal("false", HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", "datatype=user&sign=user_check&user_name=" + new string('星', 60) + "&key=" + AllGlobalData.keys));
        }

        [Fact]
        public void UnknownGamesAndServersAreNotFound()
        {
            // These lookups go to the server data, which has two games.
            Assert.Null(GameDoAction.getGameByHost("nosuchgame"));
            Assert.Equal("仙境传说", GameDoAction.getGameBySid("s2").game_name);
            Assert.Equal(2, GameDoAction.GetAllGame().Count);

            // no network: nothing listens on port 1
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // A proxy on port 1 makes every request fail, and GetAllGame then returns an empty
            // list instead of throwing; the finally block restores the proxy for the tests that
            // follow.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 1);
            try { Assert.Empty(GameDoAction.GetAllGame()); }
            finally { WebRequest.DefaultWebProxy = proxy; }
        }
    }
}
