/*
 * Reads and writes the phone's persistent application settings by key.
 */
using System;
using System.IO.IsolatedStorage;

namespace RalviZa.Utiltiy
{
    /// <summary>
    /// 应用程序设置的读写
    /// </summary>
    public static class IsolatedStorageHelper
    {
        /// <summary>
        /// 读取设置，未设置时返回null
        /// </summary>
        public static Object GetSetting(String key)
        {
            Object value;
            // TryGetValue keeps a missing key from throwing, and a stored null also comes back as
            // null.
            return IsolatedStorageSettings.ApplicationSettings.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void SetSetting(String key, Object value)
        {
            IsolatedStorageSettings.ApplicationSettings[key] = value;
            // Save persists at once, so the value survives the app closing; an existing key is
            // overwritten.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }
    }
}
