namespace Lannetra.Components.ElsterControlLibrary
{
  //Zustände beim Überspeichern einer vorhandenen Datei
  public enum StoreResult
  {
    /// <summary>
    /// Zero value, so an unassigned StoreResult reads as Cancel.
    /// </summary>
    Cancel, //abgebrochen
    Skip, //übergangen
    Override, //überschreiben
    Stay, //Löschen fehlgeschlagen - Überschreiben abbrechen
    Both //beide behalten
  };
}
