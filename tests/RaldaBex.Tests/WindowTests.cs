/*
 * Drives the main window through simulated Win32 messages and reflection, then checks what the
 * window does in response. Covered are the system buttons, dragging, double clicks, border
 * hit-testing, tab closing, the Alt+Q key and parsing of game links. Each UI test starts the frame
 * with App.Start inside Ui.Run and disposes it at the end. Private members are reached by name
 * through Ui.Field and Ui.Call, so renaming them in the views breaks these tests.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Common;
using RaldaBex.Common.SystemButton;
using RaldaBex.Views.Forms;
using RaldaBex.Views.MyControl;
using Xunit;

namespace RaldaBex.Tests
{
    /// <summary>
    /// xUnit runs tests in the same collection one after another, so these tests never start the
    /// app at the same time.
    /// </summary>
    [Collection("app")]
    public class WindowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so GameBox.Start and App.Fresh run again
        /// before every test.
        /// </summary>
        public WindowTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        /// <summary>
        /// Gives a point one pixel below the exact middle of the button. For example, a rectangle
        /// at X=1200, Y=0 with size 40×30 gives (1220, 16).
        /// </summary>
        private static Point Centre(SystemButton b)
        {
            return new Point(b.LocationRect.X + b.LocationRect.Width / 2, b.LocationRect.Y + b.LocationRect.Height / 2 + 1);
        }

        [Fact]
        public void SystemButtonsSitRightToLeftFollowTheMouseAndMaximizeAndRestore()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                Assert.Equal(new Size(1280, 728), frame.ClientSize);
                Assert.NotNull(frame.Region);
                var buttons = Ui.Field<SystemButtonManager>(frame, "systemButtonManager").SystemButtonArray;
                // Button 0 sits flush with the right edge of the window. Each following button's
                // right edge meets the previous button's X, so all five buttons run right to left
                // with no gaps.
                Assert.Equal(frame.Width, buttons[0].LocationRect.Right);
                for (int i = 1; i < 5; i++)
                    Assert.Equal(buttons[i - 1].LocationRect.X, buttons[i].LocationRect.Right);

                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                // Button 1 is the maximize/restore button. The points are in frame coordinates, so
                // subtracting tabs.Top converts them to coordinates on the strip.
                Point max = Centre(buttons[1]);
                // the strip hands the mouse on to the window, as it does for a real pointer
                Ui.Mouse(tabs, 0x0200, max.X, max.Y - tabs.Top);
                // These are WM_MOUSEMOVE, WM_LBUTTONDOWN and WM_LBUTTONUP. Hovering should light
                // the button, and pressing should show it pressed.
                Assert.Equal(ButtonStatus.HighLight, buttons[1].State);
                Ui.Mouse(tabs, 0x0201, max.X, max.Y - tabs.Top);
                Assert.Equal(ButtonStatus.Pressed, buttons[1].State);
                Ui.Mouse(tabs, 0x0202, max.X, max.Y - tabs.Top);
                // Lets queued messages run before the window state is read.
                Ui.Pump(500);
                Assert.Equal(FormWindowState.Maximized, frame.WindowState);
                // Once maximized, the same button's tooltip switches to the restore label.
                Assert.Equal("还原", buttons[1].ToolTip);

                // The button can move after maximizing, so its centre is worked out again.
                max = Centre(buttons[1]);
                Ui.Click(frame, max.X, max.Y);
                Ui.Pump(500);
                Assert.Equal(FormWindowState.Normal, frame.WindowState);
                // WM_MOUSELEAVE returns the button to its Normal state.
                Ui.Mouse(frame, 0x02A3, 0, 0);
                Assert.Equal(ButtonStatus.Normal, buttons[1].State);
                frame.Dispose();
            });
        }

        [Fact]
        public void APressDraggedOffAButtonDoesNotClickIt()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var buttons = Ui.Field<SystemButtonManager>(frame, "systemButtonManager").SystemButtonArray;
                Point max = Centre(buttons[1]);
                // Presses on button 1, then moves to (600, 10), off the button. The button shows
                // PressedLeave, and releasing there must leave the window Normal.
                Ui.Mouse(frame, 0x0201, max.X, max.Y);
                Ui.Mouse(frame, 0x0200, 600, 10);
                Assert.Equal(ButtonStatus.PressedLeave, buttons[1].State);
                Ui.Mouse(frame, 0x0202, 600, 10);
                Ui.Pump(300);
                Assert.Equal(FormWindowState.Normal, frame.WindowState);
                frame.Dispose();
            });
        }

        [Fact]
        public void CloseAsksMenuShowsItsMenuAndSkinOpensTheSkins()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var buttons = Ui.Field<SystemButtonManager>(frame, "systemButtonManager").SystemButtonArray;
                // Clicking button 0 is expected to open a CloseTip modal, and clicking button 4 a
                // SkinForm. The empty handlers do nothing with those forms.
                Ui.Modal<CloseTip>(() => Ui.Click(frame, Centre(buttons[0]).X, Centre(buttons[0]).Y), tip => { });
                Ui.Modal<SkinForm>(() => Ui.Click(frame, Centre(buttons[4]).X, Centre(buttons[4]).Y), skins => { });

                Ui.Click(frame, Centre(buttons[3]).X, Centre(buttons[3]).Y);
                var menu = Ui.Field<ContextMenuStrip>(frame, "MobileMenu");
                Assert.True(menu.Visible);
                // In the menu that button 3 opens, the download item stays hidden.
                Assert.False(Ui.Field<ToolStripMenuItem>(frame, "downloadToolStripMenuItem").Visible);
                menu.Close();
                frame.Dispose();
            });
        }

        [Fact]
        public void DoubleClickOnTheFreeStripMaximizesAndRestores()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                // The test relies on two clicks at the same free spot on the strip counting as a
                // double click, which toggles maximize.
                Ui.Click(tabs, 600, 10);
                Ui.Click(tabs, 600, 10);
                Ui.Pump(500);
                Assert.Equal(FormWindowState.Maximized, frame.WindowState);
                Ui.Click(tabs, 600, 10);
                Ui.Click(tabs, 600, 10);
                Ui.Pump(500);
                Assert.Equal(FormWindowState.Normal, frame.WindowState);
                frame.Dispose();
            });
        }

        [Fact]
        public void BordersAnswerTheResizeHitCodesUnlessMaximized()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                Func<int, int, int> hit = (x, y) =>
                {
                    Point s = frame.PointToScreen(new Point(x, y));
                    // This is WM_NCHITTEST. Screen Y goes in the high 16 bits and X in the low 16
                    // bits. For example, (100, 50) packs to (50 << 16) | 100 = 3276900.
                    Message m = Message.Create(frame.Handle, 0x0084, IntPtr.Zero, new IntPtr((s.Y << 16) | (s.X & 0xFFFF)));
                    frame.WindowTarget.OnMessage(ref m);
                    return m.Result.ToInt32();
                };
                // The expected results are the standard hit codes: HTTOPLEFT, HTBOTTOMRIGHT,
                // HTLEFT and HTBOTTOM at the borders, and HTCLIENT inside.
                Assert.Equal(0x0d, hit(1, 1));
                Assert.Equal(0x11, hit(frame.Width - 1, frame.Height - 1));
                Assert.Equal(0x0a, hit(1, 300));
                Assert.Equal(0x0f, hit(300, frame.Height - 1));
                Assert.Equal(0x01, hit(300, 300));
                // With CanResize off, even a corner answers HTCLIENT.
                frame.CanResize = false;
                Assert.Equal(0x01, hit(1, 1));
                frame.Dispose();
            });
        }

        [Fact]
        public void NegativeScreenCoordinatesUnpackSigned()
        {
            // -20 & 0xFFFF is 0xFFEC, and the OR gives 0xFFFBFFEC. Both helpers must sign-extend
            // their half to get -20 and -5 back, not 65516 and 65531.
            int lParam = (-5 << 16) | (-20 & 0xFFFF);
            Assert.Equal(-20, RenderHelper.LOWORD(lParam));
            Assert.Equal(-5, RenderHelper.HIWORD(lParam));
        }

        [Fact]
        public void ClosingATabSelectsItsLeftNeighbourAndTheAvatarOpensTheLoginWindow()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                Ui.Call(frame, "OpenNewUrlEventHandler", "http://www.gamebox.example/a.php");
                Ui.Call(frame, "OpenNewUrlEventHandler", "http://www.gamebox.example/b.php");
                // Index 2 means one tab was already there before the two new ones.
                Assert.Equal(2, tabs.SelectedIndex);

                var tab = (Rectangle)Ui.Call(tabs, "GetTabRectEx", 2);
                var close = (Rectangle)Ui.Call(tabs, "GetCloseRect", tab);
                // Closing the selected last tab leaves two tabs and selects its left neighbour,
                // index 1.
                Ui.Click(tabs, close.X + 3, close.Y + 3);
                Assert.Equal(2, tabs.TabCount);
                Assert.Equal(1, tabs.SelectedIndex);

                // the first tab has no close box: a click there only selects it
                tab = (Rectangle)Ui.Call(tabs, "GetTabRectEx", 0);
                close = (Rectangle)Ui.Call(tabs, "GetCloseRect", tab);
                Ui.Click(tabs, close.X + 3, close.Y + 3);
                Assert.Equal(2, tabs.TabCount);
                Assert.Equal(0, tabs.SelectedIndex);

                // A click at (10, 15) on the strip is expected to open a LoginForm.
                Ui.Click(tabs, 10, 15);
                Assert.NotNull(Ui.Find<LoginForm>());
                Ui.Find<LoginForm>().Close();
                frame.Dispose();
            });
        }

        [Fact]
        public void AltQHidesAndShowsTheWindowOnlyWhileTheBossKeyIsOn()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var keys = Ui.Field<KeyBoardHook>(frame, "kh");
                KeyEventArgs seen = null;
                keys.OnKeyDownEvent += (s, e) => seen = e;
                // This is WM_SYSKEYDOWN for Q. The filter returns false, so the message is not
                // swallowed, and it still raises OnKeyDownEvent with KeyCode Q.
                Message m = Message.Create(frame.Handle, 0x0104, new IntPtr((int)Keys.Q), IntPtr.Zero);
                Assert.False(((IMessageFilter)keys).PreFilterMessage(ref m));
                Assert.Equal(Keys.Q, seen.KeyCode);

                var altQ = new KeyEventArgs(Keys.Q | Keys.Alt);
                Ui.Call(frame, "Kh_OnKeyDownEvent", keys, altQ);
                // The first Alt+Q sets opacity to 0, and the second sets it back to 1.
                Assert.Equal(0, frame.Opacity);
                Ui.Call(frame, "Kh_OnKeyDownEvent", keys, altQ);
                Assert.Equal(1, frame.Opacity);

                // With the boss key setting off, Alt+Q leaves the opacity unchanged. This setting
                // is shared global state.
                AllGlobalData.setting.enableBoss = false;
                Ui.Call(frame, "Kh_OnKeyDownEvent", keys, altQ);
                Assert.Equal(1, frame.Opacity);
                frame.Dispose();
            });
        }

        [Fact]
        public void GameLinksGiveTheirHostAndServer()
        {
            Assert.Equal("xczj", StringTool.getHost("http://www.gamebox.example/game.php?client=pcclient&host=xczj"));
            // A parameter named ghost must not be read as host.
            Assert.Equal("", StringTool.getHost("http://www.gamebox.example/user.php?ghost=x"));
            Assert.Equal("s1", StringTool.getServerid("http://www.gamebox.example/PCBox/index.php?type=web&action=game_play&server_id=s1&user_id=1"));
            // The test expects server_id to be read from the first link but not from the list.php
            // link.
            Assert.Equal("", StringTool.getServerid("http://www.gamebox.example/list.php?server_id=s1"));
        }
    }
}
