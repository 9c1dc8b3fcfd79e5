// Stand-in for the phone's IsolatedStorageSettings (System.IO.IsolatedStorage): the app's settings,
// kept in a file of the app's real isolated store, so that they survive a restart.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings _applicationSettings;
        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (store.FileExists(FileName))
            {
                using (Stream stream = store.OpenFile(FileName, FileMode.Open))
                {
                    _values = (Dictionary<string, object>)Serializer.ReadObject(stream);
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return _applicationSettings ?? (_applicationSettings = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            _values.Add(key, value);
        }

        /// <summary>
        /// Values reach the file only when Save is called here; on the phone, the settings are also
        /// saved when the app closes.
        /// </summary>
        public void Save()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using (Stream stream = store.OpenFile(FileName, FileMode.Create))
            {
                Serializer.WriteObject(stream, _values);
            }
        }
    }
}
