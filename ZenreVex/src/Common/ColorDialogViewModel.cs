/*
 * Keeps a selected color string as the dialog's model, exchanged through SetModel and GetModel.
 */
using System;
using Common;

namespace ZenreVex.Common
{
	public class ColorDialogViewModel : ViewModelBase<string>
	{
		public event EventHandler<SingleValueEventArgs<string>> SelectedColorChanged;

		public ColorDialogViewModel( string model )
			: base( model, true )
		{
			// An empty handler lets the setter raise without a null check.
			SelectedColorChanged = delegate { };
		}

		public override void SetModel( string model )
		{
			SelectedColor = model;
		}

		public override string GetModel( string model )
		{
			return SelectedColor;
		}

		public string SelectedColor
		{
			get { return _selectedColor; }
			set
			{
				var changed = _selectedColor != value;
				_selectedColor = value;

				// Only a different value raises SelectedColorChanged; PropertyChanged is raised on
				// every set.
				if ( changed )
				{
					SelectedColorChanged( this, new SingleValueEventArgs<string>( value ) );
				}
				RaisePropertyChanged( "SelectedColor" );
			}
		}

		private string _selectedColor;
	}
}
