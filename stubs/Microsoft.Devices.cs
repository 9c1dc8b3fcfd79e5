// Stand-in for the phone's vibration motor (Microsoft.Devices): it prints one line for each buzz.
using System;

namespace Microsoft.Devices
{
    public sealed class VibrateController
    {
        private static readonly VibrateController _default = new VibrateController();

        public static VibrateController Default
        {
            get { return _default; }
        }

        public void Start(TimeSpan duration)
        {
            Console.WriteLine("Vibrate: " + duration.TotalMilliseconds + " ms");
        }
    }
}
