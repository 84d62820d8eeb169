/*
 * Declares a COM-visible dispatch interface of five event methods, each bound to a fixed DispId,
 * and five .NET delegates whose signatures mirror those methods one to one.
 */
using System;
using System.Runtime.InteropServices;

namespace Tallatix.Components.ElsterControl
{
  [ComVisible(true), Guid("491254CD-1EDF-46fa-8E3A-E94253F3AF7B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  public interface IElsterControlEvents
  {
    [DispId(1)]
    void CloseClick();
    [DispId(2)]
    void PrintEngine(string printRequest, [MarshalAs(UnmanagedType.IDispatch)] object elsterPrint);
    /// <summary>
    /// The ref bool lets the receiver set an answer that the caller reads back after the call
    /// returns.
    /// </summary>
    [DispId(3)]
    void ElsterRights(string rightsRequest, ref bool retval);
    [DispId(4)]
    void SetActiveControlId(long controlId);
    [DispId(5)]
    void ActiveCompanies(ref string companies, long progId, string fragmentPath);
  }  // 'public interface IElsterControlEvents ' ends here

  public delegate void OnElsterRightsHandler(string rightsRequest, ref bool retval);
  public delegate void OnSetActiveControlIdHandler(long controlId);
  public delegate void OnCloseClickHandler();
  /// <summary>
  /// Unlike PrintEngine, this delegate has no IDispatch marshaling attribute on elsterPrint.
  /// </summary>
  public delegate void OnPrintHandler(string printRequest, object elsterPrint);
  public delegate void OnActiveCompanyHandler(ref string companies, long progId, string fragmentPath);
}  // 'namespace Tallatix.Components.ElsterControl' ends here
