/*
 * Static helpers for a desktop client, with no shared state of their own. The user methods load
 * the saved main account and its sub-accounts from a local SQLite store, log each in again with
 * its stored credentials, and publish the results through AllGlobalData.curuser and
 * AllGlobalData.userlist. Other helpers round an avatar image, pick a contrasting text colour,
 * create the database schema, write per-user registry entries, check the server for a newer
 * version and send timestamped log lines built with GetMethodInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using RaldaBex.Common.DataBaseManager;
using RaldaBex.Common.HttpManager;
using System.Diagnostics;
using System.Windows.Forms;

namespace RaldaBex.Common
{
    /// <summary>
    /// All members are static, so callers use the class directly without creating an instance.
    /// </summary>
    public class AppBasicTool
    {
        //图片化为圆形
        public static Bitmap TransformImg(Image headImg)
        {
            // The input is copied so that the brush reads from a private bitmap, and the copy is
            // disposed on exit. The returned photo is not disposed here, so the caller owns it.
            using (System.Drawing.Image tmpImg = new Bitmap(headImg))
            {
                // A new bitmap starts fully transparent, so pixels outside the ellipse stay
                // see-through in the result.
                Bitmap photo = new Bitmap(tmpImg.Width, tmpImg.Height);
                using (Graphics g = Graphics.FromImage(photo))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    using (GraphicsPath gp = new GraphicsPath())
                    using (TextureBrush brush = new TextureBrush(tmpImg))
                    {
                        // The ellipse fills the whole bounds, so a non-square image becomes an
                        // oval rather than a circle. The brush tiles from (0,0), so each source
                        // pixel lands at the same position.
                        gp.AddEllipse(0, 0, tmpImg.Width, tmpImg.Height);
                        g.FillPath(brush, gp);
                    }
                    using (TextureBrush brush = new TextureBrush(tmpImg))
                    {
                        g.FillEllipse(brush, 0, 0, tmpImg.Width, tmpImg.Height);
                    }
                }
                return photo;
            }
        }
        /// <summary>
        /// Each channel is chosen separately as 0 or 255 to contrast with the sampled pixel. For
        /// example, a pixel of (200, 50, 130) gives opaque (0, 255, 0). The x and y arguments must
        /// lie inside the bitmap, or GetPixel throws.
        /// </summary>
        public static Color GetTitleColor(Bitmap bitmap,int x,int y) { 
            Color pixelColor = bitmap.GetPixel(x, y);
            int a = 255;
            int r = pixelColor.R > 128 ? 0 : 255;
            int g = pixelColor.G > 128 ? 0 : 255;
            int b = pixelColor.B > 128 ? 0 : 255; 
            Color reverseColor = Color.FromArgb(a, r, g, b);
            return reverseColor;
        }
        /// <summary>
        /// A missing saved record and a failed re-login both end with the same offline placeholder.
        /// Only an account that logs in successfully is added to userlist.
        /// </summary>
        public static void UserInit()
        {
            UserBean curUser = UserDaoAction.getCurUser(AllGlobalData.AppPath);
            if (curUser == null)
            {
                curUser = new UserBean();
                curUser.isOnline = "offline"; 
                curUser.user_name = "请登录";
            }
            else
            {
                curUser = UserDoAction.UserLogin(curUser.user_name, curUser.user_pass);
                if (curUser != null)
                {
                    curUser.isOnline = "online";
                    AllGlobalData.userlist.Add(curUser);
                }
                else
                {
                    curUser = new UserBean();
                    curUser.isOnline = "offline";
                    curUser.user_name = "请登录";
                }
            }
            // curuser must be set before smallUserInit runs, because that method reads
            // curuser.user_id.
            AllGlobalData.curuser = curUser;
            smallUserInit();
        }
        /// <summary>
        /// Sub-accounts whose login returns null are skipped silently. The others are appended
        /// after the main account in userlist.
        /// </summary>
        public static void smallUserInit() {
            List<UserBean> list= UserDaoAction.getAllSmallUser(AllGlobalData.AppPath, AllGlobalData.curuser.user_id);
            foreach (UserBean user in list)
            {
                UserBean item =UserDoAction.UserLogin(user.user_name, user.user_pass);
                if (item != null) {
                    AllGlobalData.userlist.Add(item);
                }
            }
        }
        //数据库初始化
        public static void Dbfull(string path)
        {
            // The Data folder has to exist before the database file can be created inside it.
            if (!Directory.Exists(path + "\\Data"))
            {
                Directory.CreateDirectory(path + "\\Data");
            }
            // The schema is built only when the file is missing, so an existing file is opened as
            // it stands and its tables are not checked.
            if (!File.Exists(path + "\\Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.createNewDatabase(path, "Data\\User_data.db");
                db.connectToDatabase(path, "Data\\User_data.db");
                String str = "CREATE TABLE IF NOT EXISTS [user]([user_id] VARCHAR(20),[user_name] VARCHAR(100),[user_pass] VARCHAR(100),[user_nick] VARCHAR(100),[user_email] VARCHAR(100),[list_rank] INT(2));";
                db.ExecuteSQL(str);
                str = "CREATE TABLE IF NOT EXISTS [game]([game_id] VARCHAR(10),[game_name] VARCHAR(40),[game_host] VARCHAR(10),[game_type] VARCHAR(40));";
                db.ExecuteSQL(str);
                str = "CREATE TABLE IF NOT EXISTS [smalluser]([main_id] VARCHAR(20),[user_id] VARCHAR(20),[user_name] VARCHAR(100),[user_pass] VARCHAR(100),[user_nick] VARCHAR(100),[user_email] VARCHAR(100));";
                db.ExecuteSQL(str);
                db.closeToDatabase();
            }
        }
        //设置开机启动
        public static void WriteRegRun(String exeDir, String Key)
        {
            // Uses the per-user Run key, which Windows reads at logon for the current user. The
            // value name is Key and its data is the executable path.
            RegistryKey runRegKey = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Windows").OpenSubKey("CurrentVersion").OpenSubKey("Run", true);
            try
            {
                runRegKey.SetValue(Key, exeDir);
            }
            catch
            {

            }
            runRegKey.Close();
        }
        //删除开机启动项
        public static void DelRegRun(String Key)
        {
            // Deleting a value name that does not exist throws, and the empty catch swallows that
            // error.
            RegistryKey runRegKey = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Microsoft").OpenSubKey("Windows").OpenSubKey("CurrentVersion").OpenSubKey("Run", true);
            try
            {
                runRegKey.DeleteValue(Key);
            }
            catch
            {

            }
            runRegKey.Close();
        }
        //修改注册表
        public static void WriteIeReg(string appname, string value)
        {
            try
            {
                // CreateSubKey makes each missing level before it is reopened for writing,
                // building Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION.
                RegistryKey R1 = Registry.CurrentUser.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("Internet Explorer", true);
                R1.CreateSubKey("Main");
                RegistryKey R2 = R1.OpenSubKey("Main", true);
                R2.CreateSubKey("FeatureControl");
                RegistryKey R3 = R2.OpenSubKey("FeatureControl", true);
                R3.CreateSubKey("FEATURE_BROWSER_EMULATION");
                RegistryKey R4 = R3.OpenSubKey("FEATURE_BROWSER_EMULATION", true);
                // The string is stored as a DWORD, so it must be numeric. Any error, including a
                // non-numeric value, is swallowed by the catch below.
                R4.SetValue(appname, value, RegistryValueKind.DWord);
                R4.Close();
                R3.Close();
                R2.Close();
                R1.Close();
            }
            catch
            {

            }
        }
        /// <summary>
        /// The out parameter always carries the raw server response, even when false is returned.
        /// </summary>
        public static  Boolean checkUpdate(out string version)
        {
            string url = "http://www.gamebox.example/pcbox/index.php?type=open&action=check_update";
            version = HttpTool.doGet(url);
            System.Reflection.AssemblyFileVersionAttribute assemblyVersion = (System.Reflection.AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(System.Reflection.AssemblyFileVersionAttribute));
            Version newVersion;
            // This assumes the assembly has a file-version attribute holding a parsable version
            // string.
            Version curVersion = new Version(assemblyVersion.Version);
            // 服务器不可达或返回的不是版本号时，按没有新版本处理
            if (Version.TryParse(version, out newVersion) && newVersion>curVersion) {
                return true;
            }
            return false;
        }
        //提交log日志
        public static void SubmitLog(string logString)
        {
            DateTime date = DateTime.Now;
            // The timestamp uses local time. The whole text is URL-encoded so that spaces and '&'
            // stay inside the log parameter, and the response is ignored.
            HttpTool.doGet("http://www.gamebox.example/pcbox/index.php?type=open&action=log&log=" + WebUtility.UrlEncode(date.ToString("yyyy-MM-dd HH:mm:ss")+" -- "+logString));
        }
        //返回log内容
        public static string GetMethodInfo() { 
            // Passing true also captures file and line information, though only the method is used
            // below.
            StackTrace stackTrace = new StackTrace(true);  
            //方法的调用层次。0表示当前方法（GetMethodInfo）调用层次，1表示是它上面一层的方法，也就是调用GetMethodInfo方法的方法。
            System.Reflection.MethodBase method = stackTrace.GetFrame(1).GetMethod();  
            // For example, a call from method Save in class A.B returns "A.B.Save -- catch -- ".
            // This prefix is meant to be joined with the error text and passed to SubmitLog.
            return method.DeclaringType.FullName +"." +method.Name+ " -- catch -- ";  
        }
    }
}
