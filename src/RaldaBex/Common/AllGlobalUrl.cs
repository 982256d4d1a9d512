/*
 * Holds the fixed addresses the client opens or requests: site pages, game list tabs, login and
 * init endpoints, and avatar and kernel sources. Constants ending in '=' are prefixes that expect
 * a value appended, such as a host, user id or game id.
 */
using System.Linq;

namespace RaldaBex.Common
{
    /// <summary>
    /// Holds only constants, so it is never instantiated for its values; as C# const fields they
    /// are copied into each calling assembly at compile time, and changing one means those callers
    /// must be rebuilt.
    /// </summary>
    public class AllGlobalUrl
    {
        /// <summary>
        /// Bare host with no scheme or path, unlike the full addresses below.
        /// </summary>
        public const string mainUrl = "gamehub.example"; //主站网址
        public const string postUrl = "http://www.gamehub.example/pcbox/boxInit.php"; //提交登录账号，账号类型【这是不用公开的URL】
        public const string getUrl = "http://www.gamehub.example/pcbox/index.php?type=open"; //动态URL，可用来获取RTX、GM、支持列表等【这是不用公开的URL】
        
        /// <summary>
        /// A game's host is appended after 'host=' to form that game's address.
        /// </summary>
        public const string gameBaseUrl = "http://www.gamehub.example/game.php?client=pcclient&host="; //游戏基地址，游戏地址拼接用的【这是不用公开的URL】

        public const string playUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=game_play"; //游戏开始URL
        public const string recommendUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=left_bottom_three"; //游戏推荐页面左下角三个游戏推荐【这是不用公开的URL】
        /// <summary>
        /// Expects the user id appended after 'user_id='.
        /// </summary>
        public const string leftPanelUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=left&user_id="; //游戏推荐左侧边栏 【这是不用公开的URL】
        public const string homePageUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=index";  //游戏推荐标签页
        public const string webGameUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=web_game";  //网页游戏标签页
        public const string mobileGameUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=mobile_game"; //手机游戏标签页
        public const string openServerUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=server_list"; //开服列表标签页
        public const string skinUrl = "http://www.gamehub.example/pcbox/index.php?type=web&action=skin"; //游戏大厅皮肤
        public const string smallGameUrl = "http://www.gamehub.example/box/minigames/index.php"; //小游戏中心游戏列表

        /// <summary>
        /// Append a user id after 'uid=' to get that user's large avatar.
        /// </summary>
        public const string headUrl = "http://uc.gamehub.example/avatar.php?size=big&uid="; //用户头像最大化路径【这是不用公开的URL】
        public const string kernelUrl = "http://browser-kernel.example/"; //安装浏览器内核的URL【这是不用公开的URL】

        public const string webUrl = "http://app.gamehub.example"; //APP下载地址
        public const string bbsUrl = "http://bbs.gamehub.example"; //bbs论坛地址
        public const string registerUrl = "http://www.gamehub.example/register.php"; //注册地址
        public const string findUrl = "http://www.gamehub.example/forgetpass.php"; //找回密码地址
        public const string userUrl = "http://www.gamehub.example/user.php"; //用户中心
        public const string vipUserUrl = "http://www.gamehub.example/user_VIP.php"; //VIP用户中心
        public const string payGameUrl = "http://www.gamehub.example/pay-game.php"; //充值页面
        public const string creditsUrl = "http://www.gamehub.example/jfsc"; //积分商城地址
        public const string serviceUrl = "http://www.gamehub.example/service.php"; //客服中心地址
        /// <summary>
        /// Expects the game id appended after 'game_id='.
        /// </summary>
        public const string firstpayUrl = "http://www.gamehub.example/jfsc/firstpay/firstpay.php?from=pcbox&game_id="; //首绑有礼
    }
}
