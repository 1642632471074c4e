using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ZenreVex.Common
{
    /// <summary>
    /// The text box laid over an EditableTextBlock while it is edited. The typed text goes into the
    /// block's Text on Enter or when the box loses focus; Escape drops it.
    /// </summary>
    public class EditableTextBlockAdorner : Adorner
    {
        private readonly VisualCollection _visuals;
        private readonly TextBox _textBox;
        private readonly EditableTextBlock _textBlock;
        private bool _isCanceled;

        public EditableTextBlockAdorner(EditableTextBlock adornedElement)
            : base(adornedElement)
        {
            _textBlock = adornedElement;
            _visuals = new VisualCollection(this);
            _textBox = new TextBox
            {
                MaxLength = adornedElement.MaxLength,
                FontSize = adornedElement.FontSize,
                FontFamily = adornedElement.FontFamily
            };
            _textBox.SetBinding(TextBox.TextProperty, new Binding("Text")
            {
                Source = adornedElement,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit
            });
            // Subscribed before the block's own handlers, which leave edit mode on the same keys.
            _textBox.KeyUp += OnTextBoxKeyUp;
            _textBox.LostFocus += OnTextBoxLostFocus;
            _textBox.Loaded += OnTextBoxLoaded;
            _visuals.Add(_textBox);
        }

        public event KeyEventHandler TextBoxKeyUp
        {
            add { _textBox.KeyUp += value; }
            remove { _textBox.KeyUp -= value; }
        }

        public event RoutedEventHandler TextBoxLostFocus
        {
            add { _textBox.LostFocus += value; }
            remove { _textBox.LostFocus -= value; }
        }

        /// <summary>
        /// Runs each time the adorner is shown again: the box starts from the block's current
        /// text, focused and fully selected.
        /// </summary>
        private void OnTextBoxLoaded(object sender, RoutedEventArgs e)
        {
            _isCanceled = false;
            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
            _textBox.Focus();
            _textBox.SelectAll();
        }

        private void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                Commit();
            else if (e.Key == Key.Escape)
                _isCanceled = true;
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            Commit();
        }

        private void Commit()
        {
            if (_isCanceled)
                return;

            _textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        protected override int VisualChildrenCount => _visuals.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _textBox.Measure(constraint);
            return _textBox.DesiredSize;
        }

        /// <summary>
        /// The box covers the block and is never narrower than its text, with room to type on.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            var width = System.Math.Max(_textBlock.ActualWidth, _textBox.DesiredSize.Width) + 20;
            var height = System.Math.Max(_textBlock.ActualHeight, _textBox.DesiredSize.Height);
            _textBox.Arrange(new Rect(0, 0, width, height));
            return new Size(width, height);
        }
    }
}
