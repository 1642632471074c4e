// Callers import the undo/redo types both as ZenreVex.Common.UndoRedo.Zenmenia and as
// ZenreVex.Common.UndoRedo.Sujan. They are written once, in Zenmenia; Sujan stays a namespace that
// can be imported, and the global using makes the Zenmenia types visible to the files importing it.
global using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common.UndoRedo.Sujan
{
}
