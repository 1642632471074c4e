using System;
using Common;

namespace ZenreVex.Common
{
    /// <summary>
    /// Holds the colour chosen in a colour picker, as a colour string such as "#FF656565" or
    /// "White".
    /// </summary>
    public class ColorPickerViewModel : ObservableObject
    {
        private string _selectedColor;

        /// <summary>
        /// Raised with the new colour whenever SelectedColor changes to a different value.
        /// </summary>
        public event Action<string> SelectedColorChanged;

        public ColorPickerViewModel(string selectedColor)
        {
            _selectedColor = selectedColor;
        }

        public string SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor == value) return;

                _selectedColor = value;
                RaisePropertyChanged(nameof(SelectedColor));
                SelectedColorChanged?.Invoke(value);
            }
        }
    }
}
