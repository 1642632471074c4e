/*
 * Turns a read-only TextBlock into an in-place editor. A middle click or a double click sets
 * IsInEditMode, and the change callback then shows an EditableTextBlockAdorner over the text in
 * the adorner layer. The adorner reports key-up and focus loss back to the control, which clears
 * IsInEditMode on Enter, on Escape or when focus is lost. Clearing the flag removes the adorner
 * and re-reads the Text binding, so every transition goes through the IsInEditMode dependency
 * property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Common;

namespace ZenreVex.Common
{
    public class EditableTextBlock : TextBlock
    {
        /// <summary>
        /// Defaults to true and only gates the mouse gestures in OnMouseDown; setting IsInEditMode
        /// directly still opens the editor when this is false.
        /// </summary>
        public static readonly DependencyProperty AllowEditProperty = DependencyProperty.Register("AllowEdit",
                                                                         typeof(bool), typeof(EditableTextBlock),
                                                                         new PropertyMetadata(true));

        /// <summary>
        /// Every change to this value, whether from code, a binding or the mouse and key handlers
        /// below, runs IsInEditModePropertyChanged, which adds or removes the adorner.
        /// </summary>
        public static readonly DependencyProperty IsInEditModeProperty = DependencyProperty.Register("IsInEditMode",
                                                                            typeof(bool), typeof(EditableTextBlock),
                                                                            new UIPropertyMetadata(false, IsInEditModePropertyChanged));

        public static readonly DependencyProperty SwitchToEditModeCommandProperty = DependencyProperty.Register("SwitchToEditModeCommand",
                                                                                        typeof(ICommand),
                                                                                        typeof(EditableTextBlock),
                                                                                        new PropertyMetadata(new RelayCommand(
                                                                                            SwitchToEditMode)));

        public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register("MaxLength",
                                                                         typeof(int), typeof(EditableTextBlock),
                                                                         new UIPropertyMetadata(0));
        /// <summary>
        /// Created on the first switch into edit mode and kept afterwards, so its two event
        /// handlers are attached once while the same instance is added to the layer and removed
        /// from it on each toggle.
        /// </summary>
        private EditableTextBlockAdorner adorner;

        public bool AllowEdit
        {
            get { return (bool)GetValue(AllowEditProperty); }
            set { SetValue(AllowEditProperty, value); }
        }

        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        public ICommand SwitchToEditModeCommand
        {
            get { return (ICommand)GetValue(SwitchToEditModeCommandProperty); }
            set { SetValue(SwitchToEditModeCommandProperty, value); }
        }

        private static void SwitchToEditMode() { }

        private static void IsInEditModePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                var text = obj as EditableTextBlock;

                if (text == null)
                    return;

                // Before the control is loaded there may be no adorner layer above it, so the
                // change is replayed with the same arguments from the Loaded event; each deferred
                // change adds its own Loaded handler.
                if (!text.IsLoaded)
                {
                    text.Loaded += (s, e1) => { IsInEditModePropertyChanged(obj, e); };
                    return;
                }

                // Looked up again on every change rather than cached; if no AdornerLayer exists
                // above the control this is null, and the resulting exception is caught below and
                // logged.
                AdornerLayer myAdornerLayer = AdornerLayer.GetAdornerLayer(text);
                if (text.IsInEditMode)
                {
                    if (text.adorner == null)
                    {
                        text.adorner = new EditableTextBlockAdorner(text);
                        text.adorner.TextBoxKeyUp += text.OnAdornerKeyUp;
                        text.adorner.TextBoxLostFocus += text.OnAdornerLostFocus;
                    }

                    myAdornerLayer.Add(text.adorner);
                }
                else
                {
                    // remove all the adorners
                    Adorner[] adorners = myAdornerLayer.GetAdorners(text);
                    if (adorners != null)
                    {
                        foreach (Adorner adorner in adorners)
                        {
                            // Only adorners of this type are removed, so any other adorners on the
                            // same TextBlock stay in place.
                            if (adorner is EditableTextBlockAdorner)
                                myAdornerLayer.Remove(adorner);
                        }
                    }

                    // see if we must update binding
                    BindingExpression binding = text.GetBindingExpression(TextProperty);
                    // UpdateTarget copies the current source value back into Text, so the block
                    // shows what the source holds after editing; when Text has no binding, the
                    // text is left unchanged.
                    if (binding != null)
                        binding.UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                Logger.Main.LogException("in Editable.TextBlock", ex);
            }

        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        private void OnAdornerLostFocus(object sender, RoutedEventArgs e)
        {
            IsInEditMode = false;
        }

        /// <summary>
        /// Enter and Escape are handled the same way, as both simply leave edit mode, and all other
        /// keys are ignored.
        /// </summary>
        private void OnAdornerKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                IsInEditMode = false;
            }
            else if (e.Key == Key.Escape)
            {
                IsInEditMode = false;
            }
        }


        /// <summary>
        /// A middle-button press enters edit mode at once; for other buttons only the second click
        /// of a double click does (ClickCount 2), so a single left click does nothing. The base
        /// handler is not called.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (!AllowEdit)
                return;

            if (e.MiddleButton == MouseButtonState.Pressed)
            {
                IsInEditMode = true;
            }
            else if (e.ClickCount == 2)
            {
                IsInEditMode = true;
            }
        }
    }
}
