/*
 * Encrypts strings with Windows DPAPI under the current user's account and returns Base64 text;
 * Unprotect reverses Protect only for the same user and assembly identity.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace HybridMailApp
{
    public static class Security
    {
        public static string Protect(string str)
        {
            // The executing assembly's full name, which includes its version, is mixed in as
            // entropy, so output from a differently named or versioned assembly cannot be
            // decrypted.
            var additionalEntropy = System.Text.Encoding.ASCII.GetBytes(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            return Convert.ToBase64String(ProtectedData.Protect(System.Text.Encoding.UTF8.GetBytes(str), additionalEntropy, DataProtectionScope.CurrentUser));
        }

        public static string Unprotect(string str)
        {
            // Throws FormatException when the input is not valid Base64.
            var encryptedData = Convert.FromBase64String(str);
            byte[] additionalEntropy = System.Text.Encoding.ASCII.GetBytes(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            return System.Text.Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedData, additionalEntropy, DataProtectionScope.CurrentUser));
        }
    }
}
