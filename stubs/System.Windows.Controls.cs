// Stand-in for the phone's Silverlight controls (System.Windows.Controls): they hold what the app
// sets and reads. Button gives the host a click, and MediaElement prints what the phone would play.
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public double FontSize { get; set; }
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Host: a finger taps the button.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null) Click(this, new RoutedEventArgs());
        }
    }

    public class CheckBox : ContentControl
    {
        public CheckBox()
        {
            IsChecked = false;
        }

        public bool? IsChecked { get; set; }
    }

    public class ListBoxItem : ContentControl
    {
    }

    public class Image : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = string.Empty;
        }

        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public TextBox()
        {
            Text = string.Empty;
        }

        public string Text { get; set; }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        /// <summary>
        /// Adding to this List does not set a child's Parent, unlike Silverlight's
        /// UIElementCollection.
        /// </summary>
        public List<UIElement> Children { get; private set; }
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
        public Grid()
        {
            ColumnDefinitions = new List<ColumnDefinition>();
        }

        public List<ColumnDefinition> ColumnDefinitions { get; private set; }

        public static void SetRow(FrameworkElement element, int value)
        {
            element.AttachedValues["Grid.Row"] = value;
        }

        public static void SetColumn(FrameworkElement element, int value)
        {
            element.AttachedValues["Grid.Column"] = value;
        }

        public static void SetRowSpan(FrameworkElement element, int value)
        {
            element.AttachedValues["Grid.RowSpan"] = value;
        }

        public static int GetColumn(FrameworkElement element)
        {
            object value;
            return element.AttachedValues.TryGetValue("Grid.Column", out value) ? (int)value : 0;
        }
    }

    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public ItemsControl()
        {
            Items = new List<object>();
        }

        public List<object> Items { get; private set; }
    }

    /// <summary>
    /// The selection of an items control: SelectedItem is the item at SelectedIndex.
    /// </summary>
    public class Selector : ItemsControl
    {
        public Selector()
        {
            SelectedIndex = -1;
        }

        /// <summary>
        /// Any value is stored with no range check and no selection change is announced, unlike
        /// Silverlight, which rejects an index outside the items.
        /// </summary>
        public int SelectedIndex { get; set; }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; }
            set { SelectedIndex = Items.IndexOf(value); }
        }
    }

    public class ListBox : Selector
    {
    }

    /// <summary>
    /// The phone plays the sound; the stand-in prints one line saying so.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        public Uri Source { get; set; }
        public TimeSpan Position { get; set; }

        public void Play()
        {
            Console.WriteLine("Sound: plays " + Source);
        }

        /// <summary>
        /// Position stays as it was; on the phone, Stop also sets it back to the start.
        /// </summary>
        public void Stop()
        {
        }
    }
}
