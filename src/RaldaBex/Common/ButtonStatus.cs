namespace RaldaBex.Common
{
    /// <summary>
    /// 按钮状态
    /// </summary>
    public enum ButtonStatus
    {
        /// <summary>
        /// Values run 0 to 3 in this order, so reordering changes stored numbers.
        /// </summary>
        Normal,     //正常
        HighLight,  //选中高亮
        Pressed,    //按下
        PressedLeave    //按下离开
    }
}
