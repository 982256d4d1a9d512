/*
 * Keeps a table of download records (URL, file name, title, storage path, last-touched time,
 * current and total counts) in the SQLite file Data\User_Data.db under a caller-supplied directory
 * path. A caller saves progress through AddUpDownItem, which first reads any existing row through
 * GetDownData and then either inserts a new row or updates the existing one. GetDownList returns
 * every row stored under a path, and DelDownItem removes one. Rows are matched by URL and file
 * name, and the URL is trimmed of surrounding whitespace before every lookup or write. When the
 * database file is absent, each method does nothing and returns its empty default.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using RaldaBex.Common.DataBaseManager;
using System.Data;
using System.Data.SQLite;

namespace RaldaBex.Common.Files
{
    /// <summary>
    /// Holds no state: every method creates its own SQLiteDB, connects, runs one statement and
    /// closes the connection, so the methods can be called in any order.
    /// </summary>
    class FileDownManage
    {

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>可安全放入SQL字符串的值</returns>
        private static string Quote(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g.
            // O'Brien becomes O''Brien; a null value becomes an empty string.
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 添加，更新下载项
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="url">URL</param>
        /// <param name="filename">文件名</param>
        /// <param name="title">标题</param>
        /// <param name="now">NOW</param>
        /// <param name="all">ALL</param>
        /// <returns>返回Now</returns>
        public static long AddUpDownItem( string path, string url, string filename, string title, long now, long all)
        {
            //判断下载DB是否存在，不存在返回
            if (File.Exists(path + @"Data\User_Data.db"))
            {
                //初始化下载DB
                SQLiteDB downdb = new SQLiteDB();
                //删除前后空格
                url = url.Trim();
                //判断原始下载数据是否存在
                string[] data = GetDownData(path, url, filename);
                //连接下载数据库
                downdb.connectToDatabase(path, @"Data\User_Data.db");
                //如原始下载项为空添加
                if (data[0].Equals(""))
                {
                    //添加语句
                    string sql = "INSERT INTO user_down" +
                        " ([file_url],[file_name],[file_titile],[file_path],[file_time],[file_now],[file_all])" +
                        " VALUES ('" + Quote(url) + "','" + Quote(filename) + "','" + Quote(title) + "','" + Quote(path) + "'" +
                        ",strftime('%s','now'),'" + now + "','" + all + "')";
                    //执行语句
                    downdb.ExecuteSQL(sql);
                    //关闭数据库
                    downdb.closeToDatabase();
                    //返回默认0
                    return 0;
                }
                else 
                {
                    //NOW为0，取原值
                    if (now == 0)
                    {
                        // Passing now as 0 keeps the stored progress. For example, with a stored
                        // file_now of 2048, now becomes 2048, the row is rewritten with 2048 and a
                        // fresh file_time, and 2048 is returned. The UPDATE matches by URL and
                        // file name only, so it changes rows with those values under any path.
                        now = Convert.ToInt32(data[0]);
                    }
                    //更新语句
                    string sql = "UPDATE user_down SET [file_time]=strftime('%s','now'), [file_now] = '" + now +
                        "',[file_all]='" + all + "' WHERE [file_url]='" + Quote(url) + "' AND [file_name]='" + Quote(filename) + "'";
                    //更新数据
                    downdb.ExecuteSQL(sql);
                    //关闭数据库
                    downdb.closeToDatabase();
                    //返回NOW
                    return now;
                }
            }
            //返回0
            return 0;
        }

        /// <summary>
        /// 根据URL和文件名获取下载项
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="url">URL</param>
        /// <param name="filename">文件名</param>
        /// <returns>返回包含NOW ALL 文件名的数组</returns>
        public static string[] GetDownData(string path,string url,string filename) 
        {
            //初始化返回数组
            string[] downdata = new string[] { "", "", "" };
            //判断DBDown是否存在
            if (File.Exists(path + @"Data\User_Data.db"))
            {
                //初始化连接类
                SQLiteDB downdb = new SQLiteDB();
                //删除前后空格
                url = url.Trim();
                //连接数据库
                downdb.connectToDatabase(path, @"Data\User_Data.db");
                //按URL查询
                string sql = "SELECT [file_now],[file_all],[file_name] FROM user_down WHERE [file_url]='" + Quote(url) + "' AND [file_name]='" + Quote(filename) + "'";
                //返回数据集
                SQLiteDataReader reader = downdb.ExecuteRead(sql);
                //读取数据
                while (reader != null && reader.Read())
                {
                    //NOW
                    downdata[0] = Convert.ToString(reader.GetInt32(0));
                    //ALL
                    downdata[1] = Convert.ToString(reader.GetInt32(1));
                    //文件名
                    downdata[2] = reader.GetString(2);
                }
                //关闭数据集
                if (reader != null) reader.Close();
                //关闭数据库
                downdb.closeToDatabase();
            }
            // The entries are NOW, ALL and the file name, as strings. All three stay empty when
            // the database is missing or no row matches, and AddUpDownItem uses that to choose
            // between an insert and an update. If several rows match, the last one read fills the
            // array.
            return downdata;
        }

        /// <summary>
        /// 直接获取数据集
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns>返回在相应的路径下所下载文件列表</returns>
        public static LinkedList<string[]> GetDownList(string path)
        {
            //初始化返回数据集
            LinkedList<string[]> downlist = new LinkedList<string[]>();
            //判断DBDown是否存在
            if (File.Exists(path + @"Data\User_Data.db"))
            {
                //初始化连接类
                SQLiteDB downdb = new SQLiteDB();
                //连接数据库
                downdb.connectToDatabase(path, @"Data\User_Data.db");
                //按文件路径查询
                string sql = "SELECT [file_url],[file_name],[file_titile],[file_now],[file_all] FROM user_down " +
                             " WHERE [file_path]='" + Quote(path) + "' ORDER BY file_time ASC ";
                //返回数据集
                SQLiteDataReader reader = downdb.ExecuteRead(sql);
                // Rows come back oldest first by file_time, which holds the Unix seconds written
                // by strftime('%s','now') on each insert or update.
                while (reader != null && reader.Read())
                {
                    //添加返回数据集
                    string[] data = new string[5];
                    data[0] = reader.GetString(0);
                    data[1] = reader.GetString(1);
                    data[2] = reader.GetString(2);
                    data[3] = Convert.ToString(reader.GetInt32(3));
                    data[4] = Convert.ToString(reader.GetInt32(4));
                    // Each array holds the URL, file name, title, NOW and ALL in that order, with
                    // the two counts converted from integers to strings.
                    downlist.AddLast(data);
                }
                //关闭数据集
                if (reader != null) reader.Close();
                //关闭数据库
                downdb.closeToDatabase();
            }

            // The list is empty when the database file is missing or no row has a file_path equal
            // to the given path. The path is both the directory that holds Data\User_Data.db and
            // the value compared, so it must end in a separator for the file check to find the
            // database.
            return downlist;
        }

        /// <summary>
        /// 删除相应的下载项
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="url">URL</param>
        /// <param name="filename">文件名</param>
        public static void DelDownItem(string path, string url, string filename) 
        {
            //判断DBDown是否存在
            if (File.Exists(path + @"Data\User_Data.db"))
            {
                //初始化连接类
                SQLiteDB downdb = new SQLiteDB();
                //删除前后空格
                url = url.Trim();
                //连接数据库
                downdb.connectToDatabase(path, @"Data\User_Data.db");
                //删除语句
                string sql = "DELETE FROM user_down WHERE [file_url]='" + Quote(url) + "' AND [file_name]='" + Quote(filename) + "' AND [file_path]='" + Quote(path) + "'";
                //删除数据
                downdb.ExecuteSQL(sql);
                //关闭数据库
                downdb.closeToDatabase();
            }
        }
    }
}
