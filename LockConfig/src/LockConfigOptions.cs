/*
 * Carries the pack identity and lock choices to LockConfigHelper.LockConfig. A null MaxBb or
 * MaxBuyIn means no hand option is added.
 */
namespace LockConfig
{
    public class LockConfigOptions
    {
        public string PackId;
        public string PackName;
        public double? MaxBb;
        public double? MaxBuyIn;
        public bool HideHudsPopupsInEditor;
        public bool HideFiltersInEditor;
        public bool HideDisplayOptionsInHudEditor;
        public bool HideAutoDescriptions;
        public bool HideExpressionStatsInEditor { get { return HideFiltersInEditor; } }
        public bool RemoveIfNotPurchased;
    }
}
