namespace Tallatix.Elster.DataServer
{
  using System;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Class EncryptDecrypt
  /// </summary>
  public static class EncryptDecrypt
  {
    [DllImport("LxEncrDecr.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern IntPtr DecryptFromFile(string fileName, out int errorCode);

    /// <summary>
    /// decrypts the contents of the ElsterOnlinePostfach.ols file. Do not call this method, for
    /// online updates of the Elster Online Postfach, but use set qlcmd. Set will update
    /// all details about status of the tax cases.
    /// </summary>
    /// <param name="pathFileName">path and name to the encrypted file</param>
    public static string Decrypt(string pathFileName)
    {
      int errorCode;
      // The native library returns an ANSI string pointer, which is copied into a managed string
      // here.
      var ret = Marshal.PtrToStringAnsi(DecryptFromFile(pathFileName, out errorCode));
      // Any non-zero native error code is reported as an empty string, so callers cannot tell a
      // failed decryption apart from empty content.
      if (errorCode != 0)
      {
        return string.Empty;
      }
      return ret;
    }
  }
}
