/*
 * Keeps six user preferences in one shared object and mirrors them as Key nodes with a Value
 * attribute under an AppSetting root in an XML file. initSetting must run first so that the folder
 * and the file with all six keys exist. After that, readSetting loads each value into the fields
 * and writeSetting stores the fields back. Each call works on the file in the folder it is given,
 * so every call should pass the same folder.
 */
using System;
using RaldaBex.Common.FileManager;

namespace RaldaBex.Common
{
    /// <summary>
    /// Process-wide holder of user preferences, mirrored to the RaldaBex.config XML file in the
    /// folder passed to each method. Get it through getInstance(); the constructor is private.
    /// </summary>
    public class AppSetting
    {
        /// <summary>
        /// volatile ensures the null checks in getInstance see an instance only after another
        /// thread has fully built it.
        /// </summary>
        private static volatile AppSetting _instance = null;
        private static readonly object lockHelper = new object();
        private AppSetting()
        {

        }

        public static AppSetting getInstance()
        {
            if (_instance == null)
            {
                // The second null check inside the lock stops two threads that both passed the
                // first check from creating two instances.
                lock (lockHelper)
                {
                    if (_instance == null)
                        _instance = new AppSetting();
                }
            }
            return _instance; 
        }

        public bool autoStart;
        public int closeToTask;
        public string downloadPath = "";
        public bool enableBoss=true;
        public string bossKey="";
        public string currentSkin = "";

        

        /// <summary>
        /// 初始化设置
        /// </summary>
        public void initSetting(string path)
        {
            XmlReadWrite xrw = new XmlReadWrite();
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            // The path is joined to the file name without a separator, so it must already end with
            // one.
            if (!System.IO.File.Exists(path + "RaldaBex.config"))
            {

                xrw.CreateXmlFile("AppSetting", path, "RaldaBex.config");
                // Every key starts with the value "0". On a fresh file, readSetting then gives
                // downloadPath, bossKey and currentSkin the value "0", sets autoStart to false and
                // closeToTask to 0, and leaves enableBoss at its default true.
                string[] parentAttris = { "Value|0" };
                xrw.AddNodeXmlFile("Key", "downloadPath", parentAttris, "AppSetting", path, "RaldaBex.config");
                xrw.AddNodeXmlFile("Key", "enableBoss", parentAttris, "AppSetting", path, "RaldaBex.config");
                xrw.AddNodeXmlFile("Key", "autoStart", parentAttris, "AppSetting", path, "RaldaBex.config");
                xrw.AddNodeXmlFile("Key", "closeToTask", parentAttris, "AppSetting", path, "RaldaBex.config");
                xrw.AddNodeXmlFile("Key", "bossKey", parentAttris, "AppSetting", path, "RaldaBex.config");
                xrw.AddNodeXmlFile("Key", "currentSkin", parentAttris, "AppSetting", path, "RaldaBex.config");
            }
        }

        /// <summary>
        /// 读取设置
        /// </summary>
        /// <param name="path"></param>
        public void readSetting(string path)
        {
            XmlReadWrite rh = new XmlReadWrite();

            downloadPath = rh.ReadXmlFile("Key", "downloadPath", "Value", path, "RaldaBex.config");
            // "True" or "False", as written by bool.ToString(), sets the field; "0" from a new
            // file or any other value keeps the current value.
            string boss = rh.ReadXmlFile("Key", "enableBoss", "Value", path, "RaldaBex.config");
            if (boss.Equals("True") || boss.Equals("False"))
            {
                enableBoss = boss.Equals("True");
            }
            // Only the exact text "True" sets autoStart; "0" or any other value makes it false.
            autoStart = rh.ReadXmlFile("Key", "autoStart", "Value", path, "RaldaBex.config").Equals("True");
            // Unlisted values leave closeToTask unchanged, so a value of 3 written by writeSetting
            // is not read back.
            switch (rh.ReadXmlFile("Key", "closeToTask", "Value", path, "RaldaBex.config"))
            {
                case "0":
                    closeToTask = 0;
                    break;
                case "1":
                    closeToTask = 1;
                    break;
                case "2":
                    closeToTask = 2;
                    break;
            }
            bossKey = rh.ReadXmlFile("Key", "bossKey", "Value", path, "RaldaBex.config");
            currentSkin = rh.ReadXmlFile("Key", "currentSkin", "Value", path, "RaldaBex.config");
        }

        /// <summary>
        /// 写设置
        /// </summary>
        /// <param name="path"></param>
        public void writeSetting(string path)
        {
            XmlReadWrite rd = new XmlReadWrite();
            rd.ModXmlFile("Key", "downloadPath", "Value", downloadPath, path, "RaldaBex.config");
            // bool.ToString() writes "True" or "False", the only texts readSetting accepts for
            // these flags.
            rd.ModXmlFile("Key", "enableBoss", "Value", enableBoss.ToString(), path, "RaldaBex.config");
            rd.ModXmlFile("Key", "autoStart", "Value", autoStart.ToString(), path, "RaldaBex.config");
            rd.ModXmlFile("Key", "closeToTask", "Value", closeToTask.ToString(), path, "RaldaBex.config");
            rd.ModXmlFile("Key", "bossKey", "Value", bossKey, path, "RaldaBex.config");
            rd.ModXmlFile("Key", "currentSkin", "Value", currentSkin, path, "RaldaBex.config");
        }
    }
}
