/*
 * Holds a choice among the nine cells of a three-by-three grid of vertical and horizontal
 * alignments, one bool per cell, and turns any cell change into a VerticalAlignment and
 * HorizontalAlignment pair. Each cell setter raises PropertyChanged, which the class handles
 * itself: when at least one cell is true it raises PreviewAlignmentChanged, recomputes both
 * alignment properties from the cells, then raises AlignmentChanged. The constructor and Align go
 * through SetAlignment, which quietly clears every cell and then sets the single matching one.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.Common
{
	public class AlignmentDialogViewModel : ObservableObject
	{
		/// <summary>
		/// Raised after VerticalAlignment and HorizontalAlignment are updated; the arguments carry
		/// the same pair.
		/// </summary>
		public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> AlignmentChanged;

		/// <summary>
		/// Raised before the two alignment properties are updated, so subscribers see the new pair
		/// in the arguments while the properties still hold the old one.
		/// </summary>
		public event Action<AlignmentDialogViewModel, AlignmentDialogChangedEventArgs> PreviewAlignmentChanged;

		public AlignmentDialogViewModel()
		{
			// This self-subscription is what turns a cell setter into the alignment events.
			PropertyChanged += OnIsAlignmentPropertyChanged;
		}

		/// <summary>
		/// Starts with the cell of the given alignment set; nobody has subscribed to the events yet,
		/// so nothing is reported.
		/// </summary>
		public AlignmentDialogViewModel( VerticalAlignment vertical, HorizontalAlignment horizontal )
			: this()
		{
			SetAlignment( vertical, horizontal );
			// Needed when no cell matches, e.g. Stretch with Left: no setter runs, the handler
			// never runs, and both properties would otherwise keep their default values.
			VerticalAlignment = vertical;
			HorizontalAlignment = horizontal;
		}

		public bool IsTopLeft
		{
			get { return _isTopLeft; }
			set
			{
				_isTopLeft = value;
				RaisePropertyChanged( "IsTopLeft" );
			}
		}

		public bool IsTopCenter
		{
			get { return _isTopCenter; }
			set
			{
				_isTopCenter = value;
				RaisePropertyChanged( "IsTopCenter" );
			}
		}

		public bool IsTopRight
		{
			get { return _isTopRight; }
			set
			{
				_isTopRight = value;
				RaisePropertyChanged( "IsTopRight" );
			}
		}

		public bool IsCenterLeft
		{
			get { return _isCenterLeft; }
			set
			{
				_isCenterLeft = value;
				RaisePropertyChanged( "IsCenterLeft" );
			}
		}

		public bool IsCenterCenter
		{
			get { return _isCenterCenter; }
			set
			{
				_isCenterCenter = value;
				RaisePropertyChanged( "IsCenterCenter" );
			}
		}

		public bool IsCenterRight
		{
			get { return _isCenterRight; }
			set
			{
				_isCenterRight = value;
				RaisePropertyChanged( "IsCenterRight" );
			}
		}

		public bool IsBottomLeft
		{
			get { return _isBottomLeft; }
			set
			{
				_isBottomLeft = value;
				RaisePropertyChanged( "IsBottomLeft" );
			}
		}

		public bool IsBottomCenter
		{
			get { return _isBottomCenter; }
			set
			{
				_isBottomCenter = value;
				RaisePropertyChanged( "IsBottomCenter" );
			}
		}

		public bool IsBottomRight
		{
			get { return _isBottomRight; }
			set
			{
				_isBottomRight = value;
				RaisePropertyChanged( "IsBottomRight" );
			}
		}

		/// <summary>
		/// Returns this so the call can be chained; unlike in the constructor, subscribers may
		/// already be attached, so a matching pair raises both events.
		/// </summary>
		public AlignmentDialogViewModel Align( VerticalAlignment vertical, HorizontalAlignment horizontal )
		{
			SetAlignment( vertical, horizontal );

			return this;
		}

		public VerticalAlignment VerticalAlignment { get; set; }

		public HorizontalAlignment HorizontalAlignment { get; set; }

		private void SetAll( bool value )
		{
			_isTopLeft = value;
			_isTopCenter = value;
			_isTopRight = value;
			_isCenterLeft = value;
			_isCenterCenter = value;
			_isCenterRight = value;
			_isBottomLeft = value;
			_isBottomCenter = value;
			_isBottomRight = value;
		}

		private bool IsAnySelected()
		{
			return IsTopLeft || IsTopCenter || IsTopRight || IsCenterLeft || IsCenterCenter || IsCenterRight ||
			       IsBottomLeft || IsBottomCenter || IsBottomRight;
		}

		private void SetAlignment( VerticalAlignment vert, HorizontalAlignment hor )
		{
			_isSettingAlignment = true;
			// Clears the fields directly, so the cells turned off raise nothing; only the one
			// setter below raises, giving one preview and one changed event.
			SetAll( false );

			if ( vert == VerticalAlignment.Top && hor == HorizontalAlignment.Left )
				IsTopLeft = true;
			else if ( vert == VerticalAlignment.Top && hor == HorizontalAlignment.Center )
				IsTopCenter = true;
			else if ( vert == VerticalAlignment.Top && hor == HorizontalAlignment.Right )
				IsTopRight = true;
			else if ( vert == VerticalAlignment.Center && hor == HorizontalAlignment.Left )
				IsCenterLeft = true;
			else if ( vert == VerticalAlignment.Center && hor == HorizontalAlignment.Center )
				IsCenterCenter = true;
			else if ( vert == VerticalAlignment.Center && hor == HorizontalAlignment.Right )
				IsCenterRight = true;
			else if ( vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Left )
				IsBottomLeft = true;
			else if ( vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Center )
				IsBottomCenter = true;
			else if ( vert == VerticalAlignment.Bottom && hor == HorizontalAlignment.Right )
				IsBottomRight = true;

			_isSettingAlignment = false;
		}

		private HorizontalAlignment GetHorizontal()
		{
			// Columns are checked Left, Center, Right and the first match wins, so if TopRight and
			// BottomLeft are both true this gives Left.
			if ( IsTopLeft || IsCenterLeft || IsBottomLeft )
				return HorizontalAlignment.Left;
			if ( IsTopCenter || IsCenterCenter || IsBottomCenter )
				return HorizontalAlignment.Center;
			if ( IsTopRight || IsCenterRight || IsBottomRight )
				return HorizontalAlignment.Right;

			// Stretch stands for no cell selected.
			return HorizontalAlignment.Stretch;
		}

		private VerticalAlignment GetVertical()
		{
			// Rows follow the same first-match rule, so TopRight with BottomLeft gives Top here.
			if ( IsTopLeft || IsTopCenter || IsTopRight )
				return VerticalAlignment.Top;
			if ( IsCenterLeft || IsCenterCenter || IsCenterRight )
				return VerticalAlignment.Center;
			if ( IsBottomLeft || IsBottomCenter || IsBottomRight )
				return VerticalAlignment.Bottom;

			return VerticalAlignment.Stretch;
		}

		private void OnIsAlignmentPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			// A cell set to false still triggers this while another cell stays true; when the last
			// true cell is cleared, nothing is raised.
			if ( e.PropertyName.Contains( "Is" ) && IsAnySelected() )
			{
				FirePreviewEvent();
				VerticalAlignment = GetVertical();
				HorizontalAlignment = GetHorizontal();
				FireChangedEvent();
			}
		}

		private void FirePreviewEvent()
		{
			// If a subscriber changes a cell while this event is being raised, the nested raise is
			// skipped, though the nested change still updates the alignment properties.
			if ( _isFiringPreview )
				return;

			_isFiringPreview = true;
			PreviewAlignmentChanged?.Invoke( this,
				new AlignmentDialogChangedEventArgs( GetVertical(), GetHorizontal() ) );
			_isFiringPreview = false;
		}

		private void FireChangedEvent()
		{
			if ( _isFiringChanged )
				return;

			_isFiringChanged = true;
			AlignmentChanged?.Invoke( this,
				new AlignmentDialogChangedEventArgs( GetVertical(), GetHorizontal() ) );
			_isFiringChanged = false;
		}

		private bool _isSettingAlignment;
		private bool _isTopLeft;
		private bool _isTopCenter;
		private bool _isTopRight;
		private bool _isBottomLeft;
		private bool _isBottomCenter;
		private bool _isBottomRight;
		private bool _isCenterLeft;
		private bool _isCenterCenter;
		private bool _isCenterRight;
		private bool _isFiringPreview;
		private bool _isFiringChanged;
	}
}
