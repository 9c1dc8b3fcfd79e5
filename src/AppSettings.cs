/*
 * Stores the calculator's user preferences in the phone's isolated storage application settings.
 * Each property reads its key through GetValueOrDefault, so a key that was never written yields
 * the constant default and is not stored. Each setter goes through AddOrUpdateValue and calls Save
 * only when that reports a change, so every accepted change is written to storage at once. Setting
 * KeepScreenOn also switches the phone's user idle detection.
 */
namespace obroren
{
    using System.IO.IsolatedStorage;
    using Microsoft.Phone.Shell;

    public class AppSettings
    {
        /// <summary>
        /// Digit separators setting name.
        /// </summary>
        private const string DigitSeparatorsKeyName = "digitSeparators";

        /// <summary>
        /// Keep screen turned on setting name.
        /// </summary>
        private const string KeepScreenOnKeyName = "keepScreenOn";

        /// <summary>
        /// Number of decimal digits setting name.
        /// </summary>
        private const string NumberOfDigitsKeyName = "numberOfDigits";

        /// <summary>
        /// Keyclick setting name.
        /// </summary>
        private const string KeyclickKeyName = "keyclick";

        /// <summary>
        /// Vibration setting name.
        /// </summary>
        private const string VibrationKeyName = "vibration";

        /// <summary>
        /// Storage key read and written by TrailMode.
        /// </summary>
        private const string TrailModeName = "TrailMode";

        /// <summary>
        /// Digit seperators default value.
        /// </summary>
        private const int DigitSeparatorsDefault = 0;

        /// <summary>
        /// Number of decimal digits default value.
        /// </summary>
        private const int NumberOfDigitsDefault = 0;

        /// <summary>
        /// Keep screen turned on default value.
        /// </summary>
        private const bool KeepScreenOnDefault = false;

        /// <summary>
        /// Keyclick default value.
        /// </summary>
        private const bool KeyclickDefault = true;

        /// <summary>
        /// Vibration default value.
        /// </summary>
        private const bool VibrationDefault = false;

        /// <summary>
        /// Value TrailMode returns while its key has never been stored.
        /// </summary>
        private const bool TrailModeValue = false;

        /// <summary>
        /// ApplicationSettings is one store per application, so every AppSettings instance reads
        /// and writes the same values.
        /// </summary>
        IsolatedStorageSettings settings;

        public AppSettings()
        {
            this.settings = IsolatedStorageSettings.ApplicationSettings;
        }

        /// <summary>
        /// Adds the key when it is absent, or overwrites it when the stored object and the new one
        /// compare unequal with !=. It returns true in both of those cases, and the setters use
        /// that result to decide whether to save. Nothing is written to disk here.
        /// </summary>
        public bool AddOrUpdateValue(string Key, object value)
        {
            bool valueChanged = false;

            if (settings.Contains(Key))
            {
                if (settings[Key] != value)
                {
                    settings[Key] = value;
                    valueChanged = true;
                }
            }
            else
            {
                settings.Add(Key, value);
                valueChanged = true;
            }

            return valueChanged;
        }

        /// <summary>
        /// Returns the stored value cast to T, or defaultValue when the key is absent; the default
        /// is not written back. The cast unboxes, so a value stored as one type and read as
        /// another, such as an int read as a long, throws InvalidCastException.
        /// </summary>
        public T GetValueOrDefault<T>(string Key, T defaultValue)
        {
            T value;

            if (settings.Contains(Key))
            {
                value = (T)settings[Key];
            }
            else
            {
                value = defaultValue;
            }

            return value;
        }        

        /// <summary>
        /// Writes the current settings to isolated storage; each setter calls it right after a
        /// change.
        /// </summary>
        public void Save()
        {
            this.settings.Save();
        }

        public bool KeepScreenOn
        {
            get
            {
                return this.GetValueOrDefault(KeepScreenOnKeyName, KeepScreenOnDefault);
            }

            // True disables user idle detection so the screen stays on, and false enables it
            // again. The mode is switched only when a set changes the stored value; reading the
            // property does not apply it.
            set
            {
                if (this.AddOrUpdateValue(KeepScreenOnKeyName, value))
                {
                    var app = PhoneApplicationService.Current;
                    app.UserIdleDetectionMode = value ? IdleDetectionMode.Disabled : IdleDetectionMode.Enabled;
                    this.Save();
                }
            }
        }

        public bool Keyclick
        {
            get
            {
                return this.GetValueOrDefault(KeyclickKeyName, KeyclickDefault);
            }

            set
            {
                if (this.AddOrUpdateValue(KeyclickKeyName, value))
                {
                    this.Save();
                }
            }
        }

        public bool Vibration
        {
            get
            {
                return this.GetValueOrDefault(VibrationKeyName, VibrationDefault);
            }

            set
            {
                if (this.AddOrUpdateValue(VibrationKeyName, value))
                {
                    this.Save();
                }
            }
        }

        public int DigitSeparators
        {
            get
            {
                return this.GetValueOrDefault(DigitSeparatorsKeyName, DigitSeparatorsDefault);
            }

            set
            {
                if (this.AddOrUpdateValue(DigitSeparatorsKeyName, value))
                {
                    this.Save();
                }
            }
        }

        public int NumberOfDigits
        {
            get
            {
                return this.GetValueOrDefault(NumberOfDigitsKeyName, NumberOfDigitsDefault);
            }

            set
            {
                if (this.AddOrUpdateValue(NumberOfDigitsKeyName, value))
                {
                    this.Save();
                }
            }
        }

        public bool TrailMode
        {
            get
            {
                return this.GetValueOrDefault(TrailModeName, TrailModeValue);
            }

            set
            {
                if (this.AddOrUpdateValue(TrailModeName, value))
                {
                    this.Save();
                }
            }
        }
    }
}
