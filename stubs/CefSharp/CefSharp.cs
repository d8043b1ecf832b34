// Stand-in for CefSharp and CefSharp.WinForms, the embedded Chromium browser. NuGet here does not serve them,
// and the real ones are Windows-only native code. A browser is a renderer and is not rebuilt: this control
// fetches and renders nothing. It holds the address it is given as its Text and paints it, so a person sees
// which page was asked for, and ShowDevTools opens a plain window named after that address.
// Only the members that FortressScene calls are here.
using System;
using System.Windows.Forms;

namespace CefSharp
{
    public class CefSettings
    {
    }

    public static class Cef
    {
        /// <summary>
        /// Always true here and starts nothing; CefSharp's Initialize starts Chromium and returns
        /// false on failure.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }
    }

    public class IsBrowserInitializedChangedEventArgs : EventArgs
    {
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control
    {
        public event EventHandler<IsBrowserInitializedChangedEventArgs> IsBrowserInitializedChanged;

        public ChromiumWebBrowser(string address)
        {
            this.Text = address;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.IsBrowserInitializedChanged?.Invoke(this, new IsBrowserInitializedChangedEventArgs());
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, this.Text, this.Font, this.ClientRectangle, this.ForeColor);
        }

        public void ShowDevTools()
        {
            new Form { Text = "DevTools - " + this.Text }.Show();
        }
    }
}
