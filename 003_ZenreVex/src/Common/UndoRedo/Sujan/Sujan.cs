// The recovered code imports the undo/redo types both as ZenreVex.Common.UndoRedo.Zenmenia and as
// ZenreVex.Common.UndoRedo.Sujan (ConfigPreflopDiagramViewModel names them in full as Zenmenia).
// They are written once, in Zenmenia; this file keeps Sujan as a namespace that can be imported and
// makes the Zenmenia types visible to every file, so the files importing Sujan find them too.
global using ZenreVex.Common.UndoRedo.Zenmenia;

namespace ZenreVex.Common.UndoRedo.Sujan
{
}
