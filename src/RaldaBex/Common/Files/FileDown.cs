/*
 * Downloads one file over HTTP on a worker thread, resuming from a byte count passed through
 * FileDownManage.AddUpDownItem. The constructor asks the server for the content length and takes
 * the count AddUpDownItem returns as the starting offset. DownStart then starts a one-second
 * Windows Forms timer and the worker, and DownStop sets a flag the worker checks after each read.
 * The worker requests the remaining range, writes it at that offset, and passes the running count
 * back to AddUpDownItem when it stops, finishes or fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using RaldaBex.Common.CustomData;
using RaldaBex.Common.HttpManager;
using RaldaBex.Source.MyControl;


namespace RaldaBex.Common.Files
{
    public class FileDown
    {
        private string url;						//保存下载地址
        private string filename;				//保存文件名
        private string title;					//下栽的游戏名称
        private long filesize;					//保存下载文件的长度
        private string path;					//保存下载保存的路径
        private bool End;						//保存下载结束了吗
        private Thread ths;						//保存子线程
        private DownloadItem DnItem;			//用于线程更新
        /// <summary>
        /// Bytes already written: both the offset the worker resumes from and the running count it
        /// reports.
        /// </summary>
        private long totalDownloadedByte = 0;	//已下栽的流量
        private System.Windows.Forms.Timer timer;	//更新进度的定时器，1秒一次
        private string DownInffilename = "";
        public FileDown(string url, string path, string filename, string title, DownloadItem DnItem) //获得下载文件相关信息
        {//获取下载的文件数据
            this.url = url;
            this.path = path;
            this.filename = filename;
            // Keeps the text before the first ".a", so "game.apk" gives "game". The filename must
            // contain ".a", since otherwise IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            this.DownInffilename = filename.Substring(0, filename.IndexOf(".a"));
            this.title = title;
            this.DnItem = DnItem;
            // A full request made only to read ContentLength; it blocks the caller and throws
            // WebException on failure. ContentLength is -1 when the server sends no length.
            HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);//创建新的
            HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();//获取资源
            long lt = myResponse.ContentLength;//获取资源大小
            myResponse.Close();
            this.filesize = lt;
            //插入或更新数据库
            totalDownloadedByte = FileDownManage.AddUpDownItem(AllGlobalData.AppPath, url, filename, title, totalDownloadedByte, filesize);
            this.UpProgressBar(new Object(), new EventArgs());//更新进度条
        }
        private void UpProgressBar(Object Sender, EventArgs e)
        {
            // Converts bytes to megabytes: 1,572,864 / 1,048,576 = 1.5.
            double size = 1048576;//1024*1024
            double ddownloadedByte = Convert.ToDouble(totalDownloadedByte / size);//将下载的文件数换为M字节,方便显示
            double downByte = Convert.ToDouble(filesize / size);//将总文件长度从字节转换为M
        }
        /// <summary>
        /// timer exists only after DownStart, so DownStop must follow it. The worker notices End
        /// only after its current read returns, and that last block is neither written nor counted.
        /// </summary>
        public void DownStop()//线程中止的方法
        {
            End = true;
            timer.Dispose();	//释放定时器
        }
        public void DownStart()//线程开始的方法
        {
            // A Windows Forms timer raises Tick through the message loop of the thread that
            // creates it, so DownStart belongs on a thread that runs one.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;												//1秒
            timer.Tick += new System.EventHandler(this.UpProgressBar);		//注册事件
            timer.Enabled = true;
            this.End = false;
            ths = new System.Threading.Thread(new ThreadStart(this.DownloadFile));
            ths.Start();
        }
        private void DownloadFile()//这是文件下载，涉及到断点续下
        {
            Stream streamer = null;
            Stream stream = null;
            try
            {
                long fromPosition = totalDownloadedByte;//断点下栽的Position
                // The main file is reopened only when both it and its ".temp" marker exist;
                // otherwise the ".temp" file is opened, or created when missing, and writing goes
                // to it, so bytes saved there by an earlier run are kept.
                if (File.Exists(this.path + filename) && File.Exists(this.path + filename + ".temp"))
                {
                    streamer = new FileStream(this.path + filename, FileMode.Open, FileAccess.ReadWrite);
                }
                else
                {
                    streamer = new FileStream(this.path + filename + ".temp", FileMode.OpenOrCreate, FileAccess.ReadWrite);
                }
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);//和上面有相同，只是继续下载数据。
                // Sends Range: bytes=fromPosition-filesize. HTTP ranges are inclusive, so a
                // 1000-byte file resumed at 400 asks for bytes 400 to 1000.
                myRequest.AddRange(fromPosition, filesize);
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                long totalDownloadedByteCache = myResponse.ContentLength;
                stream = myResponse.GetResponseStream();
                totalDownloadedByte = fromPosition;
                byte[] b = new byte[4096];
                int i = stream.Read(b, 0, b.Length);//读入数据
                // Resumed bytes are written after those already on disk, overwriting anything past
                // the offset.
                streamer.Seek(fromPosition, SeekOrigin.Begin);
                while (i > 0)//如果文件没有下栽完
                {

                    this.totalDownloadedByte = i + this.totalDownloadedByte;
                    streamer.Write(b, 0, i);
                    i = stream.Read(b, 0, b.Length);
                    if (End)
                    {//如果用户中止下栽
                        FileDownManage.AddUpDownItem(AllGlobalData.AppPath, url, filename, title, totalDownloadedByte, filesize);
                        break;
                    }
                    // Finished once the count reaches the reported size. return skips the save
                    // after the try block, so this branch saves its own record.
                    if (this.totalDownloadedByte >= this.filesize)
                    {//如果已经下载完毕
                        stream.Close();
                        streamer.Close();
                        FileDownManage.AddUpDownItem(AllGlobalData.AppPath, url, filename, title, totalDownloadedByte, filesize);
                        return;
                    }
                }
                // Reached when the response ends or after a stop; the record is saved here and
                // once more after the try block.
                stream.Close();
                streamer.Close();
                FileDownManage.AddUpDownItem(AllGlobalData.AppPath, url, filename, title, totalDownloadedByte, filesize);
            }
            catch(Exception e)
            {
                // Any network or file error is only logged; the streams are closed and the record
                // is still saved below with the bytes counted so far.
                HttpTool.SubmitLog(HttpTool.GetMethodInfo()+e.ToString());
                if (stream != null) stream.Close();
                if (streamer != null) streamer.Close();
            }
            //保存下载记录
            FileDownManage.AddUpDownItem(AllGlobalData.AppPath, url, filename, title, totalDownloadedByte, filesize);
        }
    }
}
