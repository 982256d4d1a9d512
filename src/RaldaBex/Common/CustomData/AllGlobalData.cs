/*
 * Process-wide static state that other code reads and writes directly, with no locking. The
 * setting field holds the same instance that AppSetting.getInstance returns, so settings loaded
 * through either reference are shared.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;


using RaldaBex.Common.HttpManager;

namespace RaldaBex.Common.CustomData
{
    public static class AllGlobalData
    {
        /// <summary>主窗口句柄</summary>
        public static IntPtr MainWindowHandle = IntPtr.Zero;

        public static string AppPath = string.Empty;

        public static string keys = "KEY-PLACEHOLDER0";

        public static Control Webs = null;

        /// <summary> 来保存用户融个列表 </summary>
        public static  List<UserBean> userlist = new List<UserBean>();

        /// <summary> 来保存当前用户的信息 </summary>
        public static UserBean curuser = null;

        ///<summary> 目标用户 </summary>
        public static UserBean targetUser = null;

        public static string game_id = string.Empty;

        public static string server_id = string.Empty;

        public static AppSetting setting = AppSetting.getInstance();
     
    }
}
