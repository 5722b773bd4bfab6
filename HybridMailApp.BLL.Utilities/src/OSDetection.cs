/*
 * Reads the operating system version from WMI's Win32_OperatingSystem class through its first
 * instance, and turns a failure or an empty result into an empty string.
 */
using System;
using System.Management;

namespace HybridMailApp.BLL.Utilities
{
    public static class OSDetection
    {
        private static ManagementObject GetMngObj(string className)
        {
            // Both are released when the method returns.
            using var wmi = new ManagementClass(className);
            using var instances = wmi.GetInstances();
            // Returns on the first non-null instance; a class with no instances yields null.
            foreach (ManagementObject mo in instances)
            {
                if (mo != null)
                {
                    return mo;
                }
            }

            return null;
        }

        public static string GetOsVer()
        {
            try
            {
                var mngObj = GetMngObj("Win32_OperatingSystem");

                if (mngObj == null)
                {
                    return string.Empty;
                }

                // The as cast yields null instead of throwing when Version isn't a string.
                return mngObj["Version"] as string;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
