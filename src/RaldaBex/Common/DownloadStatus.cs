namespace RaldaBex.Common
{
    /// <summary>
    /// 下载状态
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Values run 0 to 4 in this order, so reordering changes stored numbers.
        /// </summary>
        Complete,      //下载完成
        Failure,    //下载失败
        Delete,     //删除
        Downloading,    //正在下载
        Pause       //暂停
    }
}
