/*
 * Holds editable copies of the notes display settings: two font sizes and five colors, with each
 * color wrapped in a ColorPickerViewModel. SetModel loads these values from a ConfigNotes and
 * GetModel writes them back. The constructor passes the model, the setModel flag and the parent on
 * to the base class. Each editable property raises a change notification when it is assigned, so
 * bound controls refresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Common;

using ZenreVex.Common;
using ZenreVex.DataView;

namespace ZenreVex.Config
{
    public class ConfigNotesViewModel : ConfigViewModelBase<ConfigNotes>
    {
        public ConfigNotesViewModel(ConfigNotes model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Unlike the other properties, this setter raises no change notification, so a list
        /// assigned after the view has bound to it will not show up; fill or assign it before
        /// binding.
        /// </summary>
        List<Double> availableFontSizes;
        public List<Double> AvailableFontSizes
        {
            get { return availableFontSizes; }
            set { availableFontSizes = value; }
        }

        double notesFontSize;
        public double NotesFontSize
        {
            get { return notesFontSize; }
            set
            {
                notesFontSize = value;
                RaisePropertyChanged("NotesFontSize");
            }
        }

        ColorPickerViewModel notesForeground;
        public ColorPickerViewModel NotesForeground
        {
            get { return notesForeground; }
            set
            {
                notesForeground = value;
                RaisePropertyChanged("NotesForeground");
            }
        }

        double dateFontSize;
        public double DateFontSize
        {
            get { return dateFontSize; }
            set
            {
                dateFontSize = value;
                RaisePropertyChanged("DateFontSize");
            }
        }

        ColorPickerViewModel dateForeground;
        public ColorPickerViewModel DateForeground
        {
            get { return dateForeground; }
            set
            {
                dateForeground = value;
                RaisePropertyChanged("DateForeground");
            }
        }

        ColorPickerViewModel background;
        public ColorPickerViewModel Background
        {
            get { return background; }
            set
            {
                background = value;
                RaisePropertyChanged("Background");
            }
        }

        ColorPickerViewModel separatorBrush;
        public ColorPickerViewModel SeparatorBrush
        {
            get { return separatorBrush; }
            set
            {
                separatorBrush = value;
                RaisePropertyChanged("SeparatorBrush");
            }
        }

        ColorPickerViewModel statNoteMarkerBrush;
        public ColorPickerViewModel StatNoteMarkerBrush
        {
            get { return statNoteMarkerBrush; }
            set
            {
                statNoteMarkerBrush = value;
                RaisePropertyChanged("StatNoteMarkerBrush");
            }
        }

        /// <summary>
        /// SetModel does not load Preview and GetModel does not write it, so it carries no saved
        /// setting.
        /// </summary>
        FrameworkElement preview;
        public FrameworkElement Preview
        {
            get { return preview; }
            set
            {
                preview = value;
                RaisePropertyChanged("Preview");
            }
        }

        /// <summary>
        /// Every value is assigned through its property setter, so each one raises its
        /// notification. Each call replaces all five color pickers with new instances built from
        /// the model's colors, and the notifications rebind any views that were attached to the old
        /// pickers.
        /// </summary>
        public override void SetModel(ConfigNotes model)
        {
            NotesFontSize = model.NotesFontSize;
            NotesForeground = new ColorPickerViewModel(model.NotesForeground);
            DateFontSize = model.DateFontSize;
            DateForeground = new ColorPickerViewModel(model.DateForeground);
            Background = new ColorPickerViewModel(model.Background);
            SeparatorBrush = new ColorPickerViewModel(model.SeparatorBrush);
            StatNoteMarkerBrush = new ColorPickerViewModel(model.StatNoteMarkerBrush);
        }

        /// <summary>
        /// Fills the supplied instance instead of creating a new one, and returns it. Colors are
        /// read from each picker's SelectedColor, so all five pickers must already exist; calling
        /// this before SetModel has created them throws a NullReferenceException. Font sizes are
        /// copied without any range checks.
        /// </summary>
        public override ConfigNotes GetModel(ConfigNotes model)
        {            
            model.NotesFontSize = NotesFontSize;
            model.NotesForeground = NotesForeground.SelectedColor;
            model.DateFontSize = DateFontSize;
            model.DateForeground = DateForeground.SelectedColor;
            model.Background = Background.SelectedColor;
            model.SeparatorBrush = SeparatorBrush.SelectedColor;
            model.StatNoteMarkerBrush = StatNoteMarkerBrush.SelectedColor;
            return model;
        }                
    }
}
