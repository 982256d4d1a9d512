namespace RaldaBex.Common.CustomData
{
    /// <summary>
    /// 文档下载信息类
    /// </summary>
    public class FileDownInfo
    {
        /// <summary>
        /// Fields are set only in the constructor and exposed read-only, so an instance never
        /// changes after creation.
        /// </summary>
        private string url;
        private string path;
        private string filename;
        private string title;
        /// <summary>
        /// No argument is checked; null values pass through to the getters as is.
        /// </summary>
        public FileDownInfo(string url, string path, string filename, string title)//获得下载文件相关信息
        {
            this.url = url;
            this.path = path;
            this.filename = filename;
            this.title = title;
        }

        /// <summary> 下载文件的Url  </summary>
        /// <value> 下载文件的Url  </value>
        public string Url
        {
            get { return url; }
        }

        /// <summary> 下载文件的Path </summary>
        /// <value> 下载保存文件的路径 </value>
        public string Path
        {
            get { return path; }
        }

        /// <summary> 下载文件的Filename </summary>
        /// <value> 下载保存文件的文件名 </value>
        public string Filename
        {
            get { return filename; }
        }

        /// <summary> 下载文件的Tiitle </summary>
        /// <value> 下载保存文件的标题  </value>
        public string Title
        {
            get { return title; }
        }
    }
}
