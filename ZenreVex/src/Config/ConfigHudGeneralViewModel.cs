/*
 * Maps ConfigHudGeneral's HUD layout and behaviour options to bindable properties and back.
 * SetModel copies each model value into a property whose setter raises a change notification.
 * GetModel writes the values into the given model and returns it. The two stat gaps are the only
 * values changed on the way out, where they are raised to fixed minimums. The minimum scale ratio
 * is stored under a different name in the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Hud;

namespace ZenreVex.Config
{
    public class ConfigHudGeneralViewModel : ConfigViewModelBase<ConfigHudGeneral>
    {
        /// <summary>
        /// Holds the selectable minimum scale ratios. Neither SetModel nor GetModel touches it and
        /// its setter raises no change notification, so whoever builds the view must assign it.
        /// </summary>
        List<double> availableMinScaleRatios;
        public List<double> AvailableMinScaleRatios { get { return availableMinScaleRatios; } set { availableMinScaleRatios = value; } }

        public ConfigHudGeneralViewModel(ConfigHudGeneral model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigHudGeneral model)
        {
            HudAreaGapX = model.HudAreaGapX;
            HudAreaGapY = model.HudAreaGapY;
            HideHudIfFolded = model.HideHudIfFolded;
            IsHudLocked = model.IsHudLocked;
            CustomGapBetweenStats = model.CustomGapBetweenStats;
            GapBetweenStatsY = model.GapBetweenStatsY;
            GapBetweenStatsX = model.GapBetweenStatsX;
            HideHudIfHeroFolded = model.HideHudIfHeroFolded;
            EnableHudScaling = model.EnableHudScaling;
            EnableHudBasedOnConvertedHh = model.EnableHudBasedOnConvertedHh;
            UpdateHudOnlyOnHerosAction = model.UpdateHudOnlyOnHerosAction;
            // The model calls this value MinHudScaleRatio.
            MinScaleRatio = model.MinHudScaleRatio;
            ShowLastShowdown = model.ShowLastShowdown;
        }

        public override ConfigHudGeneral GetModel(ConfigHudGeneral model)
        {
            model.HudAreaGapX = HudAreaGapX;
            model.HudAreaGapY = HudAreaGapY;
            model.HideHudIfFolded = HideHudIfFolded;
            model.IsHudLocked = IsHudLocked;
            model.CustomGapBetweenStats = CustomGapBetweenStats;
            // Gaps are clamped only when saving: Y below 3 becomes 3 and X below 1 becomes 1. For
            // example, Y 0.5 and X 0 save as 3 and 1, and Y 4 saves unchanged. The view model
            // keeps the unclamped value until the next SetModel.
            model.GapBetweenStatsY = Math.Max(GapBetweenStatsY, 3d);
            model.GapBetweenStatsX = Math.Max(GapBetweenStatsX, 1d);
            model.HideHudIfHeroFolded = HideHudIfHeroFolded;
            model.EnableHudScaling = EnableHudScaling;
            model.EnableHudBasedOnConvertedHh = EnableHudBasedOnConvertedHh;
            model.UpdateHudOnlyOnHerosAction = UpdateHudOnlyOnHerosAction;
            model.MinHudScaleRatio = MinScaleRatio;
            model.ShowLastShowdown = ShowLastShowdown;

            return model;
        }

        double hudAreaGapX;
        public double HudAreaGapX
        {
            get { return hudAreaGapX; }
            set { hudAreaGapX = value; RaisePropertyChanged(); }
        }

        double hudAreaGapY;
        public double HudAreaGapY
        {
            get { return hudAreaGapY; }
            set { hudAreaGapY = value; RaisePropertyChanged(); }
        }

        bool hideHudIfFolded;
        public bool HideHudIfFolded
        {
            get { return hideHudIfFolded; }
            set { hideHudIfFolded = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Backing field for IsHudLocked; its name puts the words in a different order from the
        /// property.
        /// </summary>
        bool hudIsLocked;
        public bool IsHudLocked
        {
            get { return hudIsLocked; }
            set { hudIsLocked = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// GetModel clamps both gaps whether or not this flag is set.
        /// </summary>
        bool customGapBetweenStats;
        public bool CustomGapBetweenStats
        {
            get { return customGapBetweenStats; }
            set { customGapBetweenStats = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Stored as entered; the minimum of 1 is applied only in GetModel.
        /// </summary>
        double gapBetweenStatsX;
        public double GapBetweenStatsX
        {
            get { return gapBetweenStatsX; }
            set { gapBetweenStatsX = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Stored as entered; the minimum of 3 is applied only in GetModel.
        /// </summary>
        double gapBetweenStatsY;
        public double GapBetweenStatsY
        {
            get { return gapBetweenStatsY; }
            set { gapBetweenStatsY = value; RaisePropertyChanged(); }
        }

        bool hideHudIfHeroFolded;
        public bool HideHudIfHeroFolded
        {
            get { return hideHudIfHeroFolded; }
            set { hideHudIfHeroFolded = value; RaisePropertyChanged(); }
        }

        bool enableHudScaling;
        public bool EnableHudScaling
        {
            get { return enableHudScaling; }
            set { enableHudScaling = value; RaisePropertyChanged(); }
        }
		bool enableHudBasedOnConvertedHh;
		public bool EnableHudBasedOnConvertedHh
        {
            get { return enableHudBasedOnConvertedHh; }
            set { enableHudBasedOnConvertedHh = value; RaisePropertyChanged(); }
        } 
        bool updateHudOnlyOnHerosAction;
        public bool UpdateHudOnlyOnHerosAction
        {
            get { return updateHudOnlyOnHerosAction; }
            set { updateHudOnlyOnHerosAction = value; RaisePropertyChanged(); }
        }

        /// <summary>
        /// Saved as ConfigHudGeneral.MinHudScaleRatio.
        /// </summary>
        double minScaleRatio;
        public double MinScaleRatio
        {
            get { return minScaleRatio; }
            set { minScaleRatio = value; RaisePropertyChanged(); }
        }

        bool showLastShowdown;
        public bool ShowLastShowdown
        {
            get { return showLastShowdown; }
            set { showLastShowdown = value; RaisePropertyChanged(); }
        }
    }
}
