/*
 * Asks the implementer to add a table of the given column and row counts.
 */
namespace ZenreVex.PopupHudEditor
{
    public interface IAddTable
    {
        void AddTable(int columns, int rows);
    }
}
