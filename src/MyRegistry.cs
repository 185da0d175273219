/*
 * Reads, writes and deletes string values under a subkey of the current user's registry hive. Each
 * call first clears the shared static Error, then records the message of any ArgumentException
 * there and reports failure (null or false), so Error describes only the most recent call.
 */
namespace CalreNex
{
    using System;
    using Microsoft.Win32;

    internal static class MyRegistry
    {
        /// <summary>
        /// Shared by all callers, so a later call overwrites the message of an earlier one.
        /// </summary>
        private static string _Error = "";

        public static string Error
        {
            get
            {
                return _Error;
            }
        }

        /// <summary>
        /// Reads the value from the Reg-Path and Name
        /// </summary>
        public static string Read(string path, string keyName)
        {
            _Error = "";
            try
            {
                // CreateSubKey opens the key or creates it if missing. A missing value therefore
                // yields null rather than an error.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                    return (string)key.GetValue(keyName);
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught; other exceptions reach the caller with Error
                // left empty.
                _Error = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns true on success
        /// </summary>
        public static bool Write(string path, string keyName, string value)
        {
            _Error = "";
            try
            {
                // Missing keys along the path are created before the value is stored as a string
                // value.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(path))
                    key.SetValue(keyName, value);
                return true;
            }
            catch (ArgumentException ex)
            {
                _Error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Deletes a Registryvalue
        /// </summary>
        public static bool Remove(string path, string keyName)
        {
            _Error = "";
            try
            {
                // A missing key gives null, so nothing is deleted and the method still returns
                // true.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path, true))
                    if (key != null)
                    {
                        // DeleteValue throws ArgumentException when the value does not exist,
                        // which turns into false with Error set.
                        key.DeleteValue(keyName);
                    }
                return true;
            }
            catch (ArgumentException ex)
            {
                _Error = ex.Message;
                return false;
            }
        }
    }
}
