/*
 * Lets XAML attach observer objects to an element so that they learn when its parent window loads
 * or is about to close. Setting either attached property to a non-null value hooks the element's
 * Loaded event. On Loaded the handler unhooks itself, subscribes to the parent window's Closing
 * event if a closing observer is present, and then notifies the loaded observer.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Common
{
    public class ParentWindowObserverHelper
    {
        public static readonly DependencyProperty ClosingObserverProperty = DependencyProperty.RegisterAttached(
            "ClosingObserver",
            typeof(IParentWindowClosingObserver),
            typeof(ParentWindowObserverHelper),
            new PropertyMetadata(null, OnObserverChanged)
        );
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IParentWindowClosingObserver GetClosingObserver(DependencyObject obj)
        {
            return (IParentWindowClosingObserver)obj.GetValue(ClosingObserverProperty);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetClosingObserver(DependencyObject obj, IParentWindowClosingObserver value)
        {
            obj.SetValue(ClosingObserverProperty, value);
        }
        public static readonly DependencyProperty LoadedObserverProperty = DependencyProperty.RegisterAttached(
        "LoadedObserver",
        typeof(IParentWindowLoadedObserver),
        typeof(ParentWindowObserverHelper),
        new PropertyMetadata(null, OnObserverChanged)
        );
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IParentWindowLoadedObserver GetLoadedObserver(DependencyObject obj)
        {
            return (IParentWindowLoadedObserver)obj.GetValue(LoadedObserverProperty);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLoadedObserver(DependencyObject obj, IParentWindowLoadedObserver value)
        {
            obj.SetValue(LoadedObserverProperty, value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnObserverChanged(DependencyObject a, DependencyPropertyChangedEventArgs b)
        {
            // The element must be a FrameworkElement; the cast throws for any other
            // DependencyObject.
            var d = (FrameworkElement)a;
            // Clearing an observer to null does not remove the Loaded handler; OnElementLoaded
            // then finds null and skips it.
            if (b.NewValue != null)
            {
                // Removed first so that setting an observer again before Loaded fires leaves
                // a single copy of the handler.
                d.Loaded -= OnElementLoaded;
                d.Loaded += OnElementLoaded;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            var el = (FrameworkElement)sender;
            if (el == null)
            {
                return;
            }

            // Unhooking makes each registration run once, even if the element is loaded again
            // later.
            el.Loaded -= OnElementLoaded;

            // The Closing subscription depends on a closing observer being set when Loaded fires;
            // one set later is never hooked.
            if (GetClosingObserver(el) != null)
            {
                var window = el.FindParentWindow();
                if (window != null)
                {
                    // The observer is read again when the window closes, so replacing or clearing
                    // it after Loaded still takes effect.
                    window.Closing += (s, e2) => { GetClosingObserver(el)?.OnParentWindowClosing(); };
                }
            }

            var obs = GetLoadedObserver(el);
            if (obs == null)
            {
                return;
            }

            obs.OnParentWindowLoaded();
        }
    }
}
