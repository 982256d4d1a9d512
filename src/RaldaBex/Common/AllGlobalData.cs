/*
 * Process-wide static fields shared across the program: the main window handle, application
 * folder, logged-in user list with current and target user, selected game and server ids, images,
 * and the settings object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RaldaBex.Common.HttpManager;

namespace RaldaBex.Common
{
    /// <summary>
    /// 全局数据
    /// </summary>
    public static class AllGlobalData
    {
        public static IntPtr MainWindowHandle = IntPtr.Zero; //主窗体
        public static string AppPath = string.Empty; //程序执行目录
        public static string keys = "YOUR_MD5_KEY"; //Md5加密值

        public static Control Webs = null; //Web
        public static List<UserBean> userlist = new List<UserBean>(); //当前登陆用户
        public static UserBean curuser = null; //当前用户
        public static UserBean targetUser = null; //当前拉取用户

        public static string game_id = string.Empty;
        public static string server_id = string.Empty;

        /// <summary>
        /// Initialized with the AppSetting singleton, so this field and getInstance() refer to one
        /// and the same object.
        /// </summary>
        public static AppSetting setting = AppSetting.getInstance();

        public static Image photo = null; //图片
        public static Image portrait_mask = null; //头像覆盖图片

    }
}
