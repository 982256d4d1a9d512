using System;
using System.Runtime.InteropServices;

namespace RaldaBex.Common
{
    /// <summary>
    /// Win32 API
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        public static extern int SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        [DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true, EntryPoint = "InternetSetCookie")]
        private static extern bool WinInetSetCookie(string lpszUrlName, string lbszCookieName, string lpszCookieData);

        /// <summary>
        /// 设置IE浏览器Cookie；wininet只在Windows上有，其他平台不设置，返回false
        /// </summary>
        public static bool InternetSetCookie(string url, string cookieName, string cookieData)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return WinInetSetCookie(url, cookieName, cookieData);
            }
            return false;
        }
    }
}
