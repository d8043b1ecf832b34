/*
 * Builds a FortressScene from a config.ini written just before it, so the constructor reads each
 * test's overrides, then checks the window. Tests that need the window on screen pump the message
 * loop with WaitFor, and private members such as the tray icon are reached by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class FortressSceneTests
{
    static void Run(Action<FortressScene.FortressScene> check, params string[] config)
    {
        Config.Write(config);
        var form = new FortressScene.FortressScene();
        try
        {
            check(form);
        }
        finally
        {
            // The open forms are copied into a list first, because disposing a form removes it
            // from Application.OpenForms and would change the collection during enumeration; this
            // also closes DevTools windows and dialogs a test left open.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
            {
                open.Dispose();
            }
            form.Dispose();
        }
    }

    static void ShowAndWait(Form form)
    {
        form.Show();
        // The condition is never met, so this always runs all 20 rounds, about 400 ms, giving the
        // shown window time to get its handle and settle.
        WaitFor(() => false, 20);
    }

    // Lets the window manager answer: handles events until done, for count rounds at the most.
    static void WaitFor(Func<bool> done, int count = 250)
    {
        // The condition is checked before each round, so one that is already true returns at once;
        // with the default 250 rounds of 20 ms it gives up after about five seconds without
        // failing, leaving the following assert to report it.
        for (int i = 0; i < count && !done(); i++)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    [Fact]
    public void WindowIsSetUpFromConfigIni()
    {
        Run(form =>
        {
            Assert.Equal("My Scene", form.Text);
            Assert.Equal(640, form.Width);
            Assert.Equal(480, form.Height);
            Assert.False(form.MaximizeBox);
            Assert.True(form.MinimizeBox);
            Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
            Assert.False(form.TopMost);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }, "AppTitle=My Scene", "Width=640", "Height=480", "AllowFullScreen=false", "FullScreen=false");
    }

    /// <summary>
    /// Resizable=false gives a fixed border, TopBar=false removes the border whatever Resizable
    /// says, and FullScreen=true makes the window topmost and maximized.
    /// </summary>
    [Theory]
    [InlineData("false", "true", "false", FormBorderStyle.FixedSingle, false, FormWindowState.Normal)]
    [InlineData("true", "false", "false", FormBorderStyle.None, false, FormWindowState.Normal)]
    [InlineData("true", "true", "true", FormBorderStyle.Sizable, true, FormWindowState.Maximized)]
    [InlineData("true", "false", "true", FormBorderStyle.None, true, FormWindowState.Maximized)]
    public void BorderFollowsResizableTopBarAndFullScreen(string resizable, string topBar, string fullScreen,
        FormBorderStyle border, bool topMost, FormWindowState state)
    {
        Run(form =>
        {
            Assert.Equal(border, form.FormBorderStyle);
            Assert.Equal(topMost, form.TopMost);
            Assert.Equal(state, form.WindowState);
        }, "Resizable=" + resizable, "TopBar=" + topBar, "FullScreen=" + fullScreen);
    }

    [Fact]
    public void BrowserIsGivenTheFirstArgumentAndFillsTheWindow()
    {
        Run(form =>
        {
            Assert.Same(form, form.browser.Parent);
            Assert.Equal(DockStyle.Fill, form.browser.Dock);
            // ChromiumWebBrowser keeps the address it was built with as its Text, so this checks
            // that the address is the process's first argument after the program path.
            Assert.Equal(Environment.GetCommandLineArgs()[1], form.browser.Text);
        });
    }

    [Theory]
    [InlineData("true", 1)]
    [InlineData("false", 0)]
    public void DevToolsOpenOnlyWithDebugger(string debugger, int devToolsWindows)
    {
        Run(form =>
        {
            ShowAndWait(form);
            Assert.Equal(devToolsWindows, Application.OpenForms.Cast<Form>().Count(f => f.Text.StartsWith("DevTools")));
        }, "Debugger=" + debugger, "FullScreen=false");
    }

    // Mono's Show() raises Resize while the form is still minimized, so the form's own Resize handler hides it
    // again: under Mono the click restores the window state and hides the icon, but the form stays hidden.
    [Theory]
    [InlineData("OnClick")]
    [InlineData("OnDoubleClick")]
    public void MinimizingHidesInTrayAndTheIconRestores(string iconEvent)
    {
        Run(form =>
        {
            // mynotifyicon is private, so it is read by reflection; if that field is renamed,
            // GetField returns null and the test fails here with a null reference.
            var icon = (NotifyIcon)typeof(FortressScene.FortressScene)
                .GetField("mynotifyicon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            ShowAndWait(form);
            form.WindowState = FormWindowState.Minimized;
            WaitFor(() => !form.Visible);
            Assert.False(form.Visible);
            Assert.True(icon.Visible);

            // OnClick and OnDoubleClick are protected, so invoking them raises the same events a
            // user's click on the tray icon would.
            typeof(NotifyIcon).GetMethod(iconEvent, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(icon, new object[] { EventArgs.Empty });
            WaitFor(() => form.WindowState == FormWindowState.Normal);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
            Assert.False(icon.Visible);
        }, "HorizontalScrollbar=false", "VerticalScrollbar=false", "FullScreen=false", "Debugger=false");
    }

    [Fact]
    public void ClosingAsksAndOnlyYesCloses()
    {
        Run(form =>
        {
            ShowAndWait(form);
            // Answer must be armed before Close, because the confirmation is up while Close runs
            // and nothing after Close executes until it is answered.
            Answer("No");
            form.Close();
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);

            Answer("Yes");
            form.Close();
            Assert.True(form.IsDisposed);
        }, "FullScreen=false", "Debugger=false");
    }

    // Clicks the button of the confirmation dialog once it is up.
    static void Answer(string button)
    {
        // A WinForms timer ticks on the UI thread, so its ticks still arrive while Close waits on
        // the dialog; every 100 ms it looks for the dialog by its title and does nothing until it
        // is up.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
        {
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Close Application");
            if (dialog == null)
            {
                return;
            }
            // The timer is disposed before the click so it stops ticking and cannot press a button
            // on a later dialog.
            timer.Dispose();
            dialog.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
        };
        timer.Start();
    }
}
