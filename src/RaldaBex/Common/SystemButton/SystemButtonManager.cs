using System;
using System.Drawing;
using System.Windows.Forms;
using RaldaBex.Properties;

namespace RaldaBex.Common.SystemButton
{
    /// <summary>
    /// 系统按钮管理：关闭、最大化/还原、最小化、主菜单、更换皮肤
    /// 按钮画在窗体上，从右往左排：0 关闭，1 最大化，2 最小化，3 主菜单，4 皮肤
    /// </summary>
    public class SystemButtonManager : IDisposable
    {
        public delegate void CloseButtonEventHandler();
        public delegate void SettingButtonEventHandler(object sender);
        public delegate void SkinButtonEventHandler();

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public event CloseButtonEventHandler CloseEvent;
        /// <summary>
        /// 主菜单按钮，sender 为该按钮
        /// </summary>
        public event SettingButtonEventHandler SettingEvent;
        /// <summary>
        /// 更换皮肤按钮
        /// </summary>
        public event SkinButtonEventHandler SkinEvent;

        private Form _owner;
        private SystemButton[] _systemButtonArray = new SystemButton[5];
        private ToolTip _toolTip = new ToolTip();
        private SystemButton _tipButton;   //当前显示提示的按钮
        private bool _clicking = false;    //按钮动作进行中（可能弹出模态对话框），不显示提示

        public SystemButtonManager(Form owner)
        {
            _owner = owner;
            InitSystemButtons();
            LayoutSystemButtons();
        }

        public SystemButton[] SystemButtonArray
        {
            get { return _systemButtonArray; }
        }

        #region 初始化

        private void InitSystemButtons()
        {
            //关闭
            SystemButton closeButton = new SystemButton();
            closeButton.NormalImg = Resources.close_normal;
            closeButton.HighLightImg = Resources.close_highlight;
            closeButton.PressedImg = Resources.close_press;
            closeButton.ToolTip = "关闭";
            closeButton.OnMouseDownEvent += new MouseDownEventHandler(CloseButton_OnMouseDownEvent);
            _systemButtonArray[0] = closeButton;

            //最大化/还原
            SystemButton maxButton = new SystemButton();
            if (_owner.WindowState == FormWindowState.Maximized)
            {
                maxButton.NormalImg = Resources.restore_normal;
                maxButton.HighLightImg = Resources.restore_highlight;
                maxButton.PressedImg = Resources.restore_press;
                maxButton.ToolTip = "还原";
            }
            else
            {
                maxButton.NormalImg = Resources.max_normal;
                maxButton.HighLightImg = Resources.max_highlight;
                maxButton.PressedImg = Resources.max_press;
                maxButton.ToolTip = "最大化";
            }
            maxButton.OnMouseDownEvent += new MouseDownEventHandler(MaxButton_OnMouseDownEvent);
            _systemButtonArray[1] = maxButton;

            //最小化
            SystemButton minButton = new SystemButton();
            minButton.NormalImg = Resources.min_normal;
            minButton.HighLightImg = Resources.min_highlight;
            minButton.PressedImg = Resources.min_press;
            minButton.ToolTip = "最小化";
            minButton.OnMouseDownEvent += new MouseDownEventHandler(MinButton_OnMouseDownEvent);
            _systemButtonArray[2] = minButton;

            //主菜单
            SystemButton settingButton = new SystemButton();
            settingButton.NormalImg = Resources.setting_normal;
            settingButton.HighLightImg = Resources.setting_highlight;
            settingButton.PressedImg = Resources.setting_press;
            settingButton.ToolTip = "主菜单";
            settingButton.OnMouseDownEvent += new MouseDownEventHandler(SettingButton_OnMouseDownEvent);
            _systemButtonArray[3] = settingButton;

            //更换皮肤
            SystemButton skinButton = new SystemButton();
            skinButton.NormalImg = Resources.skin_normal;
            skinButton.HighLightImg = Resources.skin_highlight;
            skinButton.PressedImg = Resources.skin_press;
            skinButton.ToolTip = "更换皮肤";
            skinButton.OnMouseDownEvent += new MouseDownEventHandler(SkinButton_OnMouseDownEvent);
            _systemButtonArray[4] = skinButton;
        }

        /// <summary>
        /// 按窗体宽度从右往左排好按钮；之后窗体大小变化时由窗体的 OnSizeChanged 重新排
        /// </summary>
        private void LayoutSystemButtons()
        {
            int right = _owner.Width;
            foreach (SystemButton button in _systemButtonArray)
            {
                Size size = button.NormalImg.Size;
                button.LocationRect = new Rectangle(right - size.Width, -1, size.Width, size.Height);
                right = button.LocationRect.X;
            }
        }

        #endregion

        #region 按钮动作

        private void CloseButton_OnMouseDownEvent()
        {
            if (CloseEvent != null)
            {
                CloseEvent();
            }
        }

        private void MaxButton_OnMouseDownEvent()
        {
            if (_owner.WindowState == FormWindowState.Maximized)
            {
                _owner.WindowState = FormWindowState.Normal;
            }
            else
            {
                _owner.WindowState = FormWindowState.Maximized;
            }
        }

        private void MinButton_OnMouseDownEvent()
        {
            _owner.WindowState = FormWindowState.Minimized;
        }

        private void SettingButton_OnMouseDownEvent()
        {
            if (SettingEvent != null)
            {
                SettingEvent(_systemButtonArray[3]);
            }
        }

        private void SkinButton_OnMouseDownEvent()
        {
            if (SkinEvent != null)
            {
                SkinEvent();
            }
        }

        #endregion

        #region 鼠标处理

        /// <summary>
        /// 处理窗体上的鼠标操作：更新按钮状态、重绘、提示，在按下的按钮上松开时触发按钮
        /// </summary>
        /// <param name="mousePoint">鼠标位置（窗体坐标）</param>
        /// <param name="operate">鼠标操作</param>
        public void ProcessMouseOperate(Point mousePoint, MouseOperate operate)
        {
            SystemButton clickButton = null;
            SystemButton hoverButton = null;

            foreach (SystemButton button in _systemButtonArray)
            {
                if (button.LocationRect.IsEmpty)
                {
                    continue;
                }
                bool inButton = button.LocationRect.Contains(mousePoint);
                ButtonStatus oldState = button.State;

                switch (operate)
                {
                    case MouseOperate.Move:
                        if (inButton)
                        {
                            if (button.State == ButtonStatus.Normal)
                                button.State = ButtonStatus.HighLight;
                            else if (button.State == ButtonStatus.PressedLeave)
                                button.State = ButtonStatus.Pressed;
                        }
                        else
                        {
                            if (button.State == ButtonStatus.HighLight)
                                button.State = ButtonStatus.Normal;
                            else if (button.State == ButtonStatus.Pressed)
                                button.State = ButtonStatus.PressedLeave;
                        }
                        break;
                    case MouseOperate.Down:
                        button.State = inButton ? ButtonStatus.Pressed : ButtonStatus.Normal;
                        break;
                    case MouseOperate.Up:
                        if (inButton && button.State == ButtonStatus.Pressed)
                        {
                            clickButton = button;
                        }
                        button.State = inButton ? ButtonStatus.HighLight : ButtonStatus.Normal;
                        break;
                    case MouseOperate.Leave:
                        button.State = ButtonStatus.Normal;
                        break;
                }

                if (button.State == ButtonStatus.HighLight)
                {
                    hoverButton = button;
                }
                if (oldState != button.State)
                {
                    Invalidate(button.LocationRect);
                }
            }

            ShowToolTip(hoverButton);

            if (clickButton != null)
            {
                //按钮动作可能弹出对话框或改变窗口状态，先复位
                clickButton.State = ButtonStatus.Normal;
                Invalidate(clickButton.LocationRect);
                ShowToolTip(null);
                _clicking = true;
                try
                {
                    clickButton.OnMouseDown();
                }
                finally
                {
                    _clicking = false;
                }
            }
        }

        /// <summary>
        /// 重绘按钮区域；按钮画在窗体上，上面盖着的子控件（标签栏）也要重绘
        /// </summary>
        private void Invalidate(Rectangle rect)
        {
            if (!_owner.IsDisposed)
            {
                _owner.Invalidate(rect, true);
            }
        }

        /// <summary>
        /// 显示按钮提示，button 为 null 时隐藏
        /// </summary>
        private void ShowToolTip(SystemButton button)
        {
            if (_clicking || button == _tipButton)
            {
                return;
            }
            _tipButton = button;
            if (_owner.IsDisposed)
            {
                return;
            }
            if (button == null)
            {
                _toolTip.Hide(_owner);
            }
            else
            {
                //显示在按钮下方，不挡住鼠标
                _toolTip.Show(button.ToolTip, _owner, button.LocationRect.X, button.LocationRect.Bottom + 4, 3000);
            }
        }

        #endregion

        /// <summary>
        /// 绘制系统按钮
        /// </summary>
        public void DrawSystemButtons(Graphics g)
        {
            foreach (SystemButton button in _systemButtonArray)
            {
                if (button.LocationRect.IsEmpty)
                {
                    continue;
                }
                Image img;
                switch (button.State)
                {
                    case ButtonStatus.HighLight:
                        img = button.HighLightImg;
                        break;
                    case ButtonStatus.Pressed:
                        img = button.PressedImg;
                        break;
                    default:
                        img = button.NormalImg;
                        break;
                }
                if (img != null)
                {
                    g.DrawImage(img, button.LocationRect);
                }
            }
        }

        public void Dispose()
        {
            _toolTip.Dispose();
            CloseEvent = null;
            SettingEvent = null;
            SkinEvent = null;
        }
    }
}
