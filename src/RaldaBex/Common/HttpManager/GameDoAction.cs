/*
 * Queries the game server's open HTTP API for game lists, single games and a user's collection,
 * and deletes collection entries. Every method builds a GET URL, fetches it with HttpTool.doGet,
 * which returns an empty string on network failure, and deserializes the JSON reply with Json.NET.
 * Failures are logged and turned into a fallback value: an empty list for GetAllGame, null for the
 * lookups and the collection list, and false for deletion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using RaldaBex.Common;


namespace RaldaBex.Common.HttpManager
{
    class GameDoAction
    {
        public static List<GameBean> GetAllGame()
        {
            List<GameBean> games = new List<GameBean>();
            // The server answers "query is empty" or "action file is not exists" as plain text
            // instead of JSON, so both are filtered out before parsing.
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=game_list";
            string temp = string.Empty;
            try
            {
                temp = HttpTool.doGet(url);
                if (temp != "query is empty" && temp != "action file is not exists")
                {
                    // 网络失败时 doGet 返回空串，反序列化得到 null，此时仍返回空列表
                    games = JsonConvert.DeserializeObject<List<GameBean>>(temp) ?? games;
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return games;
        }

        public static GameBean getGameById(string game_id) {
            // game_id is appended without URL encoding, so it must not contain characters such as
            // & or spaces.
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=game_list&game_id=" + game_id;
            GameBean game_info = null;
            try
            {
                string temp = HttpTool.doGet(url);
                if (temp != "query is empty" && temp != "action file is not exists")
                {
                    // The reply is a list and only its first element is kept; an empty list makes
                    // [0] throw, and an empty reply deserializes to null, and both cases are
                    // caught below and end in null.
                    game_info = JsonConvert.DeserializeObject<List<GameBean>>(temp)[0];
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return game_info;
        }

        public static GameBean getGameBySid(string server_id)
        {
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=gameinfo_by_sid&server_id=" + server_id;
            GameBean game_info = null;
            try
            {
                string temp = HttpTool.doGet(url);
                if (temp != "query is empty" && temp != "action file is not exists")
                {
                    // This action returns a single JSON object rather than a list.
                    game_info = JsonConvert.DeserializeObject<GameBean>(temp);
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return game_info;
        }

        public static GameBean getGameByHost(string game_host)
        {
            // game_host is appended unencoded and, as in getGameById, only the first element of
            // the returned list is kept.
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=game_list&game_host=" + game_host;
            GameBean game_info = null;
            try
            {
                string temp = HttpTool.doGet(url);
                if (temp != "query is empty" && temp != "action file is not exists")
                {
                    game_info = JsonConvert.DeserializeObject<List<GameBean>>(temp)[0];
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return game_info;
        }

        public static List<Collection> getColGamebyId(string userid)
        {
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=user_collection&user_id="  + userid + "&show_all=1";
            List<Collection> cols = null;
            try
            {
                string temp = HttpTool.doGet(url);
                // An empty JSON array yields null, not an empty list, so callers see the same null
                // for no collections and for a failure.
                if (temp != "[]")
                {
                    cols = JsonConvert.DeserializeObject<List<Collection>>(temp);
                }
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return cols;
        }

        public static bool delColGameById(string collection_id)
        {
            string url = "http://www.gamebox.example/PCBox/index.php?type=open&action=user_collection_delete&collection_id=" + collection_id;
            string temp = string.Empty;

            try
            {
                temp = HttpTool.doGet(url);
                // Only the exact reply "success" counts; any other text, including the empty
                // string from a failed request, gives false.
                if (temp == "success")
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
