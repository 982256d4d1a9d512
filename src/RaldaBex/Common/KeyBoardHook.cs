using System.Windows.Forms;

namespace RaldaBex.Common
{
    /// <summary>
    /// 键盘监听（老板键）
    /// 用程序消息过滤器代替 SetWindowsHookEx：Mono 下没有全局钩子，Windows 和 Mono 都能收到本程序的按键
    /// </summary>
    public class KeyBoardHook : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;   //按住 Alt 时的按键

        private bool _hooked = false;

        /// <summary>
        /// 按键按下，KeyData 带修饰键（如 Keys.Q | Keys.Alt）
        /// </summary>
        public event KeyEventHandler OnKeyDownEvent;

        /// <summary>
        /// 开始监听
        /// </summary>
        public void SetHook()
        {
            if (!_hooked)
            {
                Application.AddMessageFilter(this);
                _hooked = true;
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void UnHook()
        {
            if (_hooked)
            {
                Application.RemoveMessageFilter(this);
                _hooked = false;
            }
        }

        /// <summary>
        /// 只看不拦：按键照常送给窗体
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN || m.Msg == WM_SYSKEYDOWN)
            {
                if (OnKeyDownEvent != null)
                {
                    Keys keyCode = (Keys)(m.WParam.ToInt32()) & Keys.KeyCode;
                    OnKeyDownEvent(this, new KeyEventArgs(keyCode | Control.ModifierKeys));
                }
            }
            return false;
        }
    }
}
