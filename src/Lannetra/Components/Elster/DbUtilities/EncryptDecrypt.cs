using System;
using System.Runtime.InteropServices;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Used for decryption of elster encrypted files.
    /// </summary>
    public static class EncryptDecrypt
    {
        #region DLL imports

        /// <summary>
        /// Decrypts a sql script into memory buffer.
        /// </summary>
        /// <param name="fileName">sql script to decrypt.</param>
        /// <param name="errorCode">Error code, 0 on success.</param>
        [DllImport("LxEncrDecr.dll", EntryPoint = "DecryptFromFile", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr DecryptFromFile(string fileName, out int errorCode);

        #endregion

        /// <summary>
        /// Decrypts the given file and returns its content.
        /// </summary>
        /// <param name="pathFileName">file to decrypt.</param>
        /// <returns>the decrypted content, or an empty string on error.</returns>
        public static string Decrypt(string pathFileName)
        {
            // The error code is only checked after converting the buffer. A nonzero code always
            // yields an empty string, whatever the buffer held.
            int errorCode = 0;
            // PtrToStringAnsi returns null for a null pointer, so a null result with error code 0
            // is passed through as null.
            var content = Marshal.PtrToStringAnsi(DecryptFromFile(pathFileName, out errorCode));
            if (errorCode != 0)
            {
                return string.Empty;
            }
            return content;
        }
    }
}
