/*
 * Declares a parameterless void callback type for mouse-down notifications.
 */
namespace RaldaBex.Common.SystemButton
{
   public delegate void MouseDownEventHandler();
}
