/*
 * Starts a WinForms desktop app that hosts Chromium through CefGlue. Main first calls Loadinit,
 * which loads the CEF runtime, lets CEF helper processes exit via ExecuteProcess and initializes
 * CEF with the settings shown; if Loadinit returns -1, Main returns -1. Main then looks for
 * another process with the same name that already owns a main window. If there is none, MainFrame
 * runs on the WinForms loop and CEF is shut down after it closes. Otherwise that process's window
 * is shown and brought to the foreground, and this run returns 0.
 */
using System;
using System.Diagnostics;
using RaldaBex.Common;
using RaldaBex.Views.Forms;
using Xilium.CefGlue;

namespace RaldaBex
{
  internal static class Program
  {
    [STAThread]
    private static int Main(string[] args)
    {
      // 动态链接库初始化
      if (-1 == Loadinit(args))
      {
        return -1;
      }

      // 是否打开多个实例
      var instance = RunningInstance();
      // Only a run that finds no other windowed instance opens MainFrame, and CefRuntime.Shutdown
      // runs only after Application.Run returns, that is, once the main form has closed.
      if (instance == null)
      {
        System.Windows.Forms.Application.Run(new MainFrame());
        // 退出Cef
        CefRuntime.Shutdown();
        CefRuntime.QuitMessageLoop();
      }
      else
      {
        HandleRunningInstance(instance);
      }
      return 0;
    }

    private static void HandleRunningInstance(Process instance)
    {
      NativeMethods.ShowWindowAsync(instance.MainWindowHandle, 5);
      NativeMethods.ShowWindow(instance.MainWindowHandle, 5);
      NativeMethods.SetForegroundWindow(instance.MainWindowHandle);
    }

    private static Process RunningInstance()
    {
      // The returned list includes this process too, hence the Id check; same-named processes
      // without a main window, such as CEF helpers started from this executable, fail the handle
      // test and are skipped.
      var processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
      var current = Process.GetCurrentProcess();
      foreach (Process process in processes)
      {
        if (process.Id != current.Id && process.MainWindowHandle != IntPtr.Zero)
        {
          return process;
        }
      }
      return null;
    }

    /// <summary>
    /// Chromium框架初始化
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private static int Loadinit(string[] args)
    {
      try
      {
        CefRuntime.Load(System.Windows.Forms.Application.StartupPath + "\\Chrome");

        // 执行子进程，返回值不为-1时表示当前为子进程
        var mainArgs = new CefMainArgs(args);
        var app = new DemoApp();
        var exitCode = CefRuntime.ExecuteProcess(mainArgs, app, IntPtr.Zero);
        // ExecuteProcess returns -1 only in the main browser process; any other value means this
        // run is a CEF helper process, which ends here with that exit code.
        if (exitCode != -1) Environment.Exit(exitCode);

        // 初始化CEF设置
        var settings = new CefSettings()
        {
          // 当值为false时，CEF会运行在独立的进程内，这是建议推荐方式；当值为true时，浏览器将会和程序运行在同一个进程中，CEF不提倡这样做
          SingleProcess = false,
          // 值为true时，CEF在独立的线程中运行消息循环，否则需要调用CefRuntime.DoMessageLoopWork()
          MultiThreadedMessageLoop = true,
          // 日志级别，使用默认值
          LogSeverity = CefLogSeverity.Default,
          // 如果locals目录默认的位置不对，可设置该值，绝对路径
          LocalesDirPath = "",
          // 语言区域设置
          Locale = "zh-CN",
          // Cef运行时日志文件
          LogFile = System.Windows.Forms.Application.StartupPath + "\\CefGlue.log",
          //  路径存储cookies和cache内容。如果值为空，那么缓存将会存储在内存中且cookies和privilege cache storage都会被使用
          CachePath = System.Windows.Forms.Application.StartupPath + "\\cache",
          // 启用OnPaint离屏缓存
          WindowlessRenderingEnabled = true
        };

        // 初始化Cef
        CefRuntime.Initialize(mainArgs, settings, app, IntPtr.Zero);

        System.Windows.Forms.Application.EnableVisualStyles();
        System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
        // MultiThreadedMessageLoop is set to true above, so this Idle hook is not added; it only
        // takes effect if that setting is changed to false.
        if (!settings.MultiThreadedMessageLoop)
        {
          // 空闲时处理CEF消息
          System.Windows.Forms.Application.Idle += delegate
          {
            CefRuntime.DoMessageLoopWork();
          };
        }
      }
      catch (System.Exception ex)
      {
        // Any failure in loading or initializing is logged and shown to the user, and the -1 makes
        // Main return -1 before any window is created or the instance check runs.
        AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
        System.Windows.Forms.MessageBox.Show("动态链接库初始化失败");
        return -1;
      }

      return 0;
    }
  }
}
