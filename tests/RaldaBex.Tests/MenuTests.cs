/*
 * Drives the main window's menu commands end to end on an STA UI thread. The commands covered are
 * settings, the close button and its prompt, autostart, the skin chooser, the update check, About
 * and Exit. Each test starts from a first-start folder, opens modal dialogs through Ui.Modal and
 * edits their controls. It then checks what the program wrote back: RaldaBex.config (read through
 * Saved), the Run registry key, or the window's state. Settings presses OK itself, so the action
 * passed to it should only change controls. CloseButton pumps messages afterwards so the result of
 * the close is visible to the asserts.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using RaldaBex.Common;
using RaldaBex.Common.FileManager;
using RaldaBex.Views.Forms;
using RaldaBex.Views.MyControl;
using Xunit;

namespace RaldaBex.Tests
{
    /// <summary>
    /// The "app" collection is defined with parallelization off, so no other test class resets the
    /// shared static program state or deletes the config folder while these tests run.
    /// </summary>
    [Collection("app")]
    public class MenuTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one: the server
        /// process is launched only on the first call, and App.Fresh deletes Data and the config
        /// and resets the statics.
        /// </summary>
        public MenuTests()
        {
            GameBox.Start();
            App.Fresh();
        }

        /// <summary>
        /// Reads back what the program stored under key in RaldaBex.config in its own folder, so
        /// the tests check the file on disk rather than only the in-memory settings.
        /// </summary>
        private static string Saved(string key)
        {
            return new XmlReadWrite().ReadXmlFile("Key", key, "Value", App.Path, "RaldaBex.config");
        }

        private static void Settings(MainFrame frame, System.Action<SettingForm> change)
        {
            // The menu handler calls ShowDialog, which blocks. Ui.Modal's timer finds the
            // SettingForm while that call is blocked, runs change and then presses OK, so every
            // change in the action is saved together.
            Ui.Modal<SettingForm>(() => Ui.Call(frame, "settingToolStripMenuItem_Click", null, null), form =>
            {
                change(form);
                Ui.Click(form, "okButton_Click");
            });
        }

        private static void CloseButton(MainFrame frame)
        {
            // The title-bar close handler is called directly; the 300 ms pump lets any minimise,
            // prompt or dispose that follows be processed before the caller asserts.
            Ui.Call(frame, "systemButtonManager_CloseEvent");
            Ui.Pump(300);
        }

        [Fact]
        public void SettingsAreSavedAndCloseThenGoesToTheTrayWhichBringsTheWindowBack()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                var tabs = Ui.Field<TabControlEx>(frame, "tabControlEx");
                // Opens a second tab at index 1 so the test can see that closing to the tray
                // removes it.
                Ui.Call(frame, "OpenNewUrlEventHandler", "http://www.gamebox.example/a.php");
                Settings(frame, form =>
                {
                    Ui.Field<RadioButton>(form, "trayRadioButton").Checked = true;
                    Ui.Field<CheckBox>(form, "bossCheckBox").Checked = false;
                });
                // With the tray option chosen, closeToTask is stored as "2"; the close-prompt test
                // below sees "0" and "1" for the other outcomes.
                Assert.Equal("2", Saved("closeToTask"));
                Assert.Equal("False", Saved("enableBoss"));

                // The page control is taken before closing, because afterwards the tab is gone and
                // only this reference can show that the control was disposed.
                var page = tabs.TabPages[1].Controls[0];
                CloseButton(frame);
                // Closing to the tray keeps only the first tab, disposes the other tab's page,
                // hides the window from the taskbar and minimises it instead of disposing the
                // frame.
                Assert.Equal(1, tabs.TabCount);
                Assert.True(page.IsDisposed);
                Assert.False(frame.ShowInTaskbar);
                Assert.Equal(FormWindowState.Minimized, frame.WindowState);
                // A left click on the tray icon restores the window; the pump gives the restore
                // time to finish before WindowState is read.
                Ui.Call(frame, "sysNotifyIcon_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Ui.Pump(300);
                Assert.Equal(FormWindowState.Normal, frame.WindowState);
                // The window was only minimised, so the test disposes it itself.
                frame.Dispose();
            });
        }

        [Fact]
        public void CloseExitsWhenSetToExit()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                // With exit chosen in the settings, the same close handler disposes the window.
                Settings(frame, form => Ui.Field<RadioButton>(form, "exitRadioButton").Checked = true);
                CloseButton(frame);
                Assert.True(frame.IsDisposed);
            });
        }

        [Fact]
        public void TheClosePromptRemembersTheAnswerOnlyWhenAsked()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                Ui.Call(frame, "OpenNewUrlEventHandler", "http://www.gamebox.example/a.php");
                var page = Ui.Field<TabControlEx>(frame, "tabControlEx").TabPages[1].Controls[0];
                // After Fresh no close choice is saved, so the close button shows CloseTip;
                // CloseButton runs inside open so the prompt is driven while its dialog call
                // blocks.
                Ui.Modal<CloseTip>(() => CloseButton(frame), tip =>
                {
                    Ui.Field<RadioButton>(tip, "trayRadioButton").Checked = true;
                    Ui.Click(tip, "okButton_Click");
                });
                Ui.Pump(300);
                Assert.True(page.IsDisposed);
                // Tray was chosen without ticking remember, so closeToTask stays "0" and the
                // prompt will appear again on the next close.
                Assert.Equal("0", Saved("closeToTask"));
                Assert.Equal(FormWindowState.Minimized, frame.WindowState);
                // Brings the minimised window back before the second close.
                Ui.Call(frame, "showDlgMenu_Click", null, null);
                Ui.Pump(300);

                Ui.Modal<CloseTip>(() => CloseButton(frame), tip =>
                {
                    Ui.Field<RadioButton>(tip, "exitRadioButton").Checked = true;
                    Ui.Field<CheckBox>(tip, "rememberCheckBox").Checked = true;
                    Ui.Click(tip, "okButton_Click");
                });
                // With remember ticked, exit is stored as "1" and the window is disposed.
                Assert.Equal("1", Saved("closeToTask"));
                Assert.True(frame.IsDisposed);
            });
        }

        [Fact]
        public void AutostartAndBossKeyOffAreReadBackAtTheNextStartAndTheRunValueFollows()
        {
            Ui.Run(() =>
            {
                // Windows always has this key; Mono's registry starts empty (start.sh makes it too)
                Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Close();
                // The start that follows reads no autostart setting, because Fresh deleted the
                // config file.
                var frame = App.Start();
                Settings(frame, form =>
                {
                    Ui.Field<CheckBox>(form, "autoStartCheckBox").Checked = true;
                    Ui.Field<CheckBox>(form, "bossCheckBox").Checked = false;
                });
                Assert.Equal("True", Saved("autoStart"));
                // Saving autostart writes a "RaldaBex" value holding the executable path under the
                // current user's Run key.
                using (var run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    Assert.Equal(Application.ExecutablePath, run.GetValue("RaldaBex"));
                frame.Dispose();

                // Restart resets the in-memory settings but keeps the files, so the next window's
                // values can only come from RaldaBex.config.
                App.Restart();
                frame = App.Start();
                Assert.False(AllGlobalData.setting.enableBoss);
                Settings(frame, form =>
                {
                    // The dialog reflects the loaded settings; unchecking autostart and saving
                    // removes the Run value again.
                    Assert.False(Ui.Field<CheckBox>(form, "bossCheckBox").Checked);
                    Assert.True(Ui.Field<CheckBox>(form, "autoStartCheckBox").Checked);
                    Ui.Field<CheckBox>(form, "autoStartCheckBox").Checked = false;
                });
                using (var run = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    Assert.Null(run.GetValue("RaldaBex"));
                frame.Dispose();
            });
        }

        /// <summary>
        /// The program's folder here is the test host's, and App.Path is built from the same
        /// Application.StartupPath, so the skins are copied to where the program looks for them.
        /// </summary>
        private static readonly string Theme = Path.Combine(Application.StartupPath, "Theme");

        /// <summary>
        /// The build puts the shipped skins beside RaldaBex.exe; here the program's folder is the test host's.
        /// </summary>
        private static void ShippedSkins()
        {
            string shipped = Path.Combine(GameBox.Dir, "Theme");
            foreach (string file in Directory.GetFiles(shipped, "*.png", SearchOption.AllDirectories))
            {
                // The path below the build's Theme folder is kept, separator included: for example
                // shipped\1\photo.png becomes Theme\1\photo.png. Overwriting lets reruns succeed.
                string to = Theme + file.Substring(shipped.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(file, to, true);
            }
        }

        /// <summary>
        /// The pixel at (5, 5) of a skin's photo.png identifies the skin and is compared with
        /// AllGlobalData.photo.
        /// </summary>
        private static Color SkinColour(string id)
        {
            using (var photo = new Bitmap(Path.Combine(Theme, id, "photo.png")))
                return photo.GetPixel(5, 5);
        }

        [Fact]
        public void ASkinIsChosenFromTheShippedThemeFoldersAndLoadedAtTheNextStart()
        {
            ShippedSkins();
            Ui.Run(() =>
            {
                var frame = App.Start();
                // The first start loads skin "0".
                Assert.Equal(SkinColour("0").ToArgb(), ((Bitmap)AllGlobalData.photo).GetPixel(5, 5).ToArgb());
                Ui.Modal<SkinForm>(() => Ui.Call(frame, "SystemButtonManager_SkinEvent"), form =>
                {
                    var list = Ui.Field<ListBox>(form, "skinListBox");
                    // The list holds one entry per skin folder, and the current skin's entry
                    // carries a suffix.
                    Assert.Equal(new object[] { "0（当前）", "1" }, new System.Collections.ArrayList(list.Items).ToArray());
                    list.SelectedIndex = 1;
                    Ui.Click(form, "applyButton_Click");
                });
                // Applying the second entry stores its folder name "1" as currentSkin.
                Assert.Equal("1", Saved("currentSkin"));
                frame.Dispose();

                frame = App.Start();
                // If the two skins shared this pixel, the next assert could not tell them apart.
                Assert.NotEqual(SkinColour("0"), SkinColour("1"));
                Assert.Equal(SkinColour("1").ToArgb(), ((Bitmap)AllGlobalData.photo).GetPixel(5, 5).ToArgb());

                // With the Theme folder moved away no skin can be listed; the finally block moves
                // it back even when the assert fails, so later tests still find the skins.
                Directory.Move(Theme, Theme + ".away");
                try
                {
                    Ui.Modal<SkinForm>(() => Ui.Call(frame, "SystemButtonManager_SkinEvent"), form =>
                    {
                        Assert.Equal("没有可用的皮肤", Ui.Field<Label>(form, "tipLabel").Text);
                    });
                }
                finally { Directory.Move(Theme + ".away", Theme); }
                frame.Dispose();
            });
        }

        [Fact]
        public void TheUpdateCheckOffersOnlyANewerVersion()
        {
            Ui.Run(() =>
            {
                // the update checks of the windows started before have run
                while (DateTime.Now < App.LastStart.AddSeconds(5.5))
                    Ui.Pump(100);
                // The wait above lets the earlier windows' update threads finish, so the calls
                // below run on their own; this new window's own check would fire 5 s after start.
                var frame = App.Start();
                // With the default server data the menu check reports only the up-to-date message,
                // answered with OK.
                Assert.Equal(new[] { "您已经是最新版本了" }, Ui.Answering(DialogResult.OK, () => Ui.Call(frame, "checkUpdateToolStripMenuItem_Click", null, null)));

                // a server that answers with no version number
                GameBox.WithVersion("", () => Assert.Equal(new[] { "您已经是最新版本了" }, Ui.Answering(DialogResult.OK, () => Ui.Call(frame, "checkUpdateToolStripMenuItem_Click", null, null))));
                GameBox.WithVersion("9.0.0.0", () =>
                {
                    var said = Ui.Answering(DialogResult.Yes, () => Ui.Call(frame, "checkUpdateToolStripMenuItem_Click", null, null));
                    Assert.Single(said);
                    Assert.StartsWith("检测到新版本", said[0]);
                });
                // update.exe, the product's own updater, is not here: its failed start is logged
                Assert.Contains("MainFrame.updateOperation -- catch --", GameBox.Output);
                frame.Dispose();
            });
        }

        [Fact]
        public void AboutShowsTheVersionTheUpdateCheckCompares()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                // The file version of the assembly that holds MainFrame is the value the About box
                // must show.
                string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(MainFrame).Assembly.Location).FileVersion;
                Ui.Modal<AboutForm>(() => Ui.Call(frame, "aboutToolStripMenuItem_Click", null, null), about =>
                {
                    Assert.Contains("星辰游戏盒子", Ui.Field<Label>(about, "nameLabel").Text);
                    Assert.Contains(version, Ui.Field<Label>(about, "versionLabel").Text);
                });
                frame.Dispose();
            });
        }

        [Fact]
        public void ExitFromTheMenuEndsTheProgram()
        {
            Ui.Run(() =>
            {
                var frame = App.Start();
                // Exit disposes the window and stops the userStatusChecked timer, so its Elapsed
                // handler no longer runs.
                Ui.Call(frame, "exitToolStripMenuItem_Click", null, null);
                Assert.True(frame.IsDisposed);
                Assert.False(Ui.Field<System.Timers.Timer>(frame, "userStatusChecked").Enabled);
            });
        }
    }
}
