/*
 * Range text formats; GetExporter picks CrevSolverExporter for CardrunnersEV,
 * SimplePostflopExporter otherwise.
 */
namespace ZenreVex.DataView.Services
{
    public enum ExportPreflopRangeFormats
    {
        SimplePostflop,
        CardrunnersEV
    }
}
