/*
 * Two restriction kinds, None and LeftTop; a default value is None.
 */
namespace Common
{
    public enum MarginRestrictionTypes
    {
        None,
        LeftTop
    }
}
