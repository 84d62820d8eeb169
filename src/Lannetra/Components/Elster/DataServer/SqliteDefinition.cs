/*
 * Provides helpers for the tax data store. They read two per-user registry options that lock the
 * year, map the database tax type enum to the interface enum and to German display names, and
 * purge payroll and ELStAM cases twelve years old. The derived DataTools20 writes a batch of case
 * ids as send-case rows in one transaction and then records how many it wrote.
 */
using System;
using System.Collections.Generic;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        private static readonly VALVAVEL.Core.Diagnostics.LoggingV4.Logger Log = VALVAVEL.Core.Diagnostics.LoggingV4.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True only when the registry string is exactly "1"; any other value, or a null result,
        /// gives false.
        /// </summary>
        public bool IsLockYearsRegKeySet()
        {
            return global::Lannetra.Components.ElsterUtilities.RegUtil.GetRegString("HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\LockYears") == "1";
        }
        /// <summary>
        /// Returns the registry value as a raw string with no parsing, so callers must handle a
        /// missing or non-numeric year themselves.
        /// </summary>
        public string GetLockedYearFromRegistry()
        {
            return global::Lannetra.Components.ElsterUtilities.RegUtil.GetRegString("HKEY_CURRENT_USER\\Software\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\LockYear");
        }

        /// <summary>
        /// One-to-one mapping in which only the letter casing of some names changes (LstA becomes
        /// LStA). Any value not listed throws InvalidEnumArgumentException, so a new database tax
        /// type needs a case here.
        /// </summary>
        public static ElsterInterfaces.V2.ElsterTaxType GetElsterTaxType(global::Lannetra.Components.Elster.DbDeclarations.ElsterDbDeclarations.TaxType taxType)
        {
            switch (taxType)
            {
                case DbDeclarations.ElsterDbDeclarations.TaxType.LstA: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.LStA;
                case DbDeclarations.ElsterDbDeclarations.TaxType.UstVa: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.UStVA;
                case DbDeclarations.ElsterDbDeclarations.TaxType.UstDv: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.UStDV;
                case DbDeclarations.ElsterDbDeclarations.TaxType.UstE: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.UstE;
                case DbDeclarations.ElsterDbDeclarations.TaxType.Zm: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.Zm;
                case DbDeclarations.ElsterDbDeclarations.TaxType.LstB: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.LStB;
                case DbDeclarations.ElsterDbDeclarations.TaxType.EstE: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.EStE;
                case DbDeclarations.ElsterDbDeclarations.TaxType.Ebilanz: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.Ebilanz;
                case DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAn: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.ElstamAn;
                case DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAb: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.ElstamAb;
                case DbDeclarations.ElsterDbDeclarations.TaxType.ElstamUm: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.ElstamUm;
                case DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAenListAbh: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.ElstamAenListAbh;
                case DbDeclarations.ElsterDbDeclarations.TaxType.EueR: return global::Lannetra.Components.ElsterInterfaces.V2.ElsterTaxType.EueR;
                default: throw new System.ComponentModel.InvalidEnumArgumentException("Given TaxType not supported");
            }
        }

        /// <summary>
        /// The match is case-sensitive and expects the interface spellings, so "LstA" or "UstVa"
        /// fall through. LStB, EStE, Ebilanz, EueR and the ELStAM types also get the generic
        /// "Steueranmeldung".
        /// </summary>
        internal static string GetTaxTypeName(string taxType)
        {
            switch (taxType)
            {
                case "LStA": return "Lohnsteueranmeldung";
                case "UStVA": return "Umsatzsteuervoranmeldung";
                case "UStDV": return "Dauerfristverlaengerung";
                case "UstE": return "Umsatzsteuererklärung";
                case "Zm": return "Zusammenfassende Meldung";
                default: return "Steueranmeldung";
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against the four ELStAM names; anything else, including
        /// null, is false.
        /// </summary>
        private bool IsTaxTypeElstam(string taxType)
        {
            return taxType == "ElstamAn" || taxType == "ElstamAb" || taxType == "ElstamUm" || taxType == "ElstamAenListAbh";
        }

        public void ExecCleanOldTaxCases(string appId)
        {
            // Reads the major file version of the host process's main module, not of this
            // assembly.
            int majorAppVersion = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.FileMajorPart;
            int matchingPeriod = global::Lannetra.Components.ElsterUtilities.AppVersionMapper.GetMatchingPeriod(appId, majorAppVersion);
            int yearNow = System.DateTime.Now.Year;
            // Cleanup runs only when the period mapped from appId and that major version equals
            // the current calendar year; otherwise nothing is counted or deleted.
            if (matchingPeriod != yearNow)
            {
                return;
            }
            // Twelve years before the current year: for a current year Y this targets Y − 12.
            int yearOfOldTaxcases = yearNow - 1 - 11;
            // The count only gates the deletes; if it is zero or less, no removal call is made.
            int nrOfTaxCasesToDelete = ExecNumberOfLogeTaxCases(yearOfOldTaxcases);
            if (nrOfTaxCasesToDelete > 0)
            {
                // Only these six payroll and ELStAM types are purged here; UstVa, UstDv, UstE, Zm, EstE,
                // Ebilanz and EueR cases are left untouched.
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.LstA);
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.LstB);
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAn);
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAb);
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.ElstamUm);
                ExecRemoveTaxDataCases(yearOfOldTaxcases, DbDeclarations.ElsterDbDeclarations.TaxType.ElstamAenListAbh);
            }
        }
    }

    /// <summary>
    /// Adds batch queuing of send cases on top of the shared DataTools helpers.
    /// </summary>
    public class DataTools20 : DataTools
    {
        /// <summary>
        /// Clears the send-case list, then adds one row per id inside a transaction and stores the
        /// count of ids written.
        /// </summary>
        public void EnqueueTaxCases(IEnumerable<Guid> globalIds)
        {
            this.CheckIfObjectIsDisposed();

            // Runs before the entity scope is opened and before any new rows are added.
            CleanupSendCasesGuidList();

            using (new Valvavel.Core.Persistence.EntityContextScope(this.SqLiteEntityContext))
            {
                Valvavel.Core.Persistence.EntityAccessor<SendCasesEntity> sendCasesEntityAccessor = new Valvavel.Core.Persistence.EntityAccessor<SendCasesEntity>();
                // Counts every id enumerated, duplicates included; an empty sequence leaves 0,
                // which is still passed to SetNrOfSendCases.
                int countTaxCases = 0;

                // Complete is reached only after every id has been added, so an exception while
                // enumerating leaves the scope without completion.
                using (Valvavel.Core.Persistence.EntityTransactionScope transactionScope = new Valvavel.Core.Persistence.EntityTransactionScope())
                {
                    foreach (Guid globalId in globalIds)
                    {
                        // Each id is stored as its default 32-digit hyphenated string. Duplicate
                        // ids are not filtered here.
                        sendCasesEntityAccessor.New().Guid = globalId.ToString();
                        countTaxCases += 1;
                    }
                    transactionScope.Complete();
                }

                // Update NrOfSendCases
                this.SetNrOfSendCases(countTaxCases);
            }
        }
    }
}
