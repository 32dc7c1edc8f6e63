// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the settings live in memory.
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings : Dictionary<string, object>
    {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public void Save()
        {
        }
    }
}
