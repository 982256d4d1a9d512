using Xilium.CefGlue;

namespace RaldaBex
{
    /// <summary>
    /// CEF应用程序，Program.Loadinit交给CefRuntime
    /// </summary>
    internal class DemoApp : CefApp
    {
    }
}
