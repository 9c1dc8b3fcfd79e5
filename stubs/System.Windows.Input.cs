// Stand-in for the phone's touch events (System.Windows.Input manipulations). The host raises them
// through UIElement.RaiseManipulationStarted/Delta/Completed.
namespace System.Windows.Input
{
    public class ManipulationStartedEventArgs : RoutedEventArgs
    {
        internal ManipulationStartedEventArgs(object originalSource)
        {
            OriginalSource = originalSource;
        }
    }

    public class ManipulationDelta
    {
        public Point Scale { get; internal set; }
        public Point Translation { get; internal set; }
    }

    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        internal ManipulationDeltaEventArgs(object originalSource, Point translation)
        {
            OriginalSource = originalSource;
            DeltaManipulation = new ManipulationDelta { Translation = translation };
        }

        public ManipulationDelta DeltaManipulation { get; private set; }
    }

    public class ManipulationVelocities
    {
        public Point LinearVelocity { get; internal set; }
    }

    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        internal ManipulationCompletedEventArgs(object originalSource, Point linearVelocity)
        {
            OriginalSource = originalSource;
            FinalVelocities = new ManipulationVelocities { LinearVelocity = linearVelocity };
        }

        public ManipulationVelocities FinalVelocities { get; private set; }
    }
}
