/*
 * Carries the modifier keys, mouse button and source of a selection request, plus a Handled flag.
 */
namespace ZenreVex.Common
{
    public class SelectionInitiatedArgs
    {
        public bool IsShiftPressed;

        public bool IsControlPressed;

        public bool IsRightButtonPressed;

        public ISelectable Source;

        public bool Handled;
    }
}
