namespace RaldaBex.Common.CustomData
{
    /// <summary>
    /// All addresses are plain http constants; those ending in "=" or "host=" expect an id or host
    /// appended.
    /// </summary>
    public class AllGlobalUrl
    {
        /// <summary>   客户端上传数据UI页面地址. </summary>
        public const string PostUrl ="http://www.gamebox.example/PCBox/boxInit.php";

        /// <summary>   所有页面根地址. </summary>
        public const string GetUrl = "http://www.gamebox.example/PCBox/index.php?type=open";

        /// <summary>   游戏启动地址. </summary>
        public const string playUrl = "http://www.gamebox.example/PCBox/index.php?type=web&action=game_play";

        /// <summary>   用户头像地址根地址. </summary>
        public const string headUrl = "http://uc.gamebox.example/avatar.php?size=big&uid=";

        /// <summary>   检测客户端版本更新地址. </summary>
        public const string checkVerUrl = "http://www.gamebox.example/BoxDoAction.php?act=PCBoxversions";

        /// <summary>   注册页面. </summary>
        public const string registerUrl = "http://www.gamebox.example/register.php";

        /// <summary>   游戏官网UI页面. </summary>
        public const string webUrl ="http://app.gamebox.example";

        /// <summary>   论坛地址. </summary>
        public const string bbsUrl = "http://bbs.gamebox.example";

        /// <summary>   内核中dll依赖地址. </summary>
        public const string kernelUrl = "http://kernel.example/";

        /// <summary>   找回密码. </summary>
        public const string findUrl = "http://www.gamebox.example/forgetpass.php";

        /// <summary> 游戏相关 </summary>
        public const string gameBaseUrl = "http://www.gamebox.example/game.php?client=pcclient&host=";

        /// <summary> 游戏推荐页URL </summary>
        public const string recommendUrl="http://www.gamebox.example/Box/web/left2.php";

        /// <summary> 左侧面板URL </summary>
        public const string leftPanelUrl="http://www.gamebox.example/PCBox/index.php?type=web&action=left&user_id=";

        /// <summary> 个人资料URL </summary>
        public const string userUrl="http://www.gamebox.example/user.php";

        /// <summary>商城URL</summary>
        public const string vipUserUrl= "http://www.gamebox.example/user_VIP.php";

        /// <summary> 主页地址 </summary>
        public const string homePageUrl = "http://www.gamebox.example/PCBox/index.php?type=web&action=index";

        /// <summary> 网页游戏 </summary>
        public const string webGameUrl="http://www.gamebox.example/PCBox/index.php?type=web&action=web_game";

        /// <summary> 微端游戏 </summary>
        public const string smallGameUrl = "http://www.gamebox.example/Box/minigames/index.php";

        /// <summary> 开服单 </summary>
        public const string openServerUrl= "http://www.gamebox.example/PCBox/index.php?type=web&action=server_list";

        /// <summary> 充值地址 </summary>
        public const string payGameUrl = "http://www.gamebox.example/pay-game.php";

    }
}
