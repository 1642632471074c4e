/*
 * Lookless control whose template supplies a toggle button and a popup, with IsExpanded following
 * their state. Checking the toggle sets IsExpanded to true, while unchecking it or the popup
 * closing sets it to false. ContractContent, ExpandedContent, VerticalOffset and IsHighLighted are
 * values for the template to bind to, and this class itself writes only IsExpanded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ZenreVex.Common
{
    public class PopupableDialog : Control
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof (bool), typeof (PopupableDialog),
                                        new PropertyMetadata(false));

        public static readonly DependencyProperty ContractContentProperty =
            DependencyProperty.Register("ContractContent", typeof (object), typeof (PopupableDialog),
                                        new PropertyMetadata(null));

        public static readonly DependencyProperty ExpandedContentProperty =
            DependencyProperty.Register("ExpandedContent", typeof (object), typeof (PopupableDialog),
                                        new PropertyMetadata(null));

        /// <summary>
        /// Defaults to 4.0 and is only exposed here for the template to use.
        /// </summary>
        public static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof (double), typeof (PopupableDialog),
                                        new PropertyMetadata(4.0));

        public static readonly DependencyProperty IsHighLightedProperty =
            DependencyProperty.Register("IsHighLighted", typeof (bool), typeof (PopupableDialog),
                                        new PropertyMetadata(false));

        public PopupableDialog()
        {
        }

        /// <summary>
        /// Looked up in the applied template on each access; it is null before a template is
        /// applied or when the template has no part with this name.
        /// </summary>
        private Popup Popup
        {
            get { return GetTemplateChild("PART_Popup") as Popup; }
        }

        private ToggleButton ToggleButton
        {
            get { return GetTemplateChild("PART_ToggleButton") as ToggleButton; }
        }

        public bool IsExpanded
        {
            get { return (bool) GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public object ContractContent
        {
            get { return GetValue(ContractContentProperty); }
            set { SetValue(ContractContentProperty, value); }
        }

        public object ExpandedContent
        {
            get { return GetValue(ExpandedContentProperty); }
            set { SetValue(ExpandedContentProperty, value); }
        }

        public double VerticalOffset
        {
            get { return (double) GetValue(VerticalOffsetProperty); }
            set { SetValue(VerticalOffsetProperty, value); }
        }

        public bool IsHighLighted
        {
            get { return (bool) GetValue(IsHighLightedProperty); }
            set { SetValue(IsHighLightedProperty, value); }
        }

        /// <summary>
        /// The template must contain both PART_Popup and PART_ToggleButton, because a missing part
        /// makes the property return null and the subscription below throw. New handlers are
        /// attached every time a template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Popup.Closed += (s, e) => IsExpanded = false;
            ToggleButton.Checked += (s, e) => IsExpanded = true;
            ToggleButton.Unchecked += (s, e) => IsExpanded = false;
        }
    }
}
