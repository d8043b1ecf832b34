/*
 * Hosts a Chromium browser in a WinForms window whose title, size, borders and behavior come from
 * string settings read through AppSettings. The constructor applies those settings, then
 * InitBrowser starts CEF and docks a browser that loads the address from initUrl. Once the browser
 * reports it is initialized, the window is activated and the browser focused. Minimizing swaps the
 * window for a tray icon that restores it on click, and closing asks for confirmation first.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FortressScene
{
    public partial class FortressScene : Form
    {
        /// <summary>
        /// Created in InitBrowser and docked to fill the client area; it is null before that call.
        /// </summary>
        public ChromiumWebBrowser browser;
        AppSettings settings = new AppSettings();
        NotifyIcon mynotifyicon = new NotifyIcon();

        public FortressScene()
        {
            InitializeComponent();
            // Every setting arrives as a string, so Width and Height must hold plain integers or
            // int.Parse throws; "300" gives a 300-pixel width.
            this.Text = (string)this.settings["AppTitle"];
            this.Width = int.Parse((string)this.settings["Width"]);
            this.Height = int.Parse((string)this.settings["Height"]);

            // Only the exact lowercase strings "true" and "false" change a flag; any other value,
            // such as "True", leaves the designer default in place.
            if ((string)this.settings["HorizontalScrollbar"] == "true")
            {
                this.HScroll = true;
            }
            else if ((string)this.settings["HorizontalScrollbar"] == "false")
            {
                this.HScroll = false;
            }

            if ((string)this.settings["VerticalScrollbar"] == "true")
            {
                this.VScroll = true;
            }
            else if ((string)this.settings["VerticalScrollbar"] == "false")
            {
                this.VScroll = false;
            }

            if ((string)this.settings["AllowFullScreen"] == "true")
            {
                this.MaximizeBox = true;
            }
            else if ((string)this.settings["AllowFullScreen"] == "false")
            {
                this.MaximizeBox = false;
            }

            if ((string)this.settings["AllowMinimize"] == "true")
            {
                this.MinimizeBox = true;
            }
            else if ((string)this.settings["AllowMinimize"] == "false")
            {
                this.MinimizeBox = false;
            }

            // A TopBar of "false" in either branch below replaces this fixed border with none,
            // because those assignments run later.
            if ((string)this.settings["Resizable"] == "false")
            {
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
            }

            // Full screen keeps the window above others and maximized; when TopBar is also "false"
            // the window loses its border too, so it covers the screen without a title bar.
            if ((string)this.settings["FullScreen"] == "true")
            {
                this.TopMost = true;
                if ((string)this.settings["TopBar"] == "false")
                {
                    this.FormBorderStyle = FormBorderStyle.None;
                    
                }
                this.WindowState = FormWindowState.Maximized;
            }
            else if ((string)this.settings["TopBar"] == "false")
            {
                this.FormBorderStyle = FormBorderStyle.None;
            }

            // Runs last so the browser is added to a form that already has its final size and
            // border.
            this.InitBrowser();

        }
        private void Browser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs e)
        {
            // Dev tools open only when Debugger is exactly "true".
            if ((string)this.settings["Debugger"] == "true")
            {
                this.browser.ShowDevTools();
            }
            this.Activate();
            this.browser.Focus();
        }

        public string initUrl()
        {
            string[] args = Environment.GetCommandLineArgs();
            string initUrl = (string)this.settings["StartUrl"];
            if (args.Length > 1)
                initUrl = args[1];
            return initUrl;
        }

        private void FortressScene_Resize(object sender, EventArgs e)
        {
            this.mynotifyicon.Click += new EventHandler(this.Mynotifyicon_Click);
            this.mynotifyicon.DoubleClick += new EventHandler(this.Mynotifyicon_DoubleClick);
            this.mynotifyicon.Icon = this.Icon;
            // Balloon text and title are set only when ShowMinimizeTooltip is "true".
            if ((string)this.settings["ShowMinimizeTooltip"] == "true")
            {
                this.mynotifyicon.BalloonTipText = (string)this.settings["MinimizeText"];
                this.mynotifyicon.BalloonTipTitle = (string)this.settings["MinimizeTitle"];
                this.mynotifyicon.BalloonTipIcon = ToolTipIcon.Info;
            }
            // Minimizing shows the tray icon and its balloon and hides the window from the
            // taskbar. Returning to Normal hides the icon again, and Maximized changes neither.
            if (FormWindowState.Minimized == WindowState)
            {
                this.mynotifyicon.Visible = true;
                this.mynotifyicon.ShowBalloonTip(500);
                this.Hide();
            }

            else if (FormWindowState.Normal == this.WindowState)
            {
                this.mynotifyicon.Visible = false;
            }
        }

        /// <summary>
        /// Click and double-click restore the window the same way: show it, return it to Normal and
        /// hide the tray icon.
        /// </summary>
        private void Mynotifyicon_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.mynotifyicon.Visible = false;
        }

        private void Mynotifyicon_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.mynotifyicon.Visible = false;
        }

        public void InitBrowser()
        {
            // CEF must be initialized before the ChromiumWebBrowser below is constructed.
            Cef.Initialize(new CefSharp.CefSettings());
            browser = new ChromiumWebBrowser(this.initUrl());
            browser.IsBrowserInitializedChanged += new EventHandler<IsBrowserInitializedChangedEventArgs>(Browser_IsBrowserInitializedChanged);
            this.Controls.Add(this.browser);
            browser.Dock = DockStyle.Fill;
        }

        private void FortressScene_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any answer other than Yes cancels the close and brings the window back to the front.
            DialogResult result = MessageBox.Show("This will close down the whole application. Confirm?", "Close Application", MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
            {
                e.Cancel = true;
                this.Activate();
            }
        }
    }
}
