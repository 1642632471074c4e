/*
 * Names the three kinds a dynamic message can take.
 */
namespace ZenreVex.Hud
{
    public enum DynamicMessageTypes
    {
        StartHand,
        Action,
        Deal
    }
}
