using System.Collections.Generic;
using System.Text;

namespace ZenreVex.DataView.Services
{
    /// <summary>
    /// Writes a weighted preflop range as text a solver reads.
    /// </summary>
    public interface ISolverExporter
    {
        StringBuilder Export(IEnumerable<WeightedPreflopCell> cells);
    }
}
