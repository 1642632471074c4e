/*
 * Edits the notes-icon display options. SetModel copies the showdown-only flag and the minimum pot
 * size from a ConfigNotesIcon into bindable properties, and GetModel writes both back unchanged
 * into the given model.
 */
using Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Microsoft.Win32;
using ZenreVex.Common;
using ZenreVex.Database;

namespace ZenreVex.Config
{
    public class ConfigNotesIconViewModel : ConfigViewModelBase<ConfigNotesIcon>
    {
        public ConfigNotesIconViewModel(ConfigNotesIcon model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigNotesIcon model)
        {
            ToShowOnlyWithShowdown = model.ToShowOnlyWithShowdown;
            MinPotSizeToShowInBB = model.MinPotSizeToShowInBB;
        }

        public override ConfigNotesIcon GetModel(ConfigNotesIcon model)
        {
            model.ToShowOnlyWithShowdown = ToShowOnlyWithShowdown;
            // No range check is made, so a zero or negative minimum pot size is saved as it is.
            model.MinPotSizeToShowInBB = MinPotSizeToShowInBB;
            return model;
        }

        private bool toShowOnlyWithShowdown;
        public bool ToShowOnlyWithShowdown { get { return toShowOnlyWithShowdown; } set { toShowOnlyWithShowdown = value; RaisePropertyChanged(); } }

        private double minPotSizeToShowInBB;
        public double MinPotSizeToShowInBB { get { return minPotSizeToShowInBB; } set { minPotSizeToShowInBB = value; RaisePropertyChanged(); } }
    }
}
