namespace CalreNex
{
    using System;
    using System.Windows.Forms;
    using Microsoft.Win32;

    internal static class MyRegistry
    {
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
        public static string Read(string strPath, string KeyName)
        {
            _Error = "";
            try
            {
                using (RegistryKey sk1 = Registry.CurrentUser.CreateSubKey(strPath))
                    return (string)sk1.GetValue(KeyName);
            }
            catch (ArgumentException ex)
            {
                _Error = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns true on success
        /// </summary>
        public static bool Write(string strPath, string KeyName, string value)
        {
            _Error = "";
            try
            {
                using (RegistryKey sk1 = Registry.CurrentUser.CreateSubKey(strPath))
                    sk1.SetValue(KeyName, value);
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
                using (RegistryKey rkey2 = Registry.CurrentUser.OpenSubKey(path, true))
                    if (rkey2 != null)
                    {
                        rkey2.DeleteValue(keyName);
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
