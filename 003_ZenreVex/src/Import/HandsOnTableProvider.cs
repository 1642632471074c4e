namespace ZenreVex.Import
{
    public class HandsOnTableProvider : IHandsOnTableProvider
    {
    }
}
