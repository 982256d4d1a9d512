/*
 * Thin wrapper over one System.Data.SQLite connection held in m_dbConnection. Callers must call
 * connectToDatabase first, then any number of ExecuteSQL or ExecuteRead calls, and closeToDatabase
 * last. The execute methods log and swallow every exception instead of throwing, and ExecuteRead
 * returns null on failure. Database files are addressed as a folder path plus a file name joined
 * by plain concatenation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SQLite;
using RaldaBex.Common;

namespace RaldaBex.Common.DataBaseManager
{
    class SQLiteDB
    {
        /// <summary>
        /// Set by connectToDatabase and shared by all later calls on this instance; it is null
        /// until then, so closeToDatabase on a never-connected instance throws.
        /// </summary>
        SQLiteConnection m_dbConnection;

        //创建新数据库
        public void createNewDatabase(string path,string dataName)
        {
            // Creates the folder if needed, then an empty database file only if none exists, so an
            // existing database is never overwritten.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(path + dataName))
            {
                SQLiteConnection.CreateFile(path + dataName);
            }
        }
        //删除指定数据库
        public void deleteDatabase(string dataName)
        {
            // Takes the full file path, unlike createNewDatabase, which joins a folder and a name.
            if (File.Exists(dataName))
            {
                File.Delete(dataName);
            }
        }
        public void connectToDatabase(string path, string dataName) {
            try
            {
                // Version=3 selects the SQLite 3 format; if opening fails the error is only
                // logged, and later commands on this instance then fail and are logged too.
                m_dbConnection = new SQLiteConnection("Data Source=" + path + dataName + ";Version=3;");
                m_dbConnection.Open();
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }
        public void closeToDatabase()
        {
            m_dbConnection.Close();
        }

        public void ExecuteSQL(string sql) {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                command.ExecuteNonQuery();
            }catch(Exception ex){
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }

        public void ExecuteSQL(string sql, params SQLiteParameter[] parameters) {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }catch(Exception ex){
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
        }

        public SQLiteDataReader ExecuteRead(string sql) {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                // The reader is returned still open and depends on the open connection, so the
                // caller must finish and close it before closeToDatabase.
                return command.ExecuteReader();
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return null;
        }

        public SQLiteDataReader ExecuteRead(string sql, params SQLiteParameter[] parameters) {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
                // Parameters are bound by name, so each name in parameters must match a
                // placeholder such as @game_host in sql.
                command.Parameters.AddRange(parameters);
                return command.ExecuteReader();
            }
            catch (Exception ex)
            {
                AppBasicTool.SubmitLog(AppBasicTool.GetMethodInfo() + ex.ToString());
            }
            return null;
        }
    }
}
