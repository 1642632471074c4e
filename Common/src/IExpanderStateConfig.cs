/*
 * Holds an expanded flag that can be read, changed and saved.
 */
namespace Common
{
    public interface IExpanderStateConfig
    {
        bool IsExpanded { get; set; }

        void Save();
    }
}
