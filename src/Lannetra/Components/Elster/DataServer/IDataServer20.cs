using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lannetra.Components.Elster.DataServer
{
  /// <summary>
  /// Dataserver Erweiterungen wegen der ReSend-App
  /// </summary>
  [ComVisible(false)]
  public interface IDataServer20 : IDataServer, IDisposable
  {
    /// <summary>
    /// <para>Stellt die Steuerfälle der gefragten Guids (als ';'separed) in die SendCaseList ein</para>
    /// <para>führt deren Versand OHNE aktualisierung der prgInfo durch</para>
    /// <para>Wird gebraucht von unserem Dataserver-Agent (als Dlg) (ReSend-App) der von der GoBD-Speicherung aufgerufen wird</para>
    /// </summary>
    /// <param name="globalIds">Global-IDs die versendet werden sollen</param>
    [ComVisible(false)]
    void EnqueueTaxCases(IEnumerable<Guid> globalIds);
  }
}
