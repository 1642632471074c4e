/*
 * Mirrors ConfigStatsPopupGeneral as properties that raise change notifications for a settings
 * view. SetModel copies the four model fields into the properties, the bindings edit them, and
 * GetModel copies them back into the supplied model and returns it. CloseOnLeftClick is bindable
 * too, but neither SetModel nor GetModel touches it, so its value is not loaded from or saved to
 * the model.
 */
using System.Runtime.CompilerServices;
using Common;

namespace ZenreVex.Config
{
    public class ConfigStatsPopupGeneralViewModel : ConfigViewModelBase<ConfigStatsPopupGeneral>
    {
        private bool _openAssignedPopupOnMouseClick;
        private int _statsPopupOnHoverDelayInPopup;
        private int _statsPopupOnHoverDelayInHud;
        private bool _hideDefaultPopupIfAssigned;
        private bool _closeOnLeftClick;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigStatsPopupGeneral model)
        {
            // Each assignment goes through the property setter, so every copied value raises a
            // PropertyChanged notification.
            OpenAssignedPopupOnMouseClick = model.OpenAssignedPopupOnMouseClick;
            StatsPopupOnHoverDelayInHud = model.StatsPopupOnHoverDelayInHud;
            StatsPopupOnHoverDelayInPopup = model.StatsPopupOnHoverDelayInPopup;
            HideDefaultPopupIfAssigned = model.HideDefaultPopupIfAssigned;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigStatsPopupGeneral GetModel(ConfigStatsPopupGeneral model)
        {
            // Fields are written into the passed instance, which is also the return value. Nothing
            // is validated, so negative delays pass through unchanged.
            model.OpenAssignedPopupOnMouseClick = OpenAssignedPopupOnMouseClick;
            model.StatsPopupOnHoverDelayInHud = StatsPopupOnHoverDelayInHud;
            model.StatsPopupOnHoverDelayInPopup = StatsPopupOnHoverDelayInPopup;
            model.HideDefaultPopupIfAssigned = HideDefaultPopupIfAssigned;

            return model;
        }

        public bool OpenAssignedPopupOnMouseClick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _openAssignedPopupOnMouseClick; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _openAssignedPopupOnMouseClick = value;
                RaisePropertyChanged(()=> OpenAssignedPopupOnMouseClick);
            }
        }

        /// <summary>
        /// Once saved to the shared instance, this value is what ConfigStatsPopupGeneral.HoverDelay
        /// returns when isHud is false.
        /// </summary>
        public int StatsPopupOnHoverDelayInPopup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _statsPopupOnHoverDelayInPopup; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _statsPopupOnHoverDelayInPopup = value;
                RaisePropertyChanged(()=> StatsPopupOnHoverDelayInPopup);
            }
        }

        /// <summary>
        /// Once saved, this value is what ConfigStatsPopupGeneral.HoverDelay returns when isHud is
        /// true.
        /// </summary>
        public int StatsPopupOnHoverDelayInHud
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _statsPopupOnHoverDelayInHud; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _statsPopupOnHoverDelayInHud = value;
                RaisePropertyChanged(()=> StatsPopupOnHoverDelayInHud);
            }
        }

        public bool HideDefaultPopupIfAssigned
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _hideDefaultPopupIfAssigned; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _hideDefaultPopupIfAssigned = value;
                RaisePropertyChanged(()=> HideDefaultPopupIfAssigned);
            }
        }

        /// <summary>
        /// Setting this raises PropertyChanged like the other properties, but the value lives only
        /// in this view model and is lost when the view model is discarded.
        /// </summary>
        public bool CloseOnLeftClick
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _closeOnLeftClick; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _closeOnLeftClick = value;
                RaisePropertyChanged(()=> CloseOnLeftClick);
            }
        }

    }
}
