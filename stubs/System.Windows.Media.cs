// Stand-in for the phone's Silverlight System.Windows.Media(.Animation) types: a transform that holds
// its offset, and a storyboard whose Begin moves each animated property to its To value at once.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Media
{
    public class Transform : DependencyObject
    {
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Timeline : DependencyObject
    {
    }

    public class DoubleAnimation : Timeline
    {
        public double? To { get; set; }
    }

    [ContentProperty("Children")]
    public class Storyboard : Timeline
    {
        public Storyboard()
        {
            Children = new List<Timeline>();
        }

        public List<Timeline> Children { get; private set; }

        public static void SetTargetName(Timeline element, string name)
        {
            element.AttachedValues["Storyboard.TargetName"] = name;
        }

        public static void SetTargetProperty(Timeline element, string path)
        {
            element.AttachedValues["Storyboard.TargetProperty"] = path;
        }

        public void Begin()
        {
            foreach (Timeline child in Children)
            {
                DoubleAnimation animation = child as DoubleAnimation;
                if (animation == null || animation.To == null) continue;

                object target = NameScope[(string)animation.AttachedValues["Storyboard.TargetName"]];
                // "X" or "(TranslateTransform.X)" both name the property X.
                string path = ((string)animation.AttachedValues["Storyboard.TargetProperty"]).Trim('(', ')');
                path = path.Substring(path.LastIndexOf('.') + 1);
                target.GetType().GetProperty(path).SetValue(target, animation.To.Value);
            }
        }
    }
}
