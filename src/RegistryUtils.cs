/*
 * Registry values shared with the VBA add-ins, under Software\VALRAVIK (the company folder that
 * getAppFolder uses) and its package keys. A missing key or value reads as "".
 */
using Microsoft.Win32;

namespace EZSubtotal
{
    public static class RegistryUtils
    {
        private const string Company = "Software\\VALRAVIK";
        private static RegistryKey root = Registry.CurrentUser;

        /// <summary>
        /// Makes HKEY_LOCAL_MACHINE the root for all later calls.
        /// </summary>
        public static void setHKLM()
        {
            root = Registry.LocalMachine;
        }

        /// <summary>
        /// Reads key under the package pkg; pkg "" means the company key itself, where StartUpExcel
        /// is shared by the add-ins.
        /// </summary>
        public static string ReadRegKey(string pkg, string key)
        {
            string path = pkg == "" ? Company : Company + "\\" + pkg;
            using (RegistryKey regkey = root.OpenSubKey(path))
            {
                if (regkey == null) { return ""; }
                return string.Format("{0}", regkey.GetValue(key, ""));
            }
        }

        public static string ReadRegKey(string key)
        {
            return ReadRegKey("EZSubtotal", key);
        }

        public static void WriteRegKey(string key, string value)
        {
            using (RegistryKey regkey = root.CreateSubKey(Company + "\\EZSubtotal"))
            {
                regkey.SetValue(key, value);
            }
        }
    }
}
