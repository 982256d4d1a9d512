/*
 * Win32 class-style and window-style bit values, plus the kinds of mouse event and the visual
 * states of a button.
 */
namespace RaldaBex.Common.Enums
{
    /// <summary>
    /// 窗口样式枚举
    /// </summary>
    public enum ClassStyle
    { CS_DropSHADOW = 0x00020000/*通过设置这个值来开启边框阴影效果*/ }
    /// <summary>
    /// 重绘窗体样式枚举
    /// </summary>
    public enum WindowStyle : uint
    {
        WS_OVERLAPPED = 0,
        /// <summary>
        /// Values from 0x80000000 up exceed int, which is why the enum is based on uint.
        /// </summary>
        WS_POPUP = 0x80000000, //$80000000,  
        WS_CHILD = 0x40000000, //$40000000,  
        WS_MINIMIZE = 0x20000000, //$20000000,  
        WS_VISIBLE = 0x10000000, //$10000000,  
        WS_DISABLED = 0x08000000, //$08000000,  
        WS_CLIPSIBLINGS = 0x04000000,
        WS_CLIPCHILDREN = 0x02000000,
        WS_MAXIMIZE = 0x01000000, //$01000000,  
        WS_CAPTION = 0x00C00000, //$00C00000,   
        WS_BORDER = 0x00800000, //$00800000,   
        WS_DLGFRAME = 0x00400000, //$00400000,   
        WS_VSCROLL = 0x00200000, //$00200000,   
        WS_HSCROLL = 0x00100000, //$00100000,   
        WS_SYSMENU = 0x00080000, //$00080000,  
        WS_THICKFRAME = 0x00040000, //$00040000,  
        WS_GROUP = 0x00020000, //$00020000,  
        WS_TABSTOP = 0x00010000, //$00010000,  

        /// <summary>
        /// Shares 0x00020000 with WS_GROUP, as WS_MAXIMIZEBOX shares 0x00010000 with WS_TABSTOP. C#
        /// allows duplicate values, so Enum.ToString on either value may return either name.
        /// </summary>
        WS_MINIMIZEBOX = 0x00020000, //$00020000,  
        WS_MAXIMIZEBOX = 0x00010000, //$00010000,  

        WS_TILED = WS_OVERLAPPED,
        WS_ICONIC = WS_MINIMIZE,
        WS_SIZEBOX = WS_THICKFRAME,

        //// Common Window Styles   

        WS_TILEDWINDOW = WS_OVERLAPPEDWINDOW,
        /// <summary>
        /// Bitwise OR: 0x00C00000 | 0x00080000 | 0x00040000 | 0x00020000 | 0x00010000 = 0x00CF0000.
        /// </summary>
        WS_OVERLAPPEDWINDOW = (WS_OVERLAPPED |
                                        WS_CAPTION |
                                        WS_SYSMENU |
                                        WS_THICKFRAME |
                                        WS_MINIMIZEBOX |
                                        WS_MAXIMIZEBOX),


        /// <summary>
        /// 0x80000000 | 0x00800000 | 0x00080000 = 0x80880000.
        /// </summary>
        WS_POPUPWINDOW = (WS_POPUP |
                                        WS_BORDER |
                                        WS_SYSMENU),


        WS_CHILDWINDOW = (WS_CHILD)

    }
    /// <summary>
    /// 鼠标操作(状态机制)
    /// </summary>
    public enum MouseOperate
    {
        Move,
        Down,
        Up,
        Leave,
    }

    /// <summary>
    /// 按钮状态
    /// </summary>
    public enum ButtonStatus
    {
        /// <summary>
        /// Default normal status.
        /// </summary>
        Normal,

        HighLight,

        /// <summary>
        /// Mouse down on the button currently.
        /// </summary>
        Pressed,

        /// <summary>
        /// Mouse down on the button currently, but move out the button.
        /// </summary>
        PressedLeave,
    }


}
