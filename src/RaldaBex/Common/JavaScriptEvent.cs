/*
 * Bridges calls from script in a hosted web page to the application. The class is COM-visible so
 * it can be exposed to page script, and each public method raises its matching event for whatever
 * form subscribed. With no subscriber, a call does nothing.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace RaldaBex.Common
{
    /// <summary>
    /// JavaScript事件处理
    /// </summary>
    [ComVisibleAttribute(true)]
    public class JavaScriptEvent
    {

        /// <summary>
        /// 打开游戏事件委托
        /// </summary>
        /// <param name="gHost"></param>
        /// <param name="gName"></param>
        /// <param name="uName"></param>
        /// <param name="sId"></param>
        public delegate void OpenGameEvent(string gHost, string gName,string uName,string sId);

        public event OpenGameEvent OpenGameEventHandler;

        /// <summary>
        /// 打开游戏，提供给HTML页面调用
        /// </summary>
        /// <param name="gamehost">游戏ID</param>
        /// <param name="gamename">游戏名称</param>
        public void OpenGame(string gamehost, string gamename)
        {
            // The page supplies only the host and name, so the user name and server id reach
            // handlers as empty strings.
            if (OpenGameEventHandler != null)
                OpenGameEventHandler(gamehost, gamename,"","");
        }


        public delegate void OpenSmallGameEvent(string gId, string gName, string Url);

        public event OpenSmallGameEvent OpenSmallGameEventHandler;

        /// <summary>
        /// 打开小游戏，提供给HTML页面调用
        /// </summary>
        /// <param name="gameid">游戏ID</param>
        /// <param name="gamename">游戏名称</param>
        /// <param name="flashurl">游戏URL</param>
        public void OpenSmallGame(string gameid, string gamename, string flashurl)
        {
            // Arguments are passed through in the same order, with no checking of the id or URL.
            if (OpenSmallGameEventHandler != null)
                OpenSmallGameEventHandler(gameid, gamename, flashurl);
        }


        public delegate void OpenUrlCallBack(string url,string type);

        public event OpenUrlCallBack CallBackEventHandle;

        /// <summary>
        /// 处理打开游戏时将游戏信息返回给服务器请求游戏地址，以及处理开服窗体和登录注册窗体的打开
        /// </summary>
        /// <param name="url">窗体URL</param>
        /// <param name="type">窗体类型标识</param>
        public void OpenUrl(string url,string type)
        {
            // Handlers receive url and type as given; interpreting type is left to the subscriber.
            if (CallBackEventHandle != null)
                CallBackEventHandle(url,type);
        }
    }
}
