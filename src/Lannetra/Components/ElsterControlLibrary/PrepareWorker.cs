/*
 * Prepares each view of an ElsterContentControl in turn. DoWork chooses XHTML or PDF preparation
 * per view. RequestStop signals an event that DoWork polls before each view, so a stop takes
 * effect between views rather than in the middle of a document.
 */
using System;
using System.Threading;
using Lannetra.Components.ElsterBsObjectLibrary;

namespace Lannetra.Components.ElsterControlLibrary
{
  public class PrepareWorker : IDisposable
  {
    private ManualResetEvent _mre;
    private bool _disposed;

    public PrepareWorker(ElsterContentControl ctrl)
    {
      ElsterControl = ctrl;
    }

    public void DoWork()
    {
      _mre = new ManualResetEvent(false);
      WaitHandle[] handles = { _mre };

      foreach (ElsterTaxView view in ElsterControl.GetListe)
      {
        // The zero timeout makes this a non-blocking poll: it returns 0 when the stop event is
        // set, otherwise WaitHandle.WaitTimeout, and the loop goes on.
        if (WaitHandle.WaitAny(handles, 0) == 0)
        {
          return;
        }

        if (view.ViewType == TaxViewType.Xhtml)
        {
          ElsterControl.PrepareNtDocument(view);
        }
        else
        {
          ElsterControl.PreparePdfDocument(view);
        }
      }
    }

    public void RequestStop()
    {
      // Null while DoWork has not started yet: there is nothing to stop then.
      _mre?.Set();
    }


    private ElsterContentControl ElsterControl { get; set; }

    #region Disposable Implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      if (disposing && _mre != null)
      {
        _mre.Dispose();
        _mre = null;
      }

      _disposed = true;
    }

    #endregion
  }
}
