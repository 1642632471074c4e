/*
 * Names four element events: mouse enter and leave, left press, focus loss.
 */
namespace Common
{
    public enum EventToCommandEventTypes
    {
        MouseEnter,
        MouseLeave,
        MouseLeftButtonDown,
        LostFocus
    }
}
