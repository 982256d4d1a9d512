/*
 * HTTP helpers for the rest of the program: an encrypted form POST, a JSON-oriented GET, image and
 * page downloads, and a short site title taken from a page. Every method catches its own
 * exceptions, logs them through AppBasicTool.SubmitLog and returns an empty string or null.
 * Callers therefore detect failure by those values rather than by exceptions. Text is always
 * decoded as UTF-8 through defaultEncoding.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using RaldaBex.Common;
using System.Drawing;
using System.Text.RegularExpressions;

namespace RaldaBex.Common.HttpManager
{
    class HttpTool
    {
        /// <summary>
        /// Used both to encode POST bodies and to decode every response, whatever charset the
        /// server declares.
        /// </summary>
        private static Encoding defaultEncoding = Encoding.UTF8;

        //post提交
        public static string doPost(string url, string param)
        {
            string returnValue = string.Empty;
            try
            {
                //构造数据体
                string body = "appData=" + DataSafety.RSAEncrypt(param);

                //把数据体转换为UTF8编码的字节流格式
                byte[] bodyBytes = defaultEncoding.GetBytes(body);

                // The whole param string is RSA-encrypted into one appData field before the
                // request is built, so if encryption throws, nothing is sent and the empty string
                // is returned.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                // A new CookieContainer per request lets cookies work across the redirects of this
                // one request, but none are kept between calls.
                request.CookieContainer = new CookieContainer();
                request.AllowAutoRedirect = true;

                //设置请求头部
                request.Method = "POST"; //使用POST方法
                request.ContentType = "application/x-www-form-urlencoded";//请求头部类型
                // Must be set before GetRequestStream and must match the number of bytes written.
                request.ContentLength = bodyBytes.Length;//设置数据体长度

                //把数据体字符串写入到请求体中
                Stream stream = request.GetRequestStream();
                stream.Write(bodyBytes, 0, bodyBytes.Length);
                stream.Close();

                HttpWebResponse response = request.GetResponse() as HttpWebResponse;
                Stream streamResponse = response.GetResponseStream();
                StreamReader reader = new StreamReader(streamResponse, defaultEncoding);
                returnValue = reader.ReadToEnd();
                // Closing the response also releases its stream and connection.
                response.Close();

            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return returnValue;
        }

        //get提交
        public static string doGet(string url)
        {
            string returnValue = string.Empty;
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Accept = "text/json,*/*;q=0.5";
                httpWebRequest.Headers.Add("Accept-Charset", "utf-8;q=0.7,*;q=0.7");
                httpWebRequest.Headers.Add("Accept-Encoding", "gzip, deflate, x-gzip, identity; q=0.9");
                httpWebRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // 6000 ms limits the wait for the response; on timeout the exception is caught and
                // the empty string is returned.
                httpWebRequest.Timeout = 6000;

                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                Stream stream = httpWebResponse.GetResponseStream();

                returnValue = new StreamReader(stream, defaultEncoding).ReadToEnd();
                httpWebResponse.Close();
            }
            catch (Exception ex)
            {
                // 上传日志本身失败时不再上传，否则服务器不可达时 SubmitLog 与 doGet 互相调用不止
                if (!url.Contains("action=log&"))
                {
                    AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
                }
            }
            return returnValue;
        }

        //获取指定URL为连接网络图片转换成Image
        public static Image getImage(string url)
        {
            Image img = null;
            try
            {
                WebClient MyWebClient = new WebClient();
                // DownloadData loads the whole file into memory before decoding; an unreachable
                // URL or an unsupported image format returns null.
                img = Image.FromStream(new MemoryStream(MyWebClient.DownloadData(url)));
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + "\n" +url+ "\n" + ex.ToString());
            }
            return img;
        }

        //获取网页内容
        public static string GetHtml(string url)
        {
            string returnValue = string.Empty;
            try
            {
                WebClient MyWebClient = new WebClient();
                Byte[] pageData = MyWebClient.DownloadData(url);
                // The page bytes are decoded as UTF-8 even when the page declares another charset.
                returnValue = defaultEncoding.GetString(pageData);
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + "\n" + url + "\n" + ex.ToString());
            }
            return returnValue;
        }

        //获取网站title
        public static string GetTitle(string url, bool isUrl)
        {
            string title = string.Empty;
            // With isUrl false, url is itself treated as the title text and is only shortened.
            if (isUrl)
            {
                title = _getTitle(GetHtml(url));
            }
            else
            {
                title = url;
            }

            // Cuts at the first occurrence of each separator in turn, in this order; for example,
            // "Game Box - Home Page" becomes "Game Box " at the hyphen, then "Game" at the space.
            if (title.Contains("-"))
            {
                title = title.Split('-')[0];
            }
            if (title.Contains("|"))
            {
                title = title.Split('|')[0];
            }
            if (title.Contains("丨"))
            {
                title = title.Split('丨')[0];
            }
            if (title.Contains(" "))
            {
                title = title.Split(' ')[0];
            }
            if (title.Contains("_"))
            {
                title = title.Split('_')[0];
            }
            if (title.Contains(","))
            {
                title = title.Split(',')[0];
            }
            if (title.Contains("，"))
            {
                title = title.Split('，')[0];
            }
            // Titles longer than 8 characters keep their first 8 plus an ellipsis: "Adventures"
            // (10) becomes "Adventur...".
            if (title.Length > 8)
            {
                title = title.Substring(0, 8) + "...";
            }
            return title;
        }

        //取title正则
        private static string _getTitle(string html)
        {
            // (?si) makes the match case-insensitive and lets . span newlines; attributes on the
            // title tag are skipped, and the lazy .*? stops at the first closing tag.
            string title = "(?si)<title(?:\\s+(?:\"[^\"]*\"|'[^']*'|[^\"'>])*)?>(?<title>.*?)</title>";
            // No match gives an empty group value, so a failed download yields an empty title.
            return Regex.Match(html, title).Groups["title"].Value.Trim();
        }
    }
}
