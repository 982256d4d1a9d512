namespace RaldaBex.Common
{
    /// <summary>
    /// 链接字符串处理
    /// </summary>
    public static class StringTool
    {
        /// <summary>
        /// 取链接中 host= 参数的值（游戏链接由 AllGlobalUrl.gameBaseUrl 拼接而成），没有则返回""
        /// </summary>
        /// <param name="url">链接</param>
        public static string getHost(string url)
        {
            return getParam(url, "host");
        }

        /// <summary>
        /// 取 game_play 链接中 server_id= 参数的值，不是 game_play 链接或没有则返回""
        /// </summary>
        /// <param name="url">链接</param>
        public static string getServerid(string url)
        {
            if (url == null || !url.Contains("game_play"))
            {
                return "";
            }
            return getParam(url, "server_id");
        }

        /// <summary>
        /// 取链接查询串中某个参数的值，参数名须紧跟在 ? 或 &amp; 之后
        /// </summary>
        private static string getParam(string url, string name)
        {
            if (url == null)
            {
                return "";
            }
            string key = name + "=";
            int start = url.IndexOf('?');
            while (start >= 0 && start < url.Length - 1)
            {
                //start 指向 ? 或 &
                if (string.CompareOrdinal(url, start + 1, key, 0, key.Length) == 0)
                {
                    int begin = start + 1 + key.Length;
                    int end = url.IndexOfAny(new char[] { '&', '#' }, begin);
                    if (end < 0)
                    {
                        end = url.Length;
                    }
                    return url.Substring(begin, end - begin);
                }
                start = url.IndexOf('&', start + 1);
            }
            return "";
        }
    }
}
