using ZenreVex.DataModel;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Tells which hands count as big pots won or lost.
    /// </summary>
    public interface IBigPotPolicy
    {
        bool IsBigWin(ReportHandData reportHandData);

        bool IsBigLoss(ReportHandData reportHandData);
    }
}
