/*
 * Looks up tax case GUIDs in the SQLite entity context and removes outdated files and folders.
 * Each lookup builds SQL parameters from its filters, loads GuidQueryEntity rows with a named
 * select, and hands the GUIDs back as a comma-joined string plus a row count through out
 * parameters. The cleanup reads data folders from the registry and deletes fixed files, year
 * folders, PDF/ZIP files and named subfolders under each one, adding the counts of removed files
 * to _clnPdf and _clnXml along the way. Those counters are then passed to SetRegKeyIfEmpty, so the
 * deletions must run before that step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Lannetra.Components.ElsterUtilities;
using Valvavel.Core.Persistence;
using Lannetra.Components.Elster.DbUtilities;
using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Tallatix.Elster.DataServer
{
    public partial class DataTools
    {
        #region GetGuids

        /// <summary>
        /// Returns the GUIDs that match tax type, company name and company id among cases without a
        /// company GUID, joined with commas. Both outputs are set to "" and 0 first, so every early
        /// return leaves them in that state.
        /// </summary>
        private void ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(string taxTypeText, string companyName,
                                                                           string companyId, out string guidListOut, out int nrOfItems)
        {
            guidListOut = "";
            nrOfItems = 0;

            // The query runs inside a scope over SqLiteEntityContext that is disposed when the
            // block exits, including on the early returns below.
            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                // Three filters are passed: tax type, company name and company id. The named
                // select decides how they are applied.
                SqlParameterCollection parameters = new SqlParameterCollection
                                                        {
                                                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE,
                                                                             taxTypeText),
                                                            new SqlParameter(GuidQueryEntity.Parameters.FIRMA1,
                                                                             companyName),
                                                            new SqlParameter(GuidQueryEntity.Parameters.FIRMAID,
                                                                             companyId)
                                                        };

                IList<GuidQueryEntity> ents = qry.LoadEntities(parameters,
                                                               GuidQueryEntity.Selects
                                                                   .SelectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid);

                // No rows ends here with guidListOut "" and nrOfItems 0.
                if (ents.Count <= 0)
                    return;

                // The count is set before the list is built, so after an out-of-memory failure
                // below nrOfItems still holds the row count while guidListOut stays "".
                nrOfItems = ents.Count;
                try
                {
                    StringBuilder sb = new StringBuilder();

                    // A comma follows every GUID. For rows A and B this gives "A,B,", and the
                    // ToString call below drops the last character to give "A,B".
                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        guidListOut = sb.ToString(0, sb.Length - 1);

                    return;
                }
                catch (OutOfMemoryException)
                {
                    // Running out of memory while joining is only traced, not rethrown; the caller
                    // gets an empty list with a non-zero count.
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Works the same way as the method above but filters only on tax type and company name, so
        /// rows with any company id can match.
        /// </summary>
        private void ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(string taxTypeText, string companyName,
                                                                    out string guidListOut, out int nrOfItems)
        {
            guidListOut = "";
            nrOfItems = 0;

            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection parameters = new SqlParameterCollection
                                                        {
                                                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE,
                                                                             taxTypeText),
                                                            new SqlParameter(GuidQueryEntity.Parameters.FIRMA1,
                                                                             companyName)
                                                        };

                IList<GuidQueryEntity> ents = qry.LoadEntities(parameters,
                                                               GuidQueryEntity.Selects
                                                                   .SelectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid);
                if (ents.Count <= 0)
                    return;

                nrOfItems = ents.Count;
                try
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        guidListOut = sb.ToString(0, sb.Length - 1);

                    return;
                }
                catch (OutOfMemoryException)
                {
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Filters only on tax type among cases without a company GUID. Unlike the two methods
        /// above, it wraps the whole query in an outer handler that reports failures to the user.
        /// </summary>
        private void ExecGetAllGuidsWithTaxTypeAndNoCmpnyGuid(string taxTypeText, out string guidListOut, out int nrOfItems)
        {
            guidListOut = "";
            nrOfItems = 0;
            try
            {
                // The out-of-memory handler inside swallows only failures of the join; query
                // errors reach the outer catch.
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                    SqlParameterCollection parameters = new SqlParameterCollection
                                                            {
                                                                new SqlParameter(
                                                                    GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)
                                                            };

                    IList<GuidQueryEntity> ents =
                        qry.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndNoCmpnyGuid);
                    if (ents.Count <= 0)
                        return;

                    nrOfItems = ents.Count;
                    try
                    {
                        StringBuilder sb = new StringBuilder();

                        foreach (GuidQueryEntity entity in ents)
                        {
                            sb.Append(entity.Guid);

                            sb.Append(",");
                        }

                        if (sb.Length > 0)
                            guidListOut = sb.ToString(0, sb.Length - 1);
                    }
                    catch (OutOfMemoryException)
                    {
                        string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                        Log.Trace(info.Substring(0, 30));
                    }
                }
            }
            catch (Exception ex)
            {
                // The message box shows the exception message, plus the inner exception's message
                // on a second line when there is one.
                string str = ex.Message;
                if (ex.InnerException != null)
                {
                    str += "\n";
                    str += ex.InnerException.Message;
                }
                MessageBox.Show(str);
                // A bare throw rethrows the same exception with its stack trace, so callers still
                // see the failure after the message box.
                throw;
            }
        }

        /// <summary>
        /// Loads every case without a company GUID, with no filter at all; the select gets null
        /// instead of a parameter collection.
        /// </summary>
        private void ExecGetAllGuidsWithNoCmpnyGuid(out string guidListOut, out int nrOfItems)
        {
            guidListOut = "";
            nrOfItems = 0;
            try
            {
                using (new EntityContextScope(SqLiteEntityContext))
                {
                    QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                    // Null is passed as the parameter set because this select takes no arguments.
                    IList<GuidQueryEntity> ents =
                        qry.LoadEntities(null, GuidQueryEntity.Selects.SelectGuidWithNoCompanyGuid);
                    if (ents.Count <= 0)
                        return;

                    nrOfItems = ents.Count;
                    try
                    {
                        StringBuilder sb = new StringBuilder();

                        foreach (GuidQueryEntity entity in ents)
                        {
                            sb.Append(entity.Guid);

                            sb.Append(",");
                        }

                        if (sb.Length > 0)
                            guidListOut = sb.ToString(0, sb.Length - 1);
                    }
                    catch (OutOfMemoryException)
                    {
                        string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                        Log.Trace(info.Substring(0, 30));
                    }
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
                if (ex.InnerException != null)
                {
                    str += "\n";
                    str += ex.InnerException.Message;
                }
                MessageBox.Show(str);
                throw;
            }
        }
        #endregion GetGuids

        #region Get posibble orphans
        /// <summary>
        /// Returns the GUIDs of cases with the given tax type, company id and year whose day-month
        /// code falls within the month of payrollDate.
        /// </summary>
        public void GetTaxCaseIds(TaxType taxType, string companyId, DateTime payrollDate, out string ids, out int count)
        {
            // The company id is trimmed so stray spaces do not stop the match; a null companyId
            // throws here.
            companyId = companyId.Trim();
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // Codes pack a day and a month as day * 100 + month, so the first of the month is 100
            // + month. March gives 103.
            int codeBegin = 100 + payrollDate.Month;
            // The upper bound is the last day of that month in the same encoding. March gives
            // 31 * 100 + 3 = 3103, and February 2024 gives 29 * 100 + 2 = 2902. DaysInMonth
            // accounts for leap years. The range also holds codes of other months (201 is
            // 2 January), so the query matches the month of the bounds as well.
            int codeEnd = DateTime.DaysInMonth(payrollDate.Year, payrollDate.Month) * 100 + payrollDate.Month;

            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection parameters = new SqlParameterCollection
                                                        {
                                                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE,
                                                                             taxTypeText),
                                                            new SqlParameter(GuidQueryEntity.Parameters.FIRMAID,
                                                                             companyId),
                                                            new SqlParameter(GuidQueryEntity.Parameters.YEAR, payrollDate.Year),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEBEGIN, codeBegin),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEEND, codeEnd)
                                                        };

                // Year and the two code bounds are passed separately, so the code range applies
                // within payrollDate.Year only.
                IList<GuidQueryEntity> ents = qry.LoadEntities(parameters,
                                                      GuidQueryEntity.Selects.
                                                          SelectGuidWithTaxTypeCompanyYearAndCode);

                if (ents.Count <= 0)
                    return;

                // The count is taken before joining, so an out-of-memory failure below leaves ids
                // empty while count stays non-zero.
                count = ents.Count;                
                try
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        ids = sb.ToString(0, sb.Length - 1);
                    
                    return;
                }
                catch (OutOfMemoryException)
                {
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Matches cases by tax type and company GUID, which is passed as the RESERVETEXT1
        /// parameter rather than as the company id. They must fall within the whole month of
        /// taxAssessementDate.
        /// </summary>
        public void GetTaxCaseIdsByTaxAssessementDate(TaxType taxType, string companyGuid, DateTime taxAssessementDate, out string ids, out int count)
        {
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // Day and month bounds go to the query as separate values instead of one packed code.
            // The start is always day 1 of the month.
            int codeBeginMonths = taxAssessementDate.Month;

            int codeEndMonths = taxAssessementDate.Month;
            // The last day comes from DaysInMonth, so February 2023 gives 1 to 28 in month 2, and
            // February 2024 gives 1 to 29.
            int codeEndDays = DateTime.DaysInMonth(taxAssessementDate.Year, taxAssessementDate.Month);

            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection parameters = new SqlParameterCollection
                                                        {
                                                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE,
                                                                             taxTypeText),
                                                            new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT1,
                                                                             companyGuid),
                                                            new SqlParameter(GuidQueryEntity.Parameters.YEAR, taxAssessementDate.Year),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINDAYS, 1),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINMONTHS, codeBeginMonths),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEENDDAYS, codeEndDays),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEENDMONTHS, codeEndMonths)
                                                        };

                IList<GuidQueryEntity> ents =
                    qry.LoadEntities(parameters,
                                     GuidQueryEntity.Selects
                                         .SelectGuidWithTaxTypeCompanyGuidYearAndCode);

                if (ents.Count <= 0)
                    return;

                count = ents.Count;
                try
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        ids = sb.ToString(0, sb.Length - 1);

                    return;
                }
                catch (OutOfMemoryException)
                {
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Uses the same select as GetTaxCaseIdsByTaxAssessementDate but narrows the range to the
        /// single day of taxAssessementEndDate.
        /// </summary>
        public void GetTaxCaseIdsByTaxAssessementEndDate(TaxType taxType, string companyGuid, DateTime taxAssessementEndDate, out string ids, out int count)
        {
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // Start and end get the same day and month. For 30 June 2024 both bounds are day 30,
            // month 6, with year 2024.
            int codeBeginDays = taxAssessementEndDate.Day;
            int codeBeginMonths = taxAssessementEndDate.Month;

            int codeEndDays = taxAssessementEndDate.Day;
            int codeEndMonths = taxAssessementEndDate.Month;

            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection parameters = new SqlParameterCollection
                                                        {
                                                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE,
                                                                             taxTypeText),
                                                            new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT1,
                                                                             companyGuid),
                                                            new SqlParameter(GuidQueryEntity.Parameters.YEAR, taxAssessementEndDate.Year),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINDAYS, codeBeginDays),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINMONTHS, codeBeginMonths),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEENDDAYS, codeEndDays),
                                                            new SqlParameter(GuidQueryEntity.Parameters.CODEENDMONTHS, codeEndMonths)
                                                        };

                IList<GuidQueryEntity> ents =
                    qry.LoadEntities(parameters,
                                     GuidQueryEntity.Selects
                                         .SelectGuidWithTaxTypeCompanyGuidYearAndCode);

                if (ents.Count <= 0)
                    return;

                count = ents.Count;
                try
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        ids = sb.ToString(0, sb.Length - 1);

                    return;
                }
                catch (OutOfMemoryException)
                {
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        /// <summary>
        /// Matches cases whose RESERVETEXT2 parameter equals the payroll date as an eight-digit
        /// string, together with tax type and company GUID.
        /// </summary>
        public void GetTaxCaseIdsByPayrollDate(TaxType taxType, string companyGuid, DateTime payrollDate, out string ids,
                                               out int count)
        {
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // The date becomes year, month and day with no separators; 15 March 2024 gives
            // "20240315". The time of day is dropped.
            string dateString = string.Format("{0:yyyyMMdd}", payrollDate);

            using (new EntityContextScope(SqLiteEntityContext))
            {
                QueryEntityAccessor<GuidQueryEntity> qry = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection parameters =
                    new SqlParameterCollection
                        {
                            new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                            new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT1, companyGuid),
                            new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT2, dateString)
                        };

                IList<GuidQueryEntity> ents = qry.LoadEntities(parameters,
                                                               GuidQueryEntity.Selects.
                                                                   SelectGuidWithTaxTypeCompanyPayrollDate);

                if (ents.Count <= 0)
                    return;

                count = ents.Count;
                try
                {
                    StringBuilder sb = new StringBuilder();

                    foreach (GuidQueryEntity entity in ents)
                    {
                        sb.Append(entity.Guid);

                        sb.Append(",");
                    }

                    if (sb.Length > 0)
                        ids = sb.ToString(0, sb.Length - 1);

                    return;
                }
                catch (OutOfMemoryException)
                {
                    string info = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                    Log.Trace(info.Substring(0, 30));
                }
            }
        }

        #endregion

        /// <summary>
        /// Removes outdated data under each data folder named in the registry and shows progress in
        /// a ProgressForm. The form is disposed when the using block ends.
        /// </summary>
        public void CleanupDeprecatedElsterData()
        {
            using (var pf = new ProgressForm())
            {
                // The bar advances once after each product block except the last, so it moves six
                // times.
                pf.SetBarMaximum(7);
                // The form is shown only when HideProgressBar is false, but it is still stepped
                // and closed either way.
                if (!HideProgressBar)
                    pf.Show();

                // This path goes to the cleanup without a check for "", because
                // CleanupDeprecatedElsterDataFromGivenPath returns at once on an empty path.
                string elsPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Elektronische Steueranmeldung\Verzeichnisse\Daten");
                CleanupDeprecatedElsterDataFromGivenPath(elsPath);
                pf.PerformBarStep();
                pf.Update();

                string fopaPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
                // An empty registry value skips this product. The cleanup then runs on the
                // ElsdatElster subfolder, not on the data folder itself.
                if (fopaPath != "")
                {
                    CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(fopaPath, ElsdatElster));

                    // Any ElsdatElster folder inside the LXBACKUP backup folder is removed as
                    // well.
                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(fopaPath, "LXBACKUP"), ElsdatElster);
                }
                pf.PerformBarStep();
                pf.Update();

                // This value points at the database folder. Only its backup copy of ElsdatElster
                // is removed, and no file cleanup is run here.
                string fopvPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Datenbank");
                if (fopvPath != "")
                {
                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(fopvPath, "LXBACKUP"), ElsdatElster);
                }

                pf.PerformBarStep();
                pf.Update();

                // This block and the next two follow the same pattern: clean the ElsdatElster
                // subfolder, then remove ElsdatElster under the EXTERN folder.
                string lspPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\lohn + gehalt\Verzeichnisse\Daten");
                if (lspPath != "")
                {
                    CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lspPath, ElsdatElster));

                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(lspPath, "EXTERN"), ElsdatElster);
                }
                pf.PerformBarStep();
                pf.Update();

                string lrwPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\buchhalter\Verzeichnisse\Daten");
                if (lrwPath != "")
                {
                    CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lrwPath, ElsdatElster));

                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(lrwPath, "EXTERN"), ElsdatElster);
                }
                pf.PerformBarStep();
                pf.Update();

                string lkPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\faktura plus\Verzeichnisse\Daten");
                if (lkPath != "")
                {
                    CleanupDeprecatedElsterDataFromGivenPath(Path.Combine(lkPath, ElsdatElster));

                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(lkPath, "EXTERN"), ElsdatElster);
                }
                pf.PerformBarStep();
                pf.Update();

                // For this product only the EXTERN copy is removed, and no progress step follows.
                string lexPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\financial office\Verzeichnisse\Daten");
                if (lexPath != "")
                {
                    DeleteGivenDirFromGivenPathRecursively(Path.Combine(lexPath, "EXTERN"), ElsdatElster);
                }

                // The counters gathered by the deletions above are handed over here, so this must
                // stay after all cleanup calls.
                SetRegKeyIfEmpty("HKEY_CURRENT_USER\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\cln1", _clnPdf);
                SetRegKeyIfEmpty("HKEY_CURRENT_USER\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\cln2", _clnXml);

                // Closing before the using block ends hides the form; disposal follows when the
                // block exits.
                pf.Close();
            }
        }

        /// <summary>
        /// Cleans one data folder. It deletes the two data files, the year folders 2005 through
        /// 2012, and the PDF and ZIP files in its Pdf subfolder.
        /// </summary>
        private void CleanupDeprecatedElsterDataFromGivenPath(string pathName)
        {
            if (pathName == "")
                return;

            //Now,sicher ist sicher...
            if (!Directory.Exists(pathName))
                return;

            // A missing file is skipped, and a failed delete is swallowed.
            DeleteGivenFileFromGivenPath(pathName, "ElsterDaten.xml");
            DeleteGivenFileFromGivenPath(pathName, "ElsterDaten.bkp");

            // Eight folders named "2005" to "2012" are removed with all their contents where they
            // exist.
            for (long l = 2005; l <= 2012; l++)
            {
                DeleteGivenDirFromGivenPathRecursively(pathName, l.ToString());
            }

            // Only files directly inside Pdf are removed; subfolders of Pdf are left alone.
            string pdfPath = Path.Combine(pathName, "Pdf");
            DeleteAllFilesWithGivenExtensionFromGivenPath(pdfPath, "pdf");
            DeleteAllFilesWithGivenExtensionFromGivenPath(pdfPath, "zip");
        }

        /// <summary>
        /// Deletes a single file if it exists. Empty or null arguments do nothing, and any error is
        /// ignored.
        /// </summary>
        private static void DeleteGivenFileFromGivenPath(string pathName, string fileName)
        {
            if (string.IsNullOrEmpty(pathName) || string.IsNullOrEmpty(fileName))
                return;

            string xmlFilePath = Path.Combine(pathName, fileName);
            try
            {
                if (File.Exists(xmlFilePath))
                    File.Delete(xmlFilePath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes parentDir\childDirToDelete and everything below it. Empty or null arguments do
        /// nothing, and errors are swallowed, so a folder can remain without any report.
        /// </summary>
        private void DeleteGivenDirFromGivenPathRecursively(string parentDir, string childDirToDelete)
        {
            if (string.IsNullOrEmpty(parentDir) || string.IsNullOrEmpty(childDirToDelete))
                return;

            string dirPath = Path.Combine(parentDir, childDirToDelete);

            try
            {
                if (Directory.Exists(dirPath))
                {
                    // File attributes are reset before deleting, because a recursive directory
                    // delete fails on read-only files.
                    ForceDeleteForAllFilesInGivenPathRecursively(dirPath);
                    Directory.Delete(dirPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the files with the given extension at the top level of the folder and adds their
        /// number to _clnPdf. The pdf and zip calls both feed that one counter.
        /// </summary>
        private void DeleteAllFilesWithGivenExtensionFromGivenPath(string pathName, string extension)
        {
            if (string.IsNullOrEmpty(pathName) || string.IsNullOrEmpty(extension))
                return;

            if (!Directory.Exists(pathName))
                return;

            try
            {
                DirectoryInfo di = new DirectoryInfo(pathName);
                // The match is on "*.pdf" or "*.zip" in this folder only; subfolders are not
                // searched.
                FileInfo[] fileInfos = di.GetFiles("*." + extension);
                foreach (FileInfo fi in fileInfos)
                {
                    string fileName = Path.Combine(pathName, fi.Name);
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
                // The counter grows by the number of files found, not by the number actually
                // deleted. If an exception stops the loop, nothing is added.
                _clnPdf += fileInfos.Length;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the attributes of all files, depth first, and then deletes the folder tree. Every
        /// level adds its own file count to _clnXml, so a folder with 3 files and a subfolder with
        /// 2 adds 5 in total.
        /// </summary>
        private void ForceDeleteForAllFilesInGivenPathRecursively(string pathName)
        {
            if (!Directory.Exists(pathName))
                return;

            try
            {
                DirectoryInfo di = new DirectoryInfo(pathName);

                var fis = di.GetFiles("*.*");
                foreach (var fi in fis)
                {
                    // Read-only, hidden or system flags are reset to Normal so the deletes below
                    // are not refused.
                    File.SetAttributes(Path.Combine(pathName, fi.Name), FileAttributes.Normal);
                }

                foreach (var dir in Directory.GetDirectories(pathName))
                {
                    // GetDirectories returns full paths, and Path.Combine returns its second
                    // argument when that one is rooted. So subPath equals dir.
                    string subPath = Path.Combine(pathName, dir);
                    ForceDeleteForAllFilesInGivenPathRecursively(subPath);

                    if (Directory.Exists(subPath))
                    {
                        Directory.Delete(subPath, true);
                    }
                }

                // The folder is deleted after its children. The count for this level is added only
                // if that delete succeeds; any exception is swallowed.
                Directory.Delete(pathName, true);
                _clnXml += fis.Length;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes every case of the given tax type that has no company GUID, one case at a time.
        /// </summary>
        public void DeleteTaxCasesWithTaxTypeAndNoCompanyGuid(TaxType taxType)
        {
            string guidList = string.Empty;
            int countOfTaxCaseOrphans = 0;

            // The helper fills the comma-joined GUID list and its count through ref arguments;
            // nothing is removed when the count is 0.
            ExecGetGuidListWithTaxTypeAndNoCmpnyGuid(taxType, ref guidList, ref countOfTaxCaseOrphans);

            if (countOfTaxCaseOrphans > 0)
            {
                // The list is comma-separated, so splitting it gives one GUID per element.
                string[] guids = guidList.Split(',');
                foreach (string taxCaseElement in guids)
                {
                    // Each removal gets fresh error variables. The results are not checked, so one
                    // failing case does not stop the others.
                    ErrorCode error = ErrorCode.NoError;
                    string errorMessage = "";
                    ExecRemoveSingleTaxDataCase(taxCaseElement, ref error, ref errorMessage);
                }
            }
        }

        /// <summary>
        /// Renames every file with extension extensionOld in the folder, at top level only, to use
        /// extensionNew.
        /// </summary>
        public void RenameAllFileExtensionsInGivenPath(string pathName, string extensionOld, string extensionNew)
        {
            if (!Directory.Exists(pathName))
                return;

            string pattern = "*." + extensionOld;
            DirectoryInfo dirInfo = new DirectoryInfo(pathName);
            FileInfo[] fileInfos = dirInfo.GetFiles(pattern);
            foreach (var fileInfo in fileInfos)
            {
                string newFileName = fileInfo.Name;
                // Replace changes every occurrence of ".old" in the name, not only the ending.
                // "a.tmp" becomes "a.bak", and "a.tmp.tmp" becomes "a.bak.bak".
                newFileName = newFileName.Replace("." + extensionOld, "." + extensionNew);

                string sourcePath = Path.Combine(pathName, fileInfo.Name);
                string destPath = Path.Combine(pathName, newFileName);

                // Nothing catches errors here, so an existing target name or a locked file stops
                // the loop. Files already renamed stay renamed.
                File.Move(sourcePath, destPath);
            }
        }

        /// <summary>
        /// Builds the company GUID list for the supported tax types through GetCompanyGuidList. If
        /// that fails, it deletes the flag file and reports the failure as an ElsterException.
        /// </summary>
        public void ExecGetAndCheckCompanyGuidListWithTaxType(TaxType taxType, string fileElsterInfo, string flagElsterInfo,
            ref bool existsCheckFile, ref string companyGuidListOut, ref int countOfTaxCaseOrphans)
        {
            // All ref outputs are reset first, so an unsupported tax type returns "", 0 and false.
            companyGuidListOut = "";
            countOfTaxCaseOrphans = 0;
            existsCheckFile = false;

            int anzahlUnbekannt = 0;

            // Only these seven tax types are processed; any other type returns at once.
            if (!(taxType == TaxType.LstA || taxType == TaxType.LstB || taxType == TaxType.UstVa
                || taxType == TaxType.UstDv || taxType == TaxType.UstE || taxType == TaxType.EueR
                || taxType == TaxType.Default))
            {
                return;
            }

            // The data path is read from the registry only when both _dataPath and _appId are
            // empty, so a set _appId keeps the current _dataPath.
            if (string.IsNullOrEmpty(_dataPath) && string.IsNullOrEmpty(_appId))
            {
                _dataPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Daten");
            }

            // The flag file path is built before the try block so the catch can delete it.
            string fullPathFlagFile = Path.Combine(Path.Combine(_dataPath, ElsdatElster), flagElsterInfo);
            try
            {
                string mandantenPath = RegUtil.GetRegString(@"HKEY_LOCAL_MACHINE\SOFTWARE\Tallatix\Tallatix professional\Verzeichnisse\Client");

                // The count of unknown entries lands in a local variable and is not passed back to
                // the caller.
                GetCompanyGuidList(taxType, fileElsterInfo, ref existsCheckFile, ref companyGuidListOut, ref anzahlUnbekannt);
            }
            catch (Exception ex)
            {
                if (File.Exists(fullPathFlagFile))
                    File.Delete(fullPathFlagFile);

                // Only the message of the original exception goes into the new ElsterException,
                // which always carries the WriteAccessFailed code.
                string exMessage = string.Format("Fehler bei Elster-Datenbankupdate, Ursache: {0}", ex.Message);
                throw new ElsterException(exMessage, (int)ErrorCode.WriteAccessFailed);
            }
        }
    }
}
