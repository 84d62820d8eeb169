using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;

using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;

using Valvavel.Core.Persistence;

using VALVAVEL.Core.Diagnostics.LoggingV4;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        #region Find GUIDs

        #region ExecGetAllGuidsWithTaxTypeElderOrEqualYear
        /// <summary>
        /// Collects all Guids stored in the Elster data base which 
        /// satisfy the combination of tax type and a year elder or equal to the given year
        /// </summary>
        /// <param name="taxTypeText"></param>
        /// <param name="year"></param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        private void ExecGetAllGuidsWithTaxTypeElderOrEqualYear(
            String taxTypeText,
            int year,
            out string guidListOut,
            out int nrOfItems)
        {
            // The outputs are reset first, so an empty result always gives an empty string and a
            // count of 0.
            guidListOut = string.Empty;
            nrOfItems = 0;

            // The scope binds the SQLite entity context for the load and is disposed when the
            // block ends, also when the load throws.
            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, year));

                // This method has no handler for database errors, so any exception from the load
                // reaches the caller unchanged.
                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeElderOrEqualYear);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built. If building the list runs out of
                    // memory, nrOfItems stays nonzero while guidListOut stays empty, so callers
                    // should not rely on both being consistent.
                    nrOfItems = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            // Every Guid is followed by a comma, so the last character is cut off.
                            // Three rows give "a,b,c" rather than "a,b,c,".
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithStatusAndTaxTypeAndCompany
        /// <summary>
        /// Collects all Guids stored in the Elster data base which satisfy the combination
        /// of status, tax type and company id
        /// </summary>
        /// <param name="statusText"></param>
        /// <param name="taxTypeText"></param>
        /// <param name="companyId"></param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        private void ExecGetAllGuidsWithStatusAndTaxTypeAndCompany(
            String statusText,
            String taxTypeText,
            string companyId,
            out string guidListOut,
            out int nrOfItems)
        {
            // The outputs are reset first, so when nothing matches the list is empty and the count
            // is 0.
            guidListOut = string.Empty;
            nrOfItems = 0;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                // The company id goes into the FIRMAID parameter, as in GetTaxCaseIds.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithStatusAndTaxTypeAndCompany);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, so it can be nonzero while the
                    // list stays empty after running out of memory.
                    nrOfItems = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithCompanyAndTaxTypeAndYearAndCode
        /// <summary>
        /// Collects all Guids stored in the Elster data base which satisfy the combination
        /// of company guid, tax type, year and the code
        /// </summary>
        /// <param name="companyGuid"></param>
        /// <param name="taxTypeText"></param>
        /// <param name="year"></param>
        /// <param name="code"></param>
        /// <param name="guidListOut"></param>
        private void ExecGetAllGuidsWithCompanyAndTaxTypeAndYearAndCode(
            String companyGuid,
            String taxTypeText,
            int year,
            int code,
            out string guidListOut)
        {
            // This variant has no count output. Callers must split guidListOut to learn how many
            // matches there are.
            guidListOut = "";

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                // This lookup filters by the company Guid, not by the FIRMAID text.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, year));
                // The code is passed as one value, so it must already be packed the way the stored
                // codes are.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODE, code));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithCompanyGuidTaxTypeYearCode);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // Unlike the other variants, nothing records the number of rows here, so
                    // running out of memory leaves no sign of the result at all.
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithTaxTypeAndFedTaxNrAndNoCmpnyGuid
        /// <summary>
        /// Collects all Guids stored in the Elster data base which satisfy the combination
        /// of tax type and a federal tax number 
        /// </summary>
        /// <param name="taxTypeText"></param>
        /// <param name="fedTaxNumber"></param>
        /// <param name="guidListOut"></param>
        private void ExecGetAllGuidsWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(
            String taxTypeText,
            string fedTaxNumber,
            out string guidListOut,
            out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FEDTAXNR, fedTaxNumber));

                // This select matches the tax type and federal tax number, limited to rows with no
                // company Guid.
                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, as in the other lookups.
                    nrOfItems = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid
        /// <summary>
        /// Collects all Guids stored in the Elster data base which satisfy the combination
        /// of tax type, company and company identification text
        /// </summary>
        /// <param name="taxTypeText"></param>
        /// <param name="companyName"></param>
        /// <param name="companyId"></param>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        private void ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(
            String taxTypeText,
            string companyName,
            string companyId,
            out string guidListOut,
            out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                // The company name goes into the FIRMA1 parameter, and the company id goes into
                // FIRMAID.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FIRMA1, companyName));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeCmpnyNameCmpnyIdAndNoCmpnyGuid);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, as in the other lookups.
                    nrOfItems = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndNoCmpnyGuid
        /// <summary>
        /// Collects all Guids stored in the Elster data base which satisfy the combination
        /// of tax type and a company
        /// </summary>
        /// <param name="taxTypeText"></param>
        /// <param name="companyName"></param>
        /// <param name="guidListOut"></param>
        private void ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(
            String taxTypeText,
            string companyName,
            out string guidListOut,
            out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FIRMA1, companyName));

                // This select matches tax type and company name, limited to rows with no company
                // Guid.
                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndCmpnyNameAndNoCmpnyGuid);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, as in the other lookups.
                    nrOfItems = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        #endregion

        #region ExecGetAllGuidsWithTaxTypeAndNoCmpnyGuid
        /// <summary>
        /// Collects all Guids stored in the Elster data base which only satisfy the combination
        /// of tax type
        /// </summary>
        /// <param name="taxTypeText"></param>
        /// <param name="guidListOut"></param>
        private void ExecGetAllGuidsWithTaxTypeAndNoCmpnyGuid(
            String taxTypeText,
            out string guidListOut,
            out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;

            // This outer handler covers the database load as well as the list building. It shows
            // the error to the user and then throws again.
            try
            {
                using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
                {
                    // Load the Elster Guids with the required parameters
                    QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                    SqlParameterCollection sp = new SqlParameterCollection();
                    sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));

                    // The only filter is the tax type. The select adds the restriction to rows
                    // with no company Guid.
                    IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndNoCmpnyGuid);

                    // The selection is OK
                    // Make an array of Guids using RAM
                    if (guids.Count > 0)
                    {
                        // The count is set before the list is built, as in the other lookups.
                        nrOfItems = guids.Count;
                        try
                        {
                            // Accumulate all Guids and separate them by ","
                            StringBuilder sbuilderOutput = new StringBuilder();
                            foreach (var item in guids)
                            {
                                sbuilderOutput.Append(item.Guid);
                                sbuilderOutput.Append(",");
                            }
                            if (sbuilderOutput.Length > 0)
                            {
                                guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                            }
                        }
                        catch (System.OutOfMemoryException)
                        {
                            string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                            Log.Trace(errorMsg.Substring(0, 30));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // The inner exception's message is appended on a new line, because a data provider
                // often wraps the real cause.
                string text = e.Message;
                if (e.InnerException != null)
                {
                    text += "\n";
                    text += e.InnerException.Message;
                }
                // This is a modal message box. It blocks the calling thread until the user closes
                // it, so it needs a UI thread.
                System.Windows.Forms.MessageBox.Show(text);
                // A bare throw keeps the original stack trace for the caller after the message has
                // been shown.
                throw;
            }
        }

        #endregion

        #region ExecGetAllGuidsWithNoCmpnyGuid
        /// <summary>
        /// Collects all Guids stored in the Elster data base which have no company guid
        /// </summary>
        /// <param name="guidListOut"></param>
        /// <param name="nrOfItems"></param>
        private void ExecGetAllGuidsWithNoCmpnyGuid(out string guidListOut, out int nrOfItems)
        {
            guidListOut = string.Empty;
            nrOfItems = 0;

            // As in the tax type variant, errors are shown to the user and then thrown again, so
            // the caller still sees the failure.
            try
            {
                using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
                {
                    // Load the Elster Guids with the required parameters
                    QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                    // This query takes no filter, so null is passed instead of a parameter
                    // collection.
                    IList<GuidQueryEntity> guids = accessor.LoadEntities(null, GuidQueryEntity.Selects.SelectGuidWithNoCompanyGuid);

                    // The selection is OK
                    // Make an array of Guids using RAM
                    if (guids.Count > 0)
                    {
                        // The count is set before the list is built, as in the other lookups.
                        nrOfItems = guids.Count;
                        try
                        {
                            // Accumulate all Guids and separate them by ","
                            StringBuilder sbuilderOutput = new StringBuilder();
                            foreach (var item in guids)
                            {
                                sbuilderOutput.Append(item.Guid);
                                sbuilderOutput.Append(",");
                            }
                            if (sbuilderOutput.Length > 0)
                            {
                                guidListOut = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                            }
                        }
                        catch (System.OutOfMemoryException)
                        {
                            string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                            Log.Trace(errorMsg.Substring(0, 30));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // The inner exception's message is added so that the box shows the underlying
                // cause as well.
                string text = e.Message;
                if (e.InnerException != null)
                {
                    text += "\n";
                    text += e.InnerException.Message;
                }
                System.Windows.Forms.MessageBox.Show(text);
                throw;
            }
        }

        #endregion

        #region GetTaxCaseIds
        /// <summary>
        /// Retrieves all Elster Guids which are matching the input parameters 
        /// 
        /// The Guids are returned comma separated in the output
        /// parameter: ids 	
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyId"></param>
        /// <param name="payrollDate"></param>
        /// <param name="ids"></param>
        /// <param name="count"></param>
        public void GetTaxCaseIds(ElsterDbDeclarations.TaxType taxType, string companyId, DateTime payrollDate, out string ids, out int count)
        {
            // companyId must not be null, because Trim is called on it before anything else.
            // Surrounding spaces are removed so that padded input still matches the stored
            // FIRMAID.
            companyId = companyId.Trim();
            // The enum is turned into the text stored in the TAXTYPE column before the query is
            // built.
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // The code packs a day and a month as day * 100 + month. This is the code for day 1 of
            // the payroll month: March gives 1 * 100 + 3 = 103.
            int codeZieltagMonat = 100 + payrollDate.Month;
            // This is the code for the last day of the same month, so the two codes bound the
            // whole month. March 2024 gives 31 * 100 + 3 = 3103, and February 2024 gives 29 * 100
            // + 2 = 2902. DaysInMonth takes the year into account, so leap years are handled. The
            // range also holds codes of other months (201 is 2 January), so the query matches the
            // month of the bounds as well.
            int codeMonatLetzterTag = (DateTime.DaysInMonth(payrollDate.Year, payrollDate.Month) * 100) + payrollDate.Month;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId));
                // Only the year of the payroll date is matched directly. The month is covered by
                // the code range below.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, payrollDate.Year));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEBEGIN, codeZieltagMonat));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEEND, codeMonatLetzterTag));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeCompanyYearAndCode);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is stored before the list is built, so on running out of memory
                    // count can be nonzero while ids stays empty.
                    count = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            // The trailing comma is removed, so the result is a plain comma
                            // separated list of ids.
                            ids = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all Elster Guids which are matching the input parameters 
        /// 
        /// The Guids are returned comma separated in the output
        /// parameter: ids 	
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyGuid"></param>
        /// <param name="taxAssessementDate"></param>
        /// <param name="ids"></param>
        /// <param name="count"></param>
        public void GetTaxCaseIdsByTaxAssessementDate(ElsterDbDeclarations.TaxType taxType, string companyGuid, DateTime taxAssessementDate, out string ids, out int count)
        {
            // There is no Trim or null check on companyGuid here, unlike GetTaxCaseIds. The value
            // is passed to the query as given.
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // This is the begin month. It is passed as CODEBEGINMONTHS, and CODEBEGINDAYS is
            // fixed to 1 below.
            int codeBeginMonths = taxAssessementDate.Month;
            // This is the last day of the month. Together with the begin values, the range covers
            // the full month: February 2024 gives day 1, month 2 to day 29, month 2.
            int codeEndDays = DateTime.DaysInMonth(taxAssessementDate.Year, taxAssessementDate.Month);
            int codeEndMonths = taxAssessementDate.Month;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid));
                // The year of the date selects the year, and the day and month codes below select
                // the period within it.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, taxAssessementDate.Year));
                // The begin day is always 1, so the range starts at the first of the month
                // whatever day taxAssessementDate carries.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINDAYS, 1));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINMONTHS, codeBeginMonths));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEENDDAYS, codeEndDays));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEENDMONTHS, codeEndMonths));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeCompanyGuidYearAndCode);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, as in the other lookups.
                    count = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            ids = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all Elster Guids which are matching the input parameters 
        /// 
        /// The Guids are returned comma separated in the output
        /// parameter: ids 	
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyGuid"></param>
        /// <param name="taxAssessementEndDate"></param>
        /// <param name="ids"></param>
        /// <param name="count"></param>
        public void GetTaxCaseIdsByTaxAssessementEndDate(ElsterDbDeclarations.TaxType taxType, string companyGuid, DateTime taxAssessementEndDate, out string ids, out int count)
        {
            // The enum is turned into its stored text form for the TAXTYPE filter.
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // Begin and end are set to the same day and month, so only cases whose code range is
            // this single date are selected. For example, 15 March gives day 15, month 3 to day
            // 15, month 3.
            int codeBeginDays = taxAssessementEndDate.Day;
            int codeBeginMonths = taxAssessementEndDate.Month;
            int codeEndDays = codeBeginDays;
            int codeEndMonths = codeBeginMonths;

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid));
                // The year filter and the single day code together pin the match to one calendar
                // date.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, taxAssessementEndDate.Year));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINDAYS, codeBeginDays));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEBEGINMONTHS, codeBeginMonths));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEENDDAYS, codeEndDays));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.CODEENDMONTHS, codeEndMonths));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeCompanyGuidYearAndCode);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count can be nonzero while ids stays empty if building the list runs out
                    // of memory.
                    count = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            ids = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves all Elster Guids which are matching the input parameters + the filed "AbrechDatum" in the query = payrollDate
        /// 
        /// The Guids are returned comma separated in the output
        /// parameter: ids 	
        /// </summary>
        /// <param name="taxType"></param>
        /// <param name="companyGuid"></param>
        /// <param name="payrollDate"></param>
        /// <param name="ids"></param>
        /// <param name="count"></param>
        public void GetTaxCaseIdsByPayrollDate(ElsterDbDeclarations.TaxType taxType, string companyGuid, DateTime payrollDate, out string ids, out int count)
        {
            // The enum is turned into its stored text form for the TAXTYPE filter.
            string taxTypeText = GetTaxTypeAsString(taxType);

            ids = string.Empty;
            count = 0;

            // The payroll date is sent as eight digits, year then month then day, so it can be
            // compared with the stored AbrechDatum text. For example, 5 March 2024 becomes
            // "20240305". Any time of day is dropped.
            var payrollDateAsString = string.Format("{0:yyyyMMdd}", payrollDate);

            using (var ctxScope = new EntityContextScope(this.SqLiteEntityContext))
            {
                // Load the Elster Guids with the required parameters
                QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

                SqlParameterCollection sp = new SqlParameterCollection();
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid));
                // This is an exact text match, so the stored dates must use the same eight digit
                // form.
                sp.Add(new SqlParameter(GuidQueryEntity.Parameters.DATEABRECH, payrollDateAsString));

                IList<GuidQueryEntity> guids = accessor.LoadEntities(sp, GuidQueryEntity.Selects.SelectGuidWithTaxTypeCompanyPayrollDate);

                // The selection is OK
                // Make an array of Guids using RAM
                if (guids.Count > 0)
                {
                    // The count is set before the list is built, as in the other lookups.
                    count = guids.Count;
                    try
                    {
                        // Accumulate all Guids and separate them by ","
                        StringBuilder sbuilderOutput = new StringBuilder();
                        foreach (var item in guids)
                        {
                            sbuilderOutput.Append(item.Guid);
                            sbuilderOutput.Append(",");
                        }
                        if (sbuilderOutput.Length > 0)
                        {
                            ids = sbuilderOutput.ToString(0, sbuilderOutput.Length - 1);
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        string errorMsg = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                        Log.Trace(errorMsg.Substring(0, 30));
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
