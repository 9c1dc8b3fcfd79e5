// Stand-in for the phone's Silverlight System.Windows types: the application object, the base
// element classes and the small value types the app's pages use. Nothing is drawn; the elements
// only hold the values that the app's code sets and reads.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Interop;

namespace System.Windows.Markup
{
    /// <summary>
    /// Names the property that the XAML children of an element fill.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
            Content = new Content();
        }

        public Settings Settings { get; private set; }
        public Content Content { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class Content
    {
        /// <summary>
        /// The phone's portrait screen width.
        /// </summary>
        public double ActualWidth
        {
            get { return 480; }
        }
    }
}

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            ApplicationLifetimeObjects = new List<object>();
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; private set; }
        public List<object> ApplicationLifetimeObjects { get; private set; }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Builds the element tree of a page or of the application from its XAML, which the app
        /// embeds; component is the tree's root.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public enum MessageBoxButton
    {
        OK,
        OKCancel
    }

    public enum MessageBoxResult
    {
        OK = 1,
        Cancel = 2
    }

    /// <summary>
    /// The phone shows a dialog; the stand-in prints one line and answers OK.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("MessageBox: " + (caption.Length > 0 ? caption + ": " : string.Empty) + messageBoxText.Replace("\n", " / "));
            return MessageBoxResult.OK;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; protected set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class DependencyObject
    {
        /// <summary>
        /// The x:Name table of the XAML tree this object was loaded in.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        /// <summary>
        /// Attached property values such as Grid.Row, by "Owner.Property".
        /// </summary>
        internal readonly Dictionary<string, object> AttachedValues = new Dictionary<string, object>();
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Media.Transform RenderTransform { get; set; }

        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        /// <summary>
        /// Host: a finger touches this element. As on the phone, the event bubbles from here up
        /// through the parents, with this element as its original source.
        /// </summary>
        public void RaiseManipulationStarted()
        {
            var args = new ManipulationStartedEventArgs(this);
            for (UIElement e = this; e != null; e = Up(e))
            {
                if (e.ManipulationStarted != null) e.ManipulationStarted(e, args);
            }
        }

        /// <summary>
        /// Host: the finger on this element moves by translation (no pinch).
        /// </summary>
        public void RaiseManipulationDelta(Point translation)
        {
            var args = new ManipulationDeltaEventArgs(this, translation);
            for (UIElement e = this; e != null; e = Up(e))
            {
                if (e.ManipulationDelta != null) e.ManipulationDelta(e, args);
            }
        }

        /// <summary>
        /// Host: the finger leaves this element at the given speed.
        /// </summary>
        public void RaiseManipulationCompleted(Point linearVelocity)
        {
            var args = new ManipulationCompletedEventArgs(this, linearVelocity);
            for (UIElement e = this; e != null; e = Up(e))
            {
                if (e.ManipulationCompleted != null) e.ManipulationCompleted(e, args);
            }
        }

        private static UIElement Up(UIElement e)
        {
            FrameworkElement fe = e as FrameworkElement;
            return fe == null ? null : fe.Parent as UIElement;
        }
    }

    public class FrameworkElement : UIElement
    {
        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
            Resources = new ResourceDictionary();
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public DependencyObject Parent { get; internal set; }
        public ResourceDictionary Resources { get; private set; }

        public object FindName(string name)
        {
            object found = null;
            if (NameScope != null)
            {
                NameScope.TryGetValue(name, out found);
            }
            return found;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }

    public struct GridLength
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel)
        {
        }

        public GridLength(double value, GridUnitType type) : this()
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
        Stretch
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom,
        Stretch
    }
}
