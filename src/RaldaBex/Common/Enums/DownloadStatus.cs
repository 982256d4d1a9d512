namespace RaldaBex.Common.Enums
{
    /// <summary>
    /// 文件下载状态枚举
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 下载完成
        /// </summary>
        Complete=0,
        /// <summary>
        /// 下载失败
        /// </summary>
        Failure=1,
        /// <summary>
        /// 已删除
        /// </summary>
        Delete=2,
        /// <summary>
        /// 下载中
        /// </summary>
        Downloading=3,
        /// <summary>
        /// 暂停中
        /// </summary>
        Pause=4
    }
}
