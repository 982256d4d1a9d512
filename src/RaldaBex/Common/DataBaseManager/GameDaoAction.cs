/*
 * Stores game records in the local SQLite file Data\User_data.db under a caller-supplied base
 * folder, and reads them back by host. Each method checks that the file exists, opens its own
 * SQLiteDB connection, runs parameterized statements and closes it again, so no connection is kept
 * between calls. When the file is missing, the write methods do nothing and selectGame returns
 * null. The path argument is joined to the file name by plain concatenation, so it must end with a
 * backslash: "C:\Box\" gives "C:\Box\Data\User_data.db".
 */
using System.Collections.Generic;
using System.Data.SQLite;
using RaldaBex.Common;
using RaldaBex.Common.HttpManager;

namespace RaldaBex.Common.DataBaseManager
{
    class GameDaoAction
    {
        public static void insertGame(string path, GameBean game) {
            if (System.IO.File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB DB = new SQLiteDB();
                DB.connectToDatabase(path, @"Data\User_data.db");
                string sql = string.Empty;
                // selectGame opens a second connection to the same file while this one is still
                // open; the insert statement is chosen only when no row with this game_host
                // exists.
                if (selectGame(path, game.game_host) == null)
                {
                    sql = "insert into game (game_id, game_name, game_host, game_type) values(@game_id, @game_name, @game_host, @game_type)";
                }
                else
                {
                    sql = "";
                }
                // The same four parameters are bound whichever statement text was chosen above.
                DB.ExecuteSQL(sql, Param("@game_id", game.game_id), Param("@game_name", game.game_name), Param("@game_host", game.game_host), Param("@game_type", game.game_type));
                DB.closeToDatabase();
            }
        }

        public static void insertGames(string path, List<GameBean> games) {
            if (System.IO.File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB DB = new SQLiteDB();
                DB.connectToDatabase(path, @"Data\User_data.db");
                string sql = string.Empty;
                // Unlike insertGame, there is no duplicate check: every item in games is inserted,
                // all over the one open connection.
                foreach (GameBean game in games)
                {
                    sql = "insert into game (game_id, game_name, game_host, game_type) values(@game_id, @game_name, @game_host, @game_type)";
                    DB.ExecuteSQL(sql, Param("@game_id", game.game_id), Param("@game_name", game.game_name), Param("@game_host", game.game_host), Param("@game_type", game.game_type));
                }
                DB.closeToDatabase();
            }
        }

        public static GameBean selectGame(string path, string game_host) {
            GameBean game = null;
            if (System.IO.File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB DB = new SQLiteDB();
                DB.connectToDatabase(path, @"Data\User_data.db");
                string sql = "select game_id, game_name, game_host, game_type from game where game_host=@game_host";
                System.Data.SQLite.SQLiteDataReader reader = DB.ExecuteRead(sql, Param("@game_host", game_host));
                // If several rows share the host, each Read overwrites game, so the last row
                // returned wins; a null reader means ExecuteRead failed, and game then stays null.
                while (reader != null && reader.Read())
                {
                    game = new GameBean();
                    game.game_id = reader.GetString(0);
                    game.game_name = reader.GetString(1);
                    game.game_host = reader.GetString(2);
                    game.game_type = reader.GetString(3);
                }
                // The reader must be closed before closeToDatabase, since it reads through that
                // connection.
                if (reader != null) reader.Close();
                DB.closeToDatabase();
            }
            return game;
        }

        public static void clearGame(string path) {
            if (System.IO.File.Exists(path + "Data\\User_data.db"))
            {
                SQLiteDB DB = new SQLiteDB();
                DB.connectToDatabase(path, @"Data\User_data.db");
                // Dropping and recreating empties the table; if the table does not exist yet, the
                // drop fails inside ExecuteSQL and is logged, and the create still runs.
                string sql = "drop table game";
                DB.ExecuteSQL(sql);
                sql = "CREATE TABLE IF NOT EXISTS  [game]([game_id] VARCHAR(10),[game_name] VARCHAR(40),[game_host] VARCHAR(10),[game_type] VARCHAR(40));";
                DB.ExecuteSQL(sql);
                DB.closeToDatabase();
            }
        }

        private static SQLiteParameter Param(string name, string value)
        {
            // Null values become empty strings, so every column written here holds text, which
            // selectGame reads back with GetString.
            return new SQLiteParameter(name, value ?? string.Empty);
        }

    }
}
