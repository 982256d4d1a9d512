/*
 * Handles user accounts against the game server: login, name check, registration, daily sign-in,
 * login-state checks and avatar download. Each request body is a form-style string carrying a
 * datatype, a sign naming the action, its arguments and AllGlobalData.keys. HttpTool.doPost
 * RSA-encrypts that whole string into one appData field and returns the plain-text reply, or an
 * empty string on failure. Each method compares the reply with a fixed word and maps it to a bool,
 * a UserBean, a status string or an image.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using RaldaBex.Common;

namespace RaldaBex.Common.HttpManager
{
    /// <summary>
    /// Json.NET fills these properties by matching the JSON keys of the same names in the login
    /// reply.
    /// </summary>
    public class UserBean
    {
        public string user_id { get; set; }
        public string user_name { get; set; }
        public string user_pass { get; set; }
        public string user_nick { get; set; }
        public string user_email { get; set; }
        public int list_rank { get; set; }
        public string user_token { get; set; }
        public string isOnline { get; set; }
    }

    class UserDoAction
    {

        public static UserBean UserLogin(string user_name, string user_pass)
        {
            // User name and password are URL-encoded so that & or = in them cannot split the body
            // into extra fields; the key is appended as it is.
            string body = "datatype=user&sign=user_login&user_name=" + WebUtility.UrlEncode(user_name) + "&user_pass=" + WebUtility.UrlEncode(user_pass) + "&key=" + AllGlobalData.keys;
            UserBean user = null;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);
                // An empty reply means the request failed, and "passward_error" is the server's
                // rejection text; both give null.
                if (temp != "" && temp != "passward_error")
                {
                    try
                    {
                        // A reply that is not valid JSON, or that parses to null so that the next
                        // line throws, is swallowed by the inner catch and also gives null.
                        user = JsonConvert.DeserializeObject<UserBean>(temp);
                        // The password the caller typed replaces whatever the reply held, so the
                        // returned bean carries it in plain text.
                        user.user_pass = user_pass;
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return user;
        }

        public static bool UserCheck(string user_name)
        {
            string body = "datatype=user&sign=user_check&user_name=" + WebUtility.UrlEncode(user_name) + "&key=" + AllGlobalData.keys;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);

                // Only the exact reply "true" counts; doPost returns an empty string rather than
                // null on failure, so Equals never sees null here.
                if (temp.Equals("true"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return false;
        }

        public static bool UserRegister(string user_name, string user_pass)
        {
            // This line runs before the try, so AllGlobalData.curuser must be non-null or the
            // NullReferenceException escapes this method; its user_id is sent as user_large_id.
            string body = "datatype=user&sign=user_register&user_name=" + WebUtility.UrlEncode(user_name) + "&user_pass=" + WebUtility.UrlEncode(user_pass) + "&user_large_id=" + AllGlobalData.curuser.user_id +"&key=" + AllGlobalData.keys;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);

                if (temp.Equals("success"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return false;
        }

        public static string UserSign(string user_id)
        {
            string body = "datatype=user&sign=user_sign&user_id=" + user_id + "&key=" + AllGlobalData.keys;
            string returnStr = string.Empty;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);

                // An empty reply from a failed request is folded into "failed", so callers need to
                // test only that one word; any other reply text is returned unchanged.
                if (temp.Equals("failed") || temp.Length == 0)
                {
                    returnStr = "failed";
                }
                else
                {
                    returnStr = temp;
                }
                return returnStr;
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return returnStr;
        }

        public static bool UserLoginStateChecked(string user_id, string user_token)
        {
            string body = "datatype=user&sign=user_checkloginstatus&user_id=" + user_id + "&user_token=" + user_token + "&key=" + AllGlobalData.keys;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);
                if (temp.Equals("login"))
                {
                    return true;
                }
                else
                {
                    // Any reply other than "login" is logged together with the reply text,
                    // including the empty reply of a failed request.
                    AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + temp);
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return false;
        }

        public static System.Drawing.Image UserHead(string user_id)
        {
            System.Drawing.Image img = null;
            string noavatar = "http://img.gamebox.example/attachment/avatar/noavatar_big.gif";
            try
            {
                // A null id skips the personal avatar and loads the default image directly.
                if (user_id == null)
                {
                    img = HttpTool.getImage(noavatar);
                    return img;
                }
                string url = "http://uc.gamebox.example/avatar.php?size=big&uid=" + user_id;
                img = HttpTool.getImage(url);
                // getImage returns null when the download or decoding fails, so the default avatar
                // is tried next; the result is still null if that fails too.
                if (img == null)
                {
                    img = HttpTool.getImage(noavatar);
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return img;
        }

        public static bool UserSignState(string user_id)
        {
            string body = "datatype=user&sign=user_checkin_status&user_id=" + user_id + "&key=" + AllGlobalData.keys;
            try
            {
                string temp = HttpTool.doPost("http://www.gamebox.example/PCBox/boxInit.php", body);
                // The server reports the check-in state as "1"; every other reply, the empty one
                // included, gives false.
                if (temp.Equals("1"))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return false;
        }
    }
}
