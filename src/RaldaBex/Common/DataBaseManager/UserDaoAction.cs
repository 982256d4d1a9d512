/*
 * Stores and reads account records in a SQLite file at path plus Data\\User_data.db, with a user
 * table for main accounts and a smalluser table for sub-accounts linked by main_id. Every method
 * first checks that the file exists; if it does not, writes do nothing and reads return null or an
 * empty list. Each call opens its own connection through SQLiteDB, builds a SQL string from values
 * passed through escapeSql, runs it, and closes the connection. The insert methods call the
 * matching select first to choose what to run, so a second connection to the same file opens and
 * closes while the first is still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RaldaBex.Common.HttpManager;
using System.IO;
using System.Data.SQLite;

namespace RaldaBex.Common.DataBaseManager
{
    /// <summary>
    /// Only static members and no fields, so methods can be called in any order as long as the
    /// database file and its tables are in place.
    /// </summary>
    class UserDaoAction
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string escapeSql(string value)
        {
            // Doubling each single quote keeps it from ending the quoted literal, so O'Neil
            // becomes O''Neil. Null stays null, and C# concatenation then adds nothing, so a null
            // value is written as ''.
            return value == null ? null : value.Replace("'", "''");
        }

         /// <summary>
        /// 账户数据
        /// </summary>
        /// <param name="user">用户</param>
        /// <param name="list_rank">列表排序 0非列表;1列表;2当前用户登录</param>
        public static void insertUser(string path, UserBean user, int list_rank)
        {
            // The path is joined by plain concatenation, so it must end with a separator:
            // C:\\App\\ gives C:\\App\\Data\\User_data.db.
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = string.Empty;
                //不存在则insert，存在则update
                if (selectUser(path, user.user_name) == null)
                {
                    // Rows are matched on user_name: selectUser looks the name up, and a miss
                    // builds an insert. list_rank is written unquoted as a number, for example 2
                    // for the logged-in user per the parameter doc.
                    sql = "insert into user (user_id, user_name, user_pass, user_nick, user_email, list_rank) " +
                                    "values('" + escapeSql(user.user_id) + "','" + escapeSql(user.user_name) + "','" + escapeSql(user.user_pass) + "','" + escapeSql(user.user_nick) + "','" + escapeSql(user.user_email) + "'," + list_rank + ")";
                }
                else
                {
                    // For an existing name the row is updated in place; user_email is not in the
                    // set list, so the email from the first insert is kept.
                    sql = "update user set user_id='" + escapeSql(user.user_id) + "',user_pass='" + escapeSql(user.user_pass) +
                        "', user_nick='" + escapeSql(user.user_nick) + "', list_rank=" + list_rank + " where user_name='" + escapeSql(user.user_name) + "'";
                }
                db.ExecuteSQL(sql);
                db.closeToDatabase();
            }
        }

        /// <summary>
        /// Returns the row whose user_name matches, or null when there is no match or no file. If
        /// several rows match, each pass overwrites user, so the last row read is returned.
        /// </summary>
        public static UserBean selectUser(string path, string user_name)
        {
            UserBean user = null;
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "select user_id, user_name, user_pass, user_nick, user_email, list_rank from user where user_name='" + escapeSql(user_name) + "'";
                SQLiteDataReader reader = db.ExecuteRead(sql);
                // The null check comes before each Read, so a null reader from ExecuteRead gives a
                // null result instead of an exception.
                while (reader != null && reader.Read())
                {
                    user = new UserBean();
                    // Ordinals follow the column order in the select, from 0 for user_id to 5 for
                    // list_rank.
                    user.user_id = reader.GetString(0);
                    user.user_name = reader.GetString(1);
                    user.user_pass = reader.GetString(2);
                    user.user_nick = reader.GetString(3);
                    user.user_email = reader.GetString(4);
                    user.list_rank = reader.GetInt32(5);
                }
                // The reader is closed before the connection it reads from.
                if (reader != null) reader.Close();
                db.closeToDatabase();
            }
            return user;
        }

        /// <summary>
        /// Rows are deleted by user_id, while insertUser and selectUser match on user_name.
        /// </summary>
        public static void deleteUser(string path, string user_id)
        {
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "delete from user where user_id='" + escapeSql(user_id) + "'";
                db.ExecuteSQL(sql);
                db.closeToDatabase();
            }
        }

        /// <summary>
        /// Finds the account stored with list_rank 2, the logged-in user per insertUser's parameter
        /// doc. It returns null when there is none, and the last row read when there are several.
        /// </summary>
        public static UserBean getCurUser(string path)
        {
            UserBean user = null;
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "select user_id, user_name, user_pass, user_nick, user_email, list_rank from user where list_rank=2";
                SQLiteDataReader reader = db.ExecuteRead(sql);
                while (reader != null && reader.Read())
                {
                    user = new UserBean();
                    user.user_id = reader.GetString(0);
                    user.user_name = reader.GetString(1);
                    user.user_pass = reader.GetString(2);
                    user.user_nick = reader.GetString(3);
                    user.user_email = reader.GetString(4);
                    user.list_rank = reader.GetInt32(5);
                }
                if (reader != null) reader.Close();
                db.closeToDatabase();
            }
            return user;
        }

        /// <summary>
        /// Returns every main account. The list is empty, not null, when the file is missing or the
        /// table has no rows.
        /// </summary>
        public static List<UserBean> getAllUser(string path)
        {
            List<UserBean> users = new List<UserBean>();
            UserBean user = null;
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "select user_id, user_name, user_pass, user_nick, user_email, list_rank from user";
                SQLiteDataReader reader = db.ExecuteRead(sql);
                while (reader != null && reader.Read())
                {
                    // A new UserBean is made on each pass, so every list entry is a separate
                    // object.
                    user = new UserBean();
                    user.user_id = reader.GetString(0);
                    user.user_name = reader.GetString(1);
                    user.user_pass = reader.GetString(2);
                    user.user_nick = reader.GetString(3);
                    user.user_email = reader.GetString(4);
                    user.list_rank = reader.GetInt32(5);
                    users.Add(user);
                }
                if (reader != null) reader.Close();
                db.closeToDatabase();
            }
            return users;
        }

        /// <summary>
        /// 子账号信息
        /// </summary>
        /// <param name="main_id">主账号编号</param>
        /// <param name="user">小号</param>
        public static void insertSmallUser(string path, string main_id, UserBean user)
        {
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = string.Empty;
                //不存在则insert
                if (selectSmallUser(path, user.user_name) == null)
                {
                    // An insert is built only for a name not yet in smalluser, and in that case no
                    // statement is built. main_id ties the row to its main account, and
                    // getAllSmallUser reads rows back by it.
                    sql = "insert into smalluser (main_id, user_id, user_name, user_pass, user_nick, user_email) " +
                                    "values('" + escapeSql(main_id) + "','" + escapeSql(user.user_id) + "','" + escapeSql(user.user_name) + "','" + escapeSql(user.user_pass) + "','" + escapeSql(user.user_nick) + "','" + escapeSql(user.user_email) + "')";
                }
                db.ExecuteSQL(sql);
                db.closeToDatabase();
            }
        }

        /// <summary>
        /// Does the same lookup as selectUser but on smalluser. list_rank is neither selected nor
        /// set, and the last matching row wins.
        /// </summary>
        public static UserBean selectSmallUser(string path, string user_name)
        {
            UserBean user = null;
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "select user_id, user_name, user_pass, user_nick, user_email from smalluser where user_name='" + escapeSql(user_name) + "'";
                SQLiteDataReader reader = db.ExecuteRead(sql);
                while (reader != null && reader.Read())
                {
                    user = new UserBean();
                    user.user_id = reader.GetString(0);
                    user.user_name = reader.GetString(1);
                    user.user_pass = reader.GetString(2);
                    user.user_nick = reader.GetString(3);
                    user.user_email = reader.GetString(4);
                }
                if (reader != null) reader.Close();
                db.closeToDatabase();
            }
            return user;
        }

        /// <summary>
        /// Lists the sub-accounts whose main_id equals the given id, or an empty list when none
        /// match.
        /// </summary>
        public static List<UserBean> getAllSmallUser(string path, string main_id)
        {
            List<UserBean> users = new List<UserBean>();
            UserBean user = null;
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "select user_id, user_name, user_pass, user_nick, user_email from smalluser where main_id='" + escapeSql(main_id) + "'";
                SQLiteDataReader reader = db.ExecuteRead(sql);
                while (reader != null && reader.Read())
                {
                    user = new UserBean();
                    user.user_id = reader.GetString(0);
                    user.user_name = reader.GetString(1);
                    user.user_pass = reader.GetString(2);
                    user.user_nick = reader.GetString(3);
                    user.user_email = reader.GetString(4);
                    users.Add(user);
                }
                if (reader != null) reader.Close();
                db.closeToDatabase();
            }
            return users;
        }

        /// <summary>
        /// Deletes sub-account rows by user_id; main accounts in the user table are left untouched.
        /// </summary>
        public static void deleteSmallUser(string path, string user_id)
        {
            if (File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB db = new SQLiteDB();
                db.connectToDatabase(path, "Data\\User_data.db");
                string sql = "delete from smalluser where user_id='" + escapeSql(user_id) + "'";
                db.ExecuteSQL(sql);
                db.closeToDatabase();
            }
        }
    }
}
