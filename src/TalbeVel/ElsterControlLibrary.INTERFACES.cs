using System.Runtime.InteropServices;

namespace TalbeVel
{
  /// <summary>
  /// GUID and DispId values must match the native COM definition, or calls bind to the wrong
  /// member. The calls go through IDispatch by DispId, as these declarations hold only their
  /// own members and not the base's that come first in the native vtable.
  /// </summary>
  [ComImport, Guid("36BA8578-C109-4663-BF89-532EAF8D43CB"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IValvavelPrint3: IValvavelPrint2
  {
    #region IValvavelPrint3 members

    [DispId(6)]
    void SetPrintFile([In, MarshalAs(UnmanagedType.BStr)] string bstrPrintFile);

    #endregion
  }

  [ComImport, Guid("B2E5DC62-BEBE-406C-87A4-DDD48620B2FD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IValvavelPrint4: IValvavelPrint3
  {
    #region IValvavelPrint4 members

    [DispId(3)]
    void SetCopies([In] uint nCopies);

    [DispId(8)]
    void EnableProgressDialog([In] bool bEnable);

    [DispId(9)]
    void EnableChangeNotification([In] bool bEnable);

    #endregion
  }
}
