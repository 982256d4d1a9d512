/*
 * Holds a button's state, bounds, normal, highlighted and pressed images and tooltip, for other
 * code to draw and hit-test, and forwards a mouse-down to subscribers.
 */
using System.Drawing;

namespace RaldaBex.Common.SystemButton
{
    /// <summary>
    /// 系统级按钮
    /// </summary>
    public class SystemButton
    {
        public ButtonStatus State
        {
            get;
            set;
        }
        public Rectangle LocationRect
        {
            get;
            set;
        }
        public Image NormalImg
        {
            get;
            set;
        }
        public Image HighLightImg
        {
            get;
            set;
        }
        public Image PressedImg
        {
            get;
            set;
        }
        public string ToolTip
        {
            get;
            set;
        }
        public event MouseDownEventHandler OnMouseDownEvent;
        /// <summary>
        /// Raises OnMouseDownEvent with no arguments; when nothing is subscribed, the null check
        /// makes the call do nothing.
        /// </summary>
        public void OnMouseDown()
        {
            if (OnMouseDownEvent != null)
            {
                OnMouseDownEvent();
            }
        }
    }
}
