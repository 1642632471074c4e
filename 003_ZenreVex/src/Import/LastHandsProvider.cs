namespace ZenreVex.Import
{
    public class LastHandsProvider : ILastHandsProvider
    {
    }
}
