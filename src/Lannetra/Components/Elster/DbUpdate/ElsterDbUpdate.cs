/*
 * Migrates the data of an existing Elster.sdb database into a new Magpie.sdb database under
 * DataPath, copying four tables record by record and recording each step in one shared message
 * buffer. StartDbUpdateToMagpie drives a run. It skips the work when a marker file shows an
 * earlier run, then opens a source and a target data server through Init and copies the tables
 * through UpdateElsterDbToMagpie. On success it calls FinalUpdateStep; on failure or exception it
 * calls Rollback, which writes a dbuFailed marker and deletes the new database file. Every outcome
 * ends in WriteLogFile, which appends the buffer to MagpieDBUpdate.log. FinishDbUpdateToMagpie,
 * GetDatabaseTargetPath and the two Assure methods are separate public steps that place the
 * database files or mark the update as done.
 */
using Valvavel.Core.Persistence;
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.ElsterUtilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Tallatix.Elster.DataServer;
using TallatixData = Tallatix.Elster.DataServer;
using MagpieData = Lannetra.Components.Elster.DataServer;
using Lannetra.Components.Elster.DataProvider;

namespace Lannetra.Components.Elster.DbUpdate
{
  /// <summary>
  /// DataPath and AppId must be set before StartDbUpdateToMagpie, because Init and every
  /// marker-file check build on them. The two data server fields exist only after Init has run.
  /// </summary>
  public class ElsterDbUpdate
  {
    /// <summary>
    /// Source server, read only through its Get...List methods. It is null until Init has run.
    /// </summary>
    IElsterDataServer _elsterDataServer;
    /// <summary>
    /// Target server. Its entity context scope wraps every write in the table methods and in
    /// FinalUpdateStep.
    /// </summary>
    MagpieData.IDataServer _magpieDataServer;
    string _dataPath;
    /// <summary>
    /// Log text appended to by every method and written out by WriteLogFile. It is never reset in
    /// this class, so each log write contains everything collected since the instance was created.
    /// </summary>
    string _outputMessage;
    /// <summary>
    /// Optional progress bar, null-checked before every use. It is only assigned when
    /// StartDbUpdateToMagpie gets a non-null bar, so a later call with null keeps using the earlier
    /// bar.
    /// </summary>
    ProgressBar _pbDbUpdateAssi;

    /// <summary>
    /// Path to database.
    /// </summary>
    public string DataPath 
    {
      get { return _dataPath; }

      set
      {
        try
        {
          _dataPath = value;

          // Null or empty becomes string.Empty. Exactly one trailing separator is removed, so
          // "C:\Data\" becomes "C:\Data", while "C:\Data\\" keeps one backslash. Only
          // Path.DirectorySeparatorChar is checked, so a trailing '/' on Windows stays.
          if (string.IsNullOrEmpty(_dataPath))
          {
            _dataPath = string.Empty;
          }
          else if (_dataPath[_dataPath.Length - 1] == Path.DirectorySeparatorChar)
          {
            _dataPath = _dataPath.Substring(0, _dataPath.Length - 1);
          }
        }
        catch (System.Exception)
        {
          // A null path is treated like an empty one by StartDbUpdateToMagpie and
          // GetDatabaseTargetPath, since both test it with string.IsNullOrEmpty.
          _dataPath = null;
        }
      }
    }

    /// <summary>
    /// Application Id.
    /// </summary>
    public string AppId { get; set; }


    /// <summary>
    /// Init function.
    /// </summary>
    /// <returns></returns>
    public bool Init()
    {
      // Both servers are created from DataPath and AppId, and the target is created even when the
      // source returned null. A null from either factory is the only failure signal, and the
      // caller then rolls back.
      _outputMessage += "Initialisieren der Datenserver";
      _outputMessage += "\n";

      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      _elsterDataServer = InitElsterDb();
      _magpieDataServer = InitMagpieDb();

      if (_elsterDataServer == null || _magpieDataServer == null)
      {
        _outputMessage += "Fehler beim Initialisieren des DB Updates";
        _outputMessage += "\n";
        return false;
      }
      _outputMessage += "Initialisierung erfolgreich";
      _outputMessage += "\n";
      return true;
    }


    /// <summary>
    /// The DB Update Main Function
    /// </summary>
    /// <param name="pbUpdate">The progress bar control element thats handled from the caller.</param>
    /// <returns></returns>
    public bool StartDbUpdateToMagpie(ProgressBar pbUpdate)
    {
      // Returns false at once, before the cursor or progress bar are touched and without writing a
      // log.
      if (string.IsNullOrEmpty(DataPath))
      {
        // it is not a valid elster database
        return false;
      }

      // Any one of four files stops a new run. FinishDbUpdateToMagpie writes dbuDone and
      // Elster._sdbDeprecated, Magpie.sdb is the target itself, and Rollback writes dbuFailed.
      // Each case logs and returns true. WriteLogFile here is outside the try, so a log write
      // error reaches the caller.
      if (File.Exists(Path.Combine(DataPath, "dbuDone")) ||
          File.Exists(Path.Combine(DataPath, "Elster._sdbDeprecated")) ||
          File.Exists(Path.Combine(DataPath, "Magpie.sdb")) ||
          File.Exists(Path.Combine(DataPath, "dbuFailed")))
      {
        _outputMessage += "Datenbankupdate wurde bereits erfolgreich durchgeführt und wird daher nicht gestartet.";
        _outputMessage += "\n";
        WriteLogFile();
        return true;
      }

      // Every return after this point resets the cursor to Default.
      Cursor.Current = Cursors.WaitCursor;

      // The bar runs from 0 to 10 in steps of 1. A full successful run calls PerformStep eleven
      // times: here, in Init, in both server inits, four times in UpdateElsterDbToMagpie, in the
      // success branch, in FinalUpdateStep and in WriteLogFile. PerformStep stops at Maximum, so
      // the bar is already full when the log is written.
      if (pbUpdate != null)
      {
        _pbDbUpdateAssi = pbUpdate;
        _pbDbUpdateAssi.Minimum = 0;
        _pbDbUpdateAssi.Step = 1;
        _pbDbUpdateAssi.Maximum = 10;
      }

      _outputMessage += string.Format("Start des DB Updates {0}", DateTime.Now);
      if (_pbDbUpdateAssi != null)
      {
        // Increment List Progress Bar 
        _pbDbUpdateAssi.PerformStep();
      }
      _outputMessage += "\n";

      try
      {
        // When Init fails, Rollback still runs. The dbuFailed marker it writes makes later calls
        // skip the update for this DataPath.
        if (!Init())
        {
          if (_pbDbUpdateAssi != null)
          {
            _pbDbUpdateAssi.PerformStep();
            // Increment List Progress Bar 
          }
          _outputMessage += "Datenbankupdate nach Initialisierung abgebrochen";
          _outputMessage += "\n";
          Rollback();
          WriteLogFile();

          Cursor.Current = Cursors.Default;
          return false;
        }

        // UpdateElsterDbToMagpie returns false as soon as one table fails. Exceptions from the
        // table copies are handled by the catch below.
        if (UpdateElsterDbToMagpie())
        {
          if (_pbDbUpdateAssi != null)
          {
            _pbDbUpdateAssi.PerformStep();
            //Increment List ProgressBar
          }
          _outputMessage += "Datenbankupdate erfolgreich durchgelaufen";
          _outputMessage += "\n";
          // FinalUpdateStep and WriteLogFile run inside the try. An exception from either one,
          // thrown after all tables were copied, lands in the catch below, which then rolls back
          // and deletes Magpie.sdb.
          FinalUpdateStep();
          WriteLogFile();

          Cursor.Current = Cursors.Default;
          return true;
        }
        else
        {
          if (_pbDbUpdateAssi != null)
          {
            _pbDbUpdateAssi.PerformStep();
            // Increment List Progress Bar 
          }
          // A table copy returned false. Rollback deletes the partly filled Magpie.sdb and leaves
          // the dbuFailed marker.
          _outputMessage += "Datenbankupdate fehlgeschlagen";
          _outputMessage += "\n";
          Rollback();
          WriteLogFile();
        }

        Cursor.Current = Cursors.Default;
        return false;
      }
      catch (System.Exception ex)
      {
        // Any exception from Init, the table copies or the final step ends here. Rollback catches
        // its own errors, but WriteLogFile does not, so a failure writing the log propagates out
        // of this catch.
        _outputMessage += string.Format("Datenbankupdate fehlgeschlagen: \n {0}", ex.Message);
        _outputMessage += "\n";
        Rollback();
        WriteLogFile();
        Cursor.Current = Cursors.Default;
        return false;
      }
    }

    /// <summary>
    /// The DB Update Main Function. Use this method if you do not need any progress bar.
    /// </summary>
    public bool StartDbUpdateToMagpie()
    {
      // Runs the same update with a null bar. A bar passed in an earlier call on this instance is
      // still advanced.
      return StartDbUpdateToMagpie(null);
    }

    /// <summary>
    /// Marks the update process as done. At the very end of a ELSTER DB Updateprocedure.
    /// </summary>
    public void FinishDbUpdateToMagpie()
    {
      // StartDbUpdateToMagpie does not call this method. Path.Combine throws for a null DataPath
      // here, before any try block.
      string dbuDoneFilePath = Path.Combine(DataPath, "dbuDone");
      string elsterOldDatabaseFile = Path.Combine(DataPath, "Elster.sdb");
      string elsterOldDatabaseRenamed = Path.Combine(DataPath, "Elster._sdbDeprecated");

      // Once either marker exists, calling this again changes nothing.
      if (File.Exists(dbuDoneFilePath) || File.Exists(elsterOldDatabaseRenamed))
      {
        // update already done
        return;
      }

      // The two steps are independent: a failure writing dbuDone is only added to the buffer, and
      // the rename is still tried. This method never calls WriteLogFile, so these messages reach
      // the log only through a later run.
      try
      {
        if (!File.Exists(dbuDoneFilePath))
        {
          File.WriteAllText(dbuDoneFilePath, "dbuDone");
        }
      }
      catch
      {
        _outputMessage += "DbDone-Datei konnte nicht geschrieben werden.";
        _outputMessage += "\n";
      }

      try
      {
        // The rename is a copy followed by a delete. If the delete fails, both files remain and
        // the catch records it. File.Copy does not overwrite, but the early return above means the
        // new name did not exist at that check.
        if (File.Exists(elsterOldDatabaseFile))
        {
          File.Copy(elsterOldDatabaseFile, elsterOldDatabaseRenamed);
          File.Delete(elsterOldDatabaseFile);
        }
      }
      catch
      {
        _outputMessage += "Alte ELSTER DB konnte nicht in 'Elster._sdbDeprecated' umbenannt werden.";
        _outputMessage += "\n";
      }
    }

    /// <summary>
    /// Gets the target directory path for copying the necessary startup database files.
    /// </summary>
    /// <returns></returns>
    public string GetDatabaseTargetPath()
    {
      // Falls back to ElsterDbDeclarations.ProAppDataPath when DataPath is null or empty. The base
      // folder must already exist, or the result is an empty string, which both Assure methods
      // treat as failure.
      string databaseTargetPath = string.IsNullOrEmpty(DataPath) ?
                                  ElsterDbDeclarations.ProAppDataPath :
                                  DataPath;

      if (!Directory.Exists(databaseTargetPath))
      {
        return string.Empty;
      }

      // Only the subfolder chosen by FileUtils.GetValidElsterDatabaseSubdirectory is created, and
      // CreateDirectory throws if that fails.
      databaseTargetPath = FileUtils.GetValidElsterDatabaseSubdirectory(databaseTargetPath);

      if (!Directory.Exists(databaseTargetPath))
      {
        Directory.CreateDirectory(databaseTargetPath);
      }

      return databaseTargetPath;
    }

    /// <summary>
    /// Copies the "Elster.sdb" if not existing in destination folder.
    /// </summary>
    /// <returns>true if database exists in destination file or copy was successfull. false if copy failed.</returns>
    public bool AssureExistingElsterDatabase()
    {
      // The bar advances one step even when the method then returns false.
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      string databaseTargetPath = GetDatabaseTargetPath();

      if (string.IsNullOrEmpty(databaseTargetPath))
      {
        // Can not create destination directory.
        return false;
      }

      // The helper receives the source folder ElsterDbDeclarations.ElsterDataPath, the target
      // folder, the wanted name Elster.sdb and the name ElsTemplate.sdb. A false result is passed
      // on unchanged.
      if (!FileUtils.AssureExistingFileInTargetPath(ElsterDbDeclarations.ElsterDataPath, databaseTargetPath, "Elster.sdb", "ElsTemplate.sdb"))
      {
        return false;
      }

      // Reset readonly because the file comes from CD. If not set, NHibernate cant open it.
      string elsterDatabaseFilePath = Path.Combine(databaseTargetPath, "Elster.sdb");
      // Clears only the ReadOnly bit and keeps the others: for ReadOnly | Archive, the AND with
      // ~ReadOnly leaves Archive. Errors from the attribute calls are not caught and reach the
      // caller.
      File.SetAttributes(elsterDatabaseFilePath, File.GetAttributes(elsterDatabaseFilePath) & ~FileAttributes.ReadOnly);

      return true;
    }

    /// <summary>
    /// assures that the Magpie.sdb file is in the target directory. Copies it if necessary and returns true if it is.
    /// </summary>
    /// <returns></returns>
    public bool AssureExistingMagpieDatabase()
    {
      // The same steps as AssureExistingElsterDatabase, applied to Magpie.sdb with
      // MagpieTemplate.sdb as the template name.
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      string databaseTargetPath = GetDatabaseTargetPath();

      if (string.IsNullOrEmpty(databaseTargetPath))
      {
        // Can not create destination directory.
        return false;
      }

      if (!FileUtils.AssureExistingFileInTargetPath(ElsterDbDeclarations.ElsterDataPath, databaseTargetPath, "Magpie.sdb", "MagpieTemplate.sdb"))
      {
        return false;
      }

      // Reset readonly because the file comes from CD. If not set, NHibernate cant open it.
      string elsterDatabaseFilePath = Path.Combine(databaseTargetPath, "Magpie.sdb");
      File.SetAttributes(elsterDatabaseFilePath, File.GetAttributes(elsterDatabaseFilePath) & ~FileAttributes.ReadOnly);

      return true;
    }

    #region Helper Methods

    private IElsterDataServer InitElsterDb()
    {
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      // A null return is how Init detects that the source database could not be opened.
      return Tallatix.Elster.DataServer.DataServerProvider.GetInitializedDataServer(DataPath, AppId);

    }

    private MagpieData.IDataServer InitMagpieDb()
    {
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      // The target comes from the DataServerProvider in the DataProvider namespace, a different
      // class from the one used for the source, with the same DataPath and AppId.
      return Lannetra.Components.Elster.DataProvider.DataServerProvider.GetInitializedDataServer(DataPath, AppId);
    }

    /// <summary>
    /// Adds the end time without a trailing newline, then stores the whole buffer in
    /// MagpieDBUpdate.log under Helper.GetElsterLogPath. The file is read whole and rewritten
    /// rather than opened for append, and I/O errors are not caught here.
    /// </summary>
    private void WriteLogFile()
    {
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      _outputMessage += string.Format("Ende des DB Updates {0}", DateTime.Now);

      string fileName = @"MagpieDBUpdate.log";
      string filePath = Path.Combine(Lannetra.Components.ElsterUtilities.Helper.GetElsterLogPath(), fileName);

      // An existing log gets "\n\n" and then the new buffer, so the text of each run follows a
      // blank line.
      if (File.Exists(filePath))
      {
        string temp = File.ReadAllText(filePath);
        temp += "\n\n";
        temp += _outputMessage;
        File.WriteAllText(filePath, temp);
      }
      else
      {//file does not exist just save the new one
        File.WriteAllText(filePath, _outputMessage);
      }
    }

    /// <summary>
    /// The dbuFailed marker is written first, so StartDbUpdateToMagpie will not run again for this
    /// DataPath even if the delete below fails. Magpie.sdb is deleted from DataPath or, only when
    /// it is not there, from DataPath\Elster, so at most one file is removed. Earlier tables were
    /// committed in their own scopes, so deleting the file is the whole rollback.
    /// </summary>
    private void Rollback()
    {
      try
      {
        // Write dbuFailed File
        string dbuFailedFilePath = Path.Combine(DataPath, "dbuFailed");
        if (!File.Exists(dbuFailedFilePath))
        {
          File.WriteAllText(dbuFailedFilePath, "dbuFailed");
        }

        // Delete Magpie.sdb
        if (File.Exists(Path.Combine(DataPath, "Magpie.sdb")))
        {
          File.Delete(Path.Combine(DataPath, "Magpie.sdb"));
        }
        else if (File.Exists(Path.Combine(DataPath, "Elster", "Magpie.sdb")))
        {
          File.Delete(Path.Combine(DataPath, "Elster", "Magpie.sdb"));
        }
      }
      catch (System.Exception ex)
      {
        // The early return skips the success message whenever writing the marker or deleting the
        // file threw.
        _outputMessage += string.Format("Fehler beim Löschen der Datei {0}", ex.Message);
        _outputMessage += "\n";
        return;
      }
      _outputMessage += "Datei erfolgreich gelöscht";
      _outputMessage += "\n";
    }

    // Wird erst ganz am Ende des DBUpdates aufgerufen
    private bool FinalUpdateStep()
    {
      // Sets Version 2.0 and Status "Update succeeded" on the first record of the target general
      // table. This replaces the 1.5 and "Update in progress" written by UpdateGeneralTable; any
      // further records keep those values. With an empty table nothing changes and true is still
      // returned.
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }
      using (new EntityContextScope(_magpieDataServer.GetEntityContextScope()))
      {
        IList<MagpieData.GeneralEntity> list = _magpieDataServer.GetGeneralList();

        if (list.Count > 0)
        {
          using (EntityTransactionScope scope = new EntityTransactionScope())
          {
            if (list.Count >= 1)
            {
              MagpieData.GeneralEntity generalMagpie = list[0];
              generalMagpie.Version = @"2.0";
              generalMagpie.Status = "Update succeeded";
            }
            else
            {
              _outputMessage += "FinalUpdateStep: No Data in GeneralTable";
              _outputMessage += "\n";
            }
            scope.Complete();
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Copies the tables in a fixed order (certificates, general, send cases, tax data) and stops
    /// at the first one returning false, so later tables are never attempted. A failing table still
    /// advances the bar one step.
    /// </summary>
    private bool UpdateElsterDbToMagpie()
    {
      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }

      if (!UpdateCertificatesTable())
      {
        if (_pbDbUpdateAssi != null)
        {
          _pbDbUpdateAssi.PerformStep();
        }
        return false;
      }

      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }

      if (!UpdateGeneralTable())
      {
        if (_pbDbUpdateAssi != null)
        {
          _pbDbUpdateAssi.PerformStep();
        }
        return false;
      }

      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }


      if (!UpdateSendCaseTable())
      {
        if (_pbDbUpdateAssi != null)
        {
          _pbDbUpdateAssi.PerformStep();
        }
        return false;
      }

      if (_pbDbUpdateAssi != null)
      {
        _pbDbUpdateAssi.PerformStep();
      }

      if (!UpdateTaxDataTable())
      {
        if (_pbDbUpdateAssi != null)
        {
          _pbDbUpdateAssi.PerformStep();
        }
        return false;
      }

      return true;
    }

    private bool UpdateCertificatesTable()
    {
      // A null list is the only failure result. An empty list gives zero target records and still
      // returns true.
      IList<CertificatesEntity> certificatesEntityList = _elsterDataServer.GetCertificateList();

      if (certificatesEntityList == null)
      {
        _outputMessage += "UpdateCertificatesTable: certificatesEntityList == null"; _outputMessage += "\n";
        return false;
      }

      // prepare Magpie CertificatesEntity
      using (new EntityContextScope(_magpieDataServer.GetEntityContextScope()))
      {
        EntityAccessor<MagpieData.CertificatesEntity> entityAccessorCertificatesMagpie = new EntityAccessor<MagpieData.CertificatesEntity>();

        if (entityAccessorCertificatesMagpie == null)
        {
          _outputMessage += "UpdateCertififcateTable: entityAccessorCertifictaeMagpie == null"; _outputMessage += "\n";
          return false;
        }
        int succ = 0;
        int total = certificatesEntityList.Count;
        // Complete is reached only after every record has been filled. An exception inside the
        // loop leaves the scope without Complete and propagates to the catch in
        // StartDbUpdateToMagpie.
        using (EntityTransactionScope scope = new EntityTransactionScope())
        {
          foreach (CertificatesEntity tmpCertificateEntity in certificatesEntityList)
          {
            MagpieData.CertificatesEntity tmpCertificateEntityMagpie = entityAccessorCertificatesMagpie.New();

            tmpCertificateEntityMagpie.Key = tmpCertificateEntity.Key;

            // Splitet den Zertifikatspfad+Name und den Wert
            string certificatePath = string.Empty;
            string certificateThumbprint = string.Empty;
            // CertificateName holds a path and a thumbprint separated by '|'. For example,
            // "C:\Certs\a.pfx|AB12" gives PathToCertificate "C:\Certs", Filename "a.pfx" and Value
            // "AB12". Without a '|', Value stays empty, and any parts after the second are
            // ignored.
            if (!string.IsNullOrEmpty(tmpCertificateEntity.CertificateName))
            {
              string[] properties = tmpCertificateEntity.CertificateName.Split(new char[] { '|' });

              certificatePath = properties.Length == 0 ? "" : properties[0];
              certificateThumbprint = properties.Length > 1 ? properties[1] : "";
            }

            tmpCertificateEntityMagpie.PathToCertificate = string.IsNullOrEmpty(certificatePath) ? string.Empty : Path.GetDirectoryName(certificatePath);
            // Password and CertificateName are always empty in the target, so the old combined
            // text is not kept.
            tmpCertificateEntityMagpie.Password = string.Empty;
            tmpCertificateEntityMagpie.Filename = Path.GetFileName(certificatePath);
            tmpCertificateEntityMagpie.CertificateName = string.Empty;
            tmpCertificateEntityMagpie.Value = certificateThumbprint;
            // succ counts every loop pass and no record is skipped, so the logged counts are equal
            // whenever the message is written.
            succ++;
          }
          scope.Complete();
          _outputMessage += string.Format("UpdateCertificatesTable: Es wurden {0} von {1} Datensätze in die neue Tabelle übernommen", succ, total); _outputMessage += "\n";
        }
      }
      _outputMessage += "UpdateCertificatesTable erfolgreich durchgeführt"; _outputMessage += "\n";
      return true;
    }

    private bool UpdateGeneralTable()
    {
      // A null list fails the step. Three source columns pack several '|'-separated values, which
      // are split into separate target columns.
      IList<GeneralEntity> GeneralEntityList = _elsterDataServer.GetGeneralList();
      if (GeneralEntityList == null)
      {
        _outputMessage += "UpdateGeneralTable: generalEntityList == null"; _outputMessage += "\n";
        return false;
      }

      // prepare MagpieGeneralEntity
      using (new EntityContextScope(_magpieDataServer.GetEntityContextScope()))
      {
        int succ = 0;
        int total = GeneralEntityList.Count;
        EntityAccessor<MagpieData.GeneralEntity> entityAccessorGeneralMagpie = new EntityAccessor<MagpieData.GeneralEntity>();

        if (entityAccessorGeneralMagpie == null)
        {
          _outputMessage += "UpdateGeneralTable: entityAccessorGeneralMagpie == null"; _outputMessage += "\n";
          return false;
        }

        using (EntityTransactionScope scope = new EntityTransactionScope())
        {
          foreach (GeneralEntity tmpGeneralEntity in GeneralEntityList)
          {
            MagpieData.GeneralEntity tmpGeneralEntityMagpie = entityAccessorGeneralMagpie.New();

            // Every migrated record starts as version 1.5 with Status "Update in progress".
            tmpGeneralEntityMagpie.Version = @"1.5";
            tmpGeneralEntityMagpie.Status = "Update in progress";

            tmpGeneralEntityMagpie.ScaleOption = tmpGeneralEntity.ScaleOption;
            tmpGeneralEntityMagpie.SendCase = tmpGeneralEntity.SendCase;


            tmpGeneralEntityMagpie.SlName = tmpGeneralEntity.SlName;

            tmpGeneralEntityMagpie.SlStrasse = tmpGeneralEntity.SlStrasse;

            tmpGeneralEntityMagpie.SlPlz = tmpGeneralEntity.SlPlz;

            tmpGeneralEntityMagpie.SlOrt = tmpGeneralEntity.SlOrt;

            // CONVERT SlEmail to SlEmail, SlWeb, ArtIntBei, IntFach
            string slEmail = string.Empty;
            string slWeb = string.Empty;
            string datBerName = string.Empty;
            string datBerStrasse = string.Empty;
            string datBerPlz = string.Empty;
            string datBerOrt = string.Empty;
            string datBerTel = string.Empty;
            string datBerEmail = string.Empty;
            string datBerWeb = string.Empty;
            string providerIsCompany = "1";

            // SlEmail holds up to ten parts in a fixed order: email, web, then the DatBer name,
            // street, postcode, city, phone, email, web, and a company flag. Missing parts become
            // empty, except the flag, which defaults to "1". For example, "m|w|n" gives slEmail m,
            // slWeb w and datBerName n, leaves the rest empty, and makes DatBerProviderIsCompany
            // true. Parts beyond the tenth are ignored.
            if (!string.IsNullOrEmpty(tmpGeneralEntity.SlEmail))
            {
              string[] properties = tmpGeneralEntity.SlEmail.Split(new char[] { '|' });
              string tmp = string.Empty;

              tmp = properties.Length == 0 ? "" : properties[0];
              slEmail = tmp;
              tmp = properties.Length > 1 ? properties[1] : "";
              slWeb = tmp;
              if (properties.Length > 2) { tmp = properties[2]; } else { tmp = ""; }
              datBerName = tmp;
              if (properties.Length > 3) { tmp = properties[3]; } else { tmp = ""; }
              datBerStrasse = tmp;
              if (properties.Length > 4) { tmp = properties[4]; } else { tmp = ""; }
              datBerPlz = tmp;
              if (properties.Length > 5) { tmp = properties[5]; } else { tmp = ""; }
              datBerOrt = tmp;
              if (properties.Length > 6) { tmp = properties[6]; } else { tmp = ""; }
              datBerTel = tmp;
              if (properties.Length > 7) { tmp = properties[7]; } else { tmp = ""; }
              datBerEmail = tmp;
              if (properties.Length > 8) { tmp = properties[8]; } else { tmp = ""; }
              datBerWeb = tmp;
              if (properties.Length > 9) { tmp = properties[9]; } else { tmp = "1"; }
              providerIsCompany = tmp;
            }

            // CONVERT SlTel to SlTel, ActiveCertificateCharacteristics
            string slTel = string.Empty;
            string activeCertificateCharacteristics = string.Empty;
            // SlTel holds the phone and the active certificate characteristics. For example,
            // "123|abc" gives SlTel 123 and ActiveCertificateCharacteristics abc.
            if (!string.IsNullOrEmpty(tmpGeneralEntity.SlTel))
            {
              string[] properties = tmpGeneralEntity.SlTel.Split(new char[] { '|' });
              string name = string.Empty;

              name = properties.Length == 0 ? "" : properties[0];
              slTel = name;
              name = properties.Length > 1 ? properties[1] : "";
              activeCertificateCharacteristics = name;
            }
            tmpGeneralEntityMagpie.SlTel = slTel;

            tmpGeneralEntityMagpie.SlEmail = slEmail;

            tmpGeneralEntityMagpie.SlWeb = slWeb;

            tmpGeneralEntityMagpie.SlSignatur = tmpGeneralEntity.SlSignatur;


            tmpGeneralEntityMagpie.SlSignaturType = tmpGeneralEntity.SlSignaturType;


            tmpGeneralEntityMagpie.SlStickName = tmpGeneralEntity.SlStickName;


            // CONVERT SlCardName to SlCardName, SlSignaturePin, SlUsePin
            string slCardName = string.Empty;
            string slSignaturPin = string.Empty;
            string slUsePin = "1";
            // SlCardName holds the card name, the PIN and a save-PIN flag. For example,
            // "Card|1234|0" gives SlSignaturePin 1234 and SlSignatureSavePin false. The flag
            // defaults to "1", so an empty SlCardName or one with fewer than three parts yields
            // true.
            if (!string.IsNullOrEmpty(tmpGeneralEntity.SlCardName))
            {
              string[] properties = tmpGeneralEntity.SlCardName.Split(new char[] { '|' });
              string name = string.Empty;

              name = properties.Length == 0 ? "" : properties[0];
              slCardName = name;
              name = properties.Length > 1 ? properties[1] : "";
              slSignaturPin = name;
              name = properties.Length > 2 ? properties[2] : "1";
              slUsePin = name;
            }
            tmpGeneralEntityMagpie.SlCardName = slCardName;
            tmpGeneralEntityMagpie.SlSignaturePin = slSignaturPin;
            // Only the exact text "1" counts as true; "0", "true" or an empty part give false.
            tmpGeneralEntityMagpie.SlSignatureSavePin = string.Compare(slUsePin, "1") == 0;

            // The decrypt certificate has no source column and always starts empty.
            tmpGeneralEntityMagpie.SlDecryptCertificate = string.Empty;

            tmpGeneralEntityMagpie.DatBerName = datBerName;

            tmpGeneralEntityMagpie.DatBerStrasse = datBerStrasse;

            tmpGeneralEntityMagpie.DatBerPlz = datBerPlz;

            tmpGeneralEntityMagpie.DatBerOrt = datBerOrt;

            tmpGeneralEntityMagpie.DatBerTel = datBerTel;

            tmpGeneralEntityMagpie.DatBerEmail = datBerEmail;

            tmpGeneralEntityMagpie.DatBerWeb = datBerWeb;

            // Uses the same rule as the PIN flag: only "1" gives true, including the default when
            // SlEmail is empty.
            tmpGeneralEntityMagpie.DatBerProviderIsCompany = string.Compare(providerIsCompany, "1") == 0;



            tmpGeneralEntityMagpie.CertificateNumber = tmpGeneralEntity.CertificateNumber;



            tmpGeneralEntityMagpie.HttpsUseProxy = tmpGeneralEntity.HttpsUseProxy;

            tmpGeneralEntityMagpie.HttpsUseUrl = tmpGeneralEntity.HttpsUseUrl;

            tmpGeneralEntityMagpie.HttpsAuthentifyProxy = tmpGeneralEntity.HttpsAuthentifyProxy;

            tmpGeneralEntityMagpie.HttpsIp = tmpGeneralEntity.HttpsIp;

            tmpGeneralEntityMagpie.HttpsIpPort = tmpGeneralEntity.HttpsIpPort;

            tmpGeneralEntityMagpie.HttpsUrl = tmpGeneralEntity.HttpsUrl;

            tmpGeneralEntityMagpie.HttpsUrlPort = tmpGeneralEntity.HttpsUrlPort;



            // Key is copied from the source, so target general records keep their original keys.
            tmpGeneralEntityMagpie.Key = tmpGeneralEntity.Key;

            tmpGeneralEntityMagpie.ActiveCertificateCharacteristics = activeCertificateCharacteristics;
            succ++;
          }
          scope.Complete();
          _outputMessage += string.Format("UpdateGeneralTable: Es wurden {0} von {1} Datensätze in die neue Tabelle übernommen", succ, total);
          _outputMessage += "\n";
        }
      }
      _outputMessage += "UpdateGeneralTable erfolgreich durchgeführt";
      _outputMessage += "\n";
      return true;
    }

    private bool UpdateSendCaseTable()
    {
      // Only Guid and Key of each send case are copied. A null list fails the step, while an empty
      // one succeeds with zero records.
      IList<SendCasesEntity> SendCasesEntityList = _elsterDataServer.GetSendCasesList();

      if (SendCasesEntityList == null)
      {
        _outputMessage += "UpdateSendCaseTable: sendCasesEntityList == null"; _outputMessage += "\n";
        return false;
      }

      // prepare MagpieSendCasesEntity
      using (new EntityContextScope(_magpieDataServer.GetEntityContextScope()))
      {
        int succ = 0;
        int total = SendCasesEntityList.Count;
        EntityAccessor<MagpieData.SendCasesEntity> entityAccessorSendCasesMagpie = new EntityAccessor<MagpieData.SendCasesEntity>();
        if (entityAccessorSendCasesMagpie == null)
        {
          _outputMessage += "UpdateSendCaseTable: entityAccessorSendCasesMagpie == null"; _outputMessage += "\n";
          return false;
        }
        using (EntityTransactionScope scope = new EntityTransactionScope())
        {
          foreach (SendCasesEntity tmpSendCasesEntity in SendCasesEntityList)
          {
            MagpieData.SendCasesEntity tmpSendCasesEntityMagpie = entityAccessorSendCasesMagpie.New();

            tmpSendCasesEntityMagpie.Guid = tmpSendCasesEntity.Guid;

            tmpSendCasesEntityMagpie.Key = tmpSendCasesEntity.Key;
            succ++;
          }
          scope.Complete();
          _outputMessage += string.Format("UpdateSendCaseTable: Es wurden {0} von {1} Datensätze in die neue Tabelle übernommen", succ, total);
          _outputMessage += "\n";
        }
      }
      _outputMessage += "UpdateSendCaseTable erfolgreich durchgeführt";
      _outputMessage += "\n";
      return true;
    }


    private bool UpdateTaxDataTable()
    {
      // Each source record becomes two new target records, a TaxDataEntity for the plain fields
      // and a BlobDataEntity for the large data. The two are linked because the source Guid is
      // stored in both Guid and TaxDataGuid.
      IList<TaxDataEntity> taxDataEntityList = _elsterDataServer.GetTaxDataList();
      if (taxDataEntityList == null)
      {
        _outputMessage += "UpdateTaxDataTable: taxDataEntityList == null"; _outputMessage += "\n";
        return false;
      }
      using (new EntityContextScope(_magpieDataServer.GetEntityContextScope()))
      {
        int succ = 0;
        int total = taxDataEntityList.Count;
        EntityAccessor<MagpieData.TaxDataEntity> entityAccessorTaxDataMagpie = new EntityAccessor<MagpieData.TaxDataEntity>();
        EntityAccessor<MagpieData.BlobDataEntity> entityAccessorBlobDataMagpie = new EntityAccessor<MagpieData.BlobDataEntity>();
        if (entityAccessorTaxDataMagpie == null || entityAccessorBlobDataMagpie == null)
        {
          _outputMessage += "UpdateTaxDataTable: entityAccessorTaxDataMagpie == null || entityAccessorBlobDataMagpie == null"; _outputMessage += "\n";
          return false;
        }
        using (EntityTransactionScope scope = new EntityTransactionScope())
        {
          foreach (TaxDataEntity tmpTaxDataEntity in taxDataEntityList)
          {
            MagpieData.TaxDataEntity tmpTaxDataEntityMagpie = entityAccessorTaxDataMagpie.New();
            MagpieData.BlobDataEntity tmpBlobDataEntityMagpie = entityAccessorBlobDataMagpie.New();

            tmpTaxDataEntityMagpie.Guid = tmpTaxDataEntity.Guid;
            tmpBlobDataEntityMagpie.TaxDataGuid = tmpTaxDataEntity.Guid;

            tmpTaxDataEntityMagpie.Version = tmpTaxDataEntity.Version;
            tmpTaxDataEntityMagpie.Creator = tmpTaxDataEntity.Creator;

            tmpTaxDataEntityMagpie.NameSpace1 = tmpTaxDataEntity.NameSpace1;

            tmpTaxDataEntityMagpie.PgmName = tmpTaxDataEntity.PgmName;

            tmpTaxDataEntityMagpie.PgmId = tmpTaxDataEntity.PgmId;

            tmpTaxDataEntityMagpie.AppTitle = tmpTaxDataEntity.AppTitle;
            tmpTaxDataEntityMagpie.RegPath = tmpTaxDataEntity.RegPath;
            tmpTaxDataEntityMagpie.Testmerker = tmpTaxDataEntity.Testmerker;
            tmpTaxDataEntityMagpie.Preview = tmpTaxDataEntity.Preview;
            tmpTaxDataEntityMagpie.TransferTicket = tmpTaxDataEntity.TransferTicket;
            tmpTaxDataEntityMagpie.NutzdatenTicket = tmpTaxDataEntity.NutzdatenTicket;
            tmpTaxDataEntityMagpie.EStTeleNummer = tmpTaxDataEntity.EStTeleNummer;
            tmpTaxDataEntityMagpie.FirmaId = tmpTaxDataEntity.FirmaId;
            tmpTaxDataEntityMagpie.Firma1 = tmpTaxDataEntity.Firma1;
            tmpTaxDataEntityMagpie.Firma2 = tmpTaxDataEntity.Firma2;
            tmpTaxDataEntityMagpie.Strasse = tmpTaxDataEntity.Strasse;
            tmpTaxDataEntityMagpie.Plz = tmpTaxDataEntity.Plz;
            tmpTaxDataEntityMagpie.Ort = tmpTaxDataEntity.Ort;
            tmpTaxDataEntityMagpie.Tel = tmpTaxDataEntity.Tel;
            tmpTaxDataEntityMagpie.Email = tmpTaxDataEntity.Email;
            tmpTaxDataEntityMagpie.Web = tmpTaxDataEntity.Web;

            tmpTaxDataEntityMagpie.FaName = tmpTaxDataEntity.FaName;
            tmpTaxDataEntityMagpie.FaStrasse = tmpTaxDataEntity.FaStrasse;
            tmpTaxDataEntityMagpie.FaPlz = tmpTaxDataEntity.FaPlz;
            tmpTaxDataEntityMagpie.FaOrt = tmpTaxDataEntity.FaOrt;
            tmpTaxDataEntityMagpie.FaTel = tmpTaxDataEntity.FaTel;
            tmpTaxDataEntityMagpie.FaEmail = tmpTaxDataEntity.FaEmail;
            tmpTaxDataEntityMagpie.FaWeb = tmpTaxDataEntity.FaWeb;

            tmpTaxDataEntityMagpie.SteuerNr = tmpTaxDataEntity.SteuerNr;
            tmpTaxDataEntityMagpie.SteuerId = tmpTaxDataEntity.SteuerId;
            tmpTaxDataEntityMagpie.BundesLand = tmpTaxDataEntity.BundesLand;
            tmpTaxDataEntityMagpie.DatWVonJahr = tmpTaxDataEntity.DatWVonJahr;
            tmpTaxDataEntityMagpie.DatWBisJahr = tmpTaxDataEntity.DatWBisJahr;
            tmpTaxDataEntityMagpie.DatEndElsSend = tmpTaxDataEntity.DatEndElsSend;
            tmpTaxDataEntityMagpie.VonMonat = tmpTaxDataEntity.VonMonat;
            tmpTaxDataEntityMagpie.BisMonat = tmpTaxDataEntity.BisMonat;
            tmpTaxDataEntityMagpie.IsKorrektur = tmpTaxDataEntity.IsKorrektur;
            tmpTaxDataEntityMagpie.IsKennz39ToSend = tmpTaxDataEntity.IsKennz39ToSend;

            tmpTaxDataEntityMagpie.DatLiefTransfHead = tmpTaxDataEntity.DatLiefTransfHead;
            tmpTaxDataEntityMagpie.DatLiefNuDaHead = tmpTaxDataEntity.DatLiefNuDaHead;
            tmpTaxDataEntityMagpie.DatLiefName = tmpTaxDataEntity.DatLiefName;
            tmpTaxDataEntityMagpie.DatLiefStrasse = tmpTaxDataEntity.DatLiefStrasse;
            tmpTaxDataEntityMagpie.DatLiefPlz = tmpTaxDataEntity.DatLiefPlz;
            tmpTaxDataEntityMagpie.DatLiefOrt = tmpTaxDataEntity.DatLiefOrt;
            tmpTaxDataEntityMagpie.DatLiefTel = tmpTaxDataEntity.DatLiefTel;
            tmpTaxDataEntityMagpie.DatLiefEmail = tmpTaxDataEntity.DatLiefEmail;
            tmpTaxDataEntityMagpie.DatLiefWeb = tmpTaxDataEntity.DatLiefWeb;

            tmpTaxDataEntityMagpie.DatSendName = tmpTaxDataEntity.DatSendName;
            tmpTaxDataEntityMagpie.DatSendStrasse = tmpTaxDataEntity.DatSendStrasse;
            tmpTaxDataEntityMagpie.DatSendPlz = tmpTaxDataEntity.DatSendPlz;
            tmpTaxDataEntityMagpie.DatSendOrt = tmpTaxDataEntity.DatSendOrt;
            tmpTaxDataEntityMagpie.DatSendTel = tmpTaxDataEntity.DatSendTel;
            tmpTaxDataEntityMagpie.DatSendEmail = tmpTaxDataEntity.DatSendEmail;
            tmpTaxDataEntityMagpie.DatSendWeb = tmpTaxDataEntity.DatSendWeb;

            tmpTaxDataEntityMagpie.Zeitraum = tmpTaxDataEntity.Zeitraum;
            tmpTaxDataEntityMagpie.Ident = tmpTaxDataEntity.Ident;
            tmpTaxDataEntityMagpie.Status = tmpTaxDataEntity.Status;
            tmpTaxDataEntityMagpie.SendAfterGuid = tmpTaxDataEntity.SendAfterGuid;
            tmpTaxDataEntityMagpie.DateSupplied = tmpTaxDataEntity.DateSupplied;
            tmpTaxDataEntityMagpie.DateDelivered = tmpTaxDataEntity.DateDelivered;
            tmpTaxDataEntityMagpie.UserIdAuthor = tmpTaxDataEntity.UserIdAuthor;
            tmpTaxDataEntityMagpie.UserIdSender = tmpTaxDataEntity.UserIdSender;
            // Some source columns land under other names: Printform becomes Materialnummer, and
            // the Reserve columns below map to named target fields.
            tmpTaxDataEntityMagpie.Materialnummer = tmpTaxDataEntity.Printform;
            tmpTaxDataEntityMagpie.IsProducerTest = tmpTaxDataEntity.IsProducerTest;
            tmpTaxDataEntityMagpie.IsTest = tmpTaxDataEntity.IsTest;
            tmpTaxDataEntityMagpie.IsRepetition = tmpTaxDataEntity.IsRepetition;
            tmpTaxDataEntityMagpie.IsCorrection = tmpTaxDataEntity.IsCorrection;
            tmpTaxDataEntityMagpie.IsToAssignAsSended = tmpTaxDataEntity.IsToAssignAsSended;
            tmpTaxDataEntityMagpie.IsTransferRefund = tmpTaxDataEntity.IsTransferRefund;
            tmpTaxDataEntityMagpie.IsRecallDebtOrder = tmpTaxDataEntity.IsRecallDebtOrder;
            tmpTaxDataEntityMagpie.TaxType = tmpTaxDataEntity.TaxType;
            tmpTaxDataEntityMagpie.Year = tmpTaxDataEntity.Year;
            tmpTaxDataEntityMagpie.Code = tmpTaxDataEntity.Code;
            tmpTaxDataEntityMagpie.FedTaxNr = tmpTaxDataEntity.FedTaxNr;
            tmpTaxDataEntityMagpie.TaxIdentNr = tmpTaxDataEntity.TaxIdentNr;
            tmpTaxDataEntityMagpie.CompanyGuid = tmpTaxDataEntity.ReserveText1;
            // ReserveText2 is converted by XmlUtils.GetDateFromString. The other Reserve values
            // are copied as they are.
            tmpTaxDataEntityMagpie.DateAbrech = XmlUtils.GetDateFromString(tmpTaxDataEntity.ReserveText2);
            tmpTaxDataEntityMagpie.EricTransferHandle = tmpTaxDataEntity.ReserveText3;
            tmpTaxDataEntityMagpie.HideTaxCase = tmpTaxDataEntity.ReserveFlag1;
            tmpTaxDataEntityMagpie.EricReturnCode = tmpTaxDataEntity.ReserveInt1;

            // The blob fields go to the paired record. ReserveBlob1 to 3 become
            // ElstamListenabhBest, PdfInfoProtocol and SendCaseCertificateCharacteristics.
            tmpBlobDataEntityMagpie.Data = tmpTaxDataEntity.Data;
            tmpBlobDataEntityMagpie.Result = tmpTaxDataEntity.Result;
            tmpBlobDataEntityMagpie.Protocol = tmpTaxDataEntity.Protocol;
            tmpBlobDataEntityMagpie.Employees = tmpTaxDataEntity.Employees;
            tmpBlobDataEntityMagpie.PdfProtocol = tmpTaxDataEntity.PdfProtocol;
            tmpBlobDataEntityMagpie.ElstamListenabhBest = tmpTaxDataEntity.ReserveBlob1;
            tmpBlobDataEntityMagpie.PdfInfoProtocol = tmpTaxDataEntity.ReserveBlob2;
            tmpBlobDataEntityMagpie.SendCaseCertificateCharacteristics = tmpTaxDataEntity.ReserveBlob3;
            succ++;
          }
          // An exception while copying any record leaves the scope without Complete and
          // propagates, and the count message is then not written.
          scope.Complete();
          _outputMessage += string.Format("UpdateTaxDataTable: Es wurden {0} von {1} Datensätze in die neue Tabelle übernommen", succ, total);
          _outputMessage += "\n";
        }
      }
      _outputMessage += "UpdateTaxDataTable erfolgreich durchgeführt";
      _outputMessage += "\n";
      return true;
    }

    #endregion Helper Methods
  }
}
