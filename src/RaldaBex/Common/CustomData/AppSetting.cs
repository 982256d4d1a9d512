/*
 * Keeps the client's user settings in one lazily created instance and stores them in
 * RaldaBex.config. That file is XML made of Key elements: each Name attribute identifies a
 * setting, and its Value child holds the text. initSetting has to run before readSetting or
 * writeSetting, because both load that file and XmlDocument.Load throws when it is missing.
 * readSetting copies the text into the public fields, and writeSetting writes the fields back.
 * Both go through XmlReadWrite calls that load and save the whole file once per key.
 */
using System;

using System.IO;
using RaldaBex.Common.Files;

namespace RaldaBex.Common.CustomData
{
    public class AppSetting
    {
        private static volatile AppSetting _instance = null;
        private static readonly object lockHelper = new object();
        public String downloadPath = "";
        public int downloadMode = 0;
        public String installPath = "";
        public string bossKey = "";
        public Boolean autoDelete = false;
        public Boolean enableBoss = false;
        public Boolean autoStart = false;
        public int closeToTask = 0;


        private AppSetting()
        {

        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists. The
        /// inner test stops two threads that both saw null from creating two instances, and
        /// volatile on _instance keeps readers from seeing a stale reference.
        /// </summary>
        public static AppSetting getInstance()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                    { _instance = new AppSetting(); }
                }

            }
            return _instance;
        }

        /// <summary>
        /// path is joined to the file name by plain concatenation, so it must end in a separator:
        /// "D:\\cfg\\" gives "D:\\cfg\\RaldaBex.config". An existing file is left as it is, so keys
        /// missing from it are not added here.
        /// </summary>
        public void initSetting(String path)
        {
            XmlReadWrite xmlReadWrite = new XmlReadWrite();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (!File.Exists(path + "RaldaBex.config"))
            {
                xmlReadWrite.CreateXmlFile("AppSetting", path, "RaldaBex.config");

                // All eight keys start with the text "0". readSetting then reads "0" for both
                // paths and bossKey, keeps downloadMode at its default, and sets closeToTask to 0.
                // It leaves the flags false, because "0" is not "True".
                string[] Nodes = { "Value|" + "0" };



                xmlReadWrite.AddNodeXmlFile("Key", "downloadPath", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "downloadMode", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "installPath", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "autoDelete", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "enableBoss", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "autoStart", Nodes, "AppSetting", path, "RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "closeToTask", Nodes, "AppSetting", path,"RaldaBex.config");
                xmlReadWrite.AddNodeXmlFile("Key", "bossKey", Nodes, "AppSetting", path, "RaldaBex.config");

            }
        }
        public void readSetting(String path)
        {
            XmlReadWrite xmlReadWrite = new XmlReadWrite();

            //下载路径
            this.downloadPath = xmlReadWrite.ReadXmlFile("Key","downloadPath", "Value", path, "RaldaBex.config");

            //下载方式
            string downMode = xmlReadWrite.ReadXmlFile("Key", "downloadMode", "Value", path, "RaldaBex.config");
            // Only "1" and "2" change downloadMode; any other text, including the initial "0",
            // keeps the value the field already has.
            switch (downMode)
            {
                case "1":
                    this.downloadMode = 1;
                    break;
                case "2":
                    this.downloadMode = 2;
                    break;
                default:
                    break;
            }

            //安装路径
            this.installPath = xmlReadWrite.ReadXmlFile("Key", "installPath", "Value", path, "RaldaBex.config");

            //自动删除
            string autoDelete_str = xmlReadWrite.ReadXmlFile("Key", "autoDelete", "Value", path, "RaldaBex.config");
            // Exact, case-sensitive match with the "True" that bool.ToString produces in
            // writeSetting. The flags are only ever set to true here, so a field already true
            // stays true even when the file now holds "False".
            if (autoDelete_str.Equals("True"))
            {
                this.autoDelete = true;
            }

            //启用老板键
            string enableBoss_str = xmlReadWrite.ReadXmlFile("Key", "enableBoss", "Value", path, "RaldaBex.config");
            if (enableBoss_str.Equals("True"))
            {
                this.enableBoss = true;
            }

            //开机自启动
            string autoStart_str = xmlReadWrite.ReadXmlFile("Key", "autoStart", "Value", path, "RaldaBex.config");
            if (autoStart_str.Equals("True"))
            {
                this.autoStart = true;
            }


            //点击关闭按钮
            string close_str = xmlReadWrite.ReadXmlFile("Key", "closeToTask", "Value", path, "RaldaBex.config");
            // Text other than "0", "1" or "2" leaves closeToTask unchanged.
            switch (close_str)
            {
                case "0":
                    this.closeToTask = 0;
                    break;
                case "1":
                    this.closeToTask = 1;
                    break;
                case "2":
                    this.closeToTask = 2;
                    break;
                default:
                    break;
            }

            //老板键值
            this.bossKey = xmlReadWrite.ReadXmlFile("Key", "bossKey", "Value", path, "RaldaBex.config");

        }
        /// <summary>
        /// ModXmlFile only updates keys already in the file and saves the file even when nothing
        /// matched, so a key absent from the file is silently not stored. Values become text by
        /// string concatenation, with booleans written as "True" or "False".
        /// </summary>
        public void writeSetting(String path)
        {
            XmlReadWrite xmlReadWrite = new XmlReadWrite();

            //下载路径
            xmlReadWrite.ModXmlFile("Key", "downloadPath", "Value", this.downloadPath, path, "RaldaBex.config");

            //下载方式
            xmlReadWrite.ModXmlFile("Key", "downloadMode", "Value", this.downloadMode + "", path, "RaldaBex.config");

            //安装路径
            xmlReadWrite.ModXmlFile("Key", "installPath", "Value", this.installPath, path, "RaldaBex.config");

            //自动删除
            xmlReadWrite.ModXmlFile("Key", "autoDelete", "Value", this.autoDelete + "", path, "RaldaBex.config");

            //启用老板键
            xmlReadWrite.ModXmlFile("Key", "enableBoss", "Value",this.enableBoss + "", path, "RaldaBex.config");

           //开机自动
            xmlReadWrite.ModXmlFile("Key", "autoStart", "Value",this.autoStart+"", path, "RaldaBex.config");

            //点击关闭
            xmlReadWrite.ModXmlFile("Key", "closeToTask", "Value", this.closeToTask+"", path, "RaldaBex.config");

            //老板键值
            xmlReadWrite.ModXmlFile("Key", "bossKey", "Value", this.bossKey, path, "RaldaBex.config");

        }
    }
}
