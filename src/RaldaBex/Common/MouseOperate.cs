/*
 * Names the mouse actions a control can report, as plain enum values.
 */
namespace RaldaBex.Common
{
    /// <summary>
    /// 鼠标状态
    /// </summary>
    public enum MouseOperate
    {
        Move,
        Down,
        Up,
        Leave,
    }
}
