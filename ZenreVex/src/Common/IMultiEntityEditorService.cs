namespace ZenreVex.Common
{
    /// <summary>
    /// Opens the editor of one entity type. Registered in Workflow under
    /// IMultiEntityEditorService&lt;T&gt;, one per editable entity type.
    /// </summary>
    public interface IMultiEntityEditorService<T> where T : MultiEntity
    {
        /// <summary>
        /// Edits a saved entity; the changes are kept and saved when the user confirms them.
        /// </summary>
        void ShowEditor(T entity);

        /// <summary>
        /// Edits a copy of entity and gives it back, or null when the user cancels.
        /// </summary>
        T ShowEditorDialog(T entity);
    }
}
