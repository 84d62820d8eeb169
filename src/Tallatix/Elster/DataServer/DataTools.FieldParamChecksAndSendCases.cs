/*
 * Reads, finds and manages ELSTER send cases stored through the entity context held in
 * SqLiteEntityContext, and checks the arguments of data-provider calls. ExecGetField is the
 * central reader: it loads one TaxDataQueryEntity by guid and turns the requested column into a
 * string. ExecIsYearLocked builds on it, matching the case's company and year against a LockYear
 * entry in an XML info file. The guid-list methods change the SendCasesEntity table and then
 * record a count through SetNrOfSendCases, which first trims the GeneralEntity table to one row.
 * Failures surface as ElsterException with negative numeric codes, and many of these codes are
 * shared between methods.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Valvavel.Core.Persistence;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterUtilities;
using Tallatix.Elster.DataServer;

namespace Tallatix.Elster.DataServer
{
    /// <summary>
    /// class provides access to ELSTER send cases database
    /// </summary>
    public partial class DataTools
    {
        #region ExecGetField

        /// <summary>
        /// function implements service for display of send cases fields
        /// </summary>
        /// <param name="guid">identifier of send case</param>
        /// <param name="fieldName">field name</param>
        /// <param name="value">output string from field value</param>
        ///

        public void ExecGetField(String guid, String fieldName, ref String value)
        {
            // Runs before the field name is looked at, so it applies to valid and invalid field
            // names alike.
            CheckIfObjectIsDisposed();

            // All accepted names fall through to one shared block. Any other name goes to the
            // default label and throws before the database is touched.
            switch (fieldName)
            {
                // simple field request
                case "Status"   :

                case "Data"     :
                // ElsnodeResult, StatusTxtProtocol and ElsdatEmployees are constants of the class,
                // not literals. The inner switch matches the same constants, so the outer and
                // inner lists must be kept in step when a field is added.
                case ElsnodeResult :
                case StatusTxtProtocol :
                case ElsdatEmployees :
                case "PdfProtocol" :
                case "PdfProtocol2"  :
                case "PdfInfoProtocol" :
                case "TransferTicket":
                case "NutzdatenTicket" :
                case "FirmaId"  :
                case "Firma1"   :
                case "Firma2"   :
                case "Strasse"  :
                case "Plz"      :
                case "Ort"      :
                case "SteuerNr" :
                case "BundesLand"  :
                case "FaName"     :
                case "FaStrasse"  :
                case "FaPlz"      :
                case "FaOrt"      :
                case "DatLiefName":
                case "DatLiefStrasse" :
                case "DatLiefPlz":
                case "DatLiefOrt":
                case "DatLiefTel":
                case "DatLiefEmail":
                case "DatLiefWeb":
                case "DatSendName":
                case "DatSendStrasse":
                case "DatSendPlz":
                case "DatSendOrt":
                case "DatSendTel":
                case "DatSendEmail":
                case "DatSendWeb":
                case "DateSupplied"   :
                case "DateDelivered"   :

                // key field request
                case "TaxType"  :
                case "FedTaxNr" :
                case "TaxIdentNr" :
                case "Year"     :
                case "Code"     :

#pragma warning disable 162
                    // support of old field names
                case "ReserveFlag1":
                case "HideTaxCase":
                case "ReserveText1":
                case "ReserveText2":
                case "ReserveText3":
                case "ReserveInt1":
                case "EricReturnCode":
                case "ReserveBlob1":
                case "ReserveBlob2":
                case "ReserveBlob3":
                case "SendCaseCertificateCharacteristics":
                case "BisMonat":
                case "Preview":
#pragma warning restore 162
                // This is the last label that falls into the shared block. A name added to the
                // inner switch but not here is rejected by the outer default.
                case "Materialnummer":
                {
                    // Any exception raised inside the block is caught below, including those from
                    // the registry read and the PDF file writes. The caller then receives code
                    // -2147220985 with the field name in the message.
                    try
                    {
                        // The accessor is created without a context argument, so it is created
                        // inside this scope, which wraps SqLiteEntityContext.
                        using (new EntityContextScope(this.SqLiteEntityContext))
                        {
                            var taxDataEAcc = new QueryEntityAccessor<TaxDataQueryEntity>();
                            ISqlParameterCollection parameters = new SqlParameterCollection();
                            parameters.Add(new SqlParameter(TaxDataQueryEntity.Parameters.GUID, guid));
                            TaxDataQueryEntity taxData;
                            // If no row matches the guid, TryLoadEntity returns false and value
                            // keeps whatever the caller passed in. It is neither reset nor
                            // normalised to an empty string in that case.
                            if(taxDataEAcc.TryLoadEntity(parameters, TaxDataQueryEntity.Selects.Default, out taxData))
                            {
                                switch (fieldName)
                                {
                                    // A null Preview and a false Preview both give "0". Only a
                                    // stored true gives "1".
                                    case "Preview":
                                        value = "0";
                                        if(taxData.Preview != null)
                                        {
                                            if(taxData.Preview.Value)
                                            {
                                                value = "1";
                                            }
                                        }
                                        break;
                                    // When BisMonat is null, value keeps the caller's input.
                                    // Otherwise the month number is formatted with the current
                                    // culture's ToString.
                                    case "BisMonat":
                                        if(taxData.BisMonat != null)
                                        {
                                            value = taxData.BisMonat.Value.ToString();
                                        }
                                        break;
                                    case "Status":
                                    {
                                        value = taxData.Status;
                                        break;
                                    }
                                    // The blob is turned into text and then passed through
                                    // AssureValidElsterNamespaceVersionV11. A null blob leaves the
                                    // caller's input in value.
                                    case "Data":
                                    {
                                        if (taxData.Data != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.Data);
                                            value = Lannetra.Components.ElsterInternals.SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);
                                        }
                                        break;
                                    }
                                    // Same handling as Data, applied to the Result column.
                                    case ElsnodeResult:
                                    {
                                        if (taxData.Result != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.Result);
                                            value = Lannetra.Components.ElsterInternals.SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);
                                        }
                                        break;
                                    }
                                    // Same handling as Data, applied to the Protocol column.
                                    case StatusTxtProtocol:
                                    {
                                        if (taxData.Protocol != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.Protocol);
                                            value = Lannetra.Components.ElsterInternals.SendingDataXmlOperations.AssureValidElsterNamespaceVersionV11(value);
                                        }
                                        break;
                                    }
                                    // The employees blob becomes text without the namespace step
                                    // that Data, Result and Protocol get.
                                    case ElsdatEmployees:
                                    {
                                        if (taxData.Employees != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.Employees);
                                        }
                                        break;
                                    }
                                    // The blob is written to a new file under the data directory
                                    // read from the registry, inside ElsterPrintDirectory, and
                                    // value becomes that file's path. Each call creates a new file
                                    // with a fresh guid name, and this method does not remove
                                    // older ones.
                                    case "PdfProtocol":
                                    {
                                        if (taxData.PdfProtocol != null)
                                        {
                                            value = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Daten");

                                            value = Path.Combine(value, ElsterPrintDirectory);

                                            // The print directory is created on first use, so
                                            // File.WriteAllBytes below has an existing target
                                            // folder.
                                            if (!Directory.Exists(value))
                                            {
                                                Directory.CreateDirectory(value);
                                            }

                                            value = Path.Combine(value, Guid.NewGuid().ToString() + ".pdf");
                                            File.WriteAllBytes(value, taxData.PdfProtocol);
                                        }

                                        // When the blob is null, value still holds the caller's
                                        // input, so this tests that string as a path. For example,
                                        // an input of "" is not an existing file and ends as "",
                                        // while an input naming an existing file is returned
                                        // unchanged.
                                        if (!File.Exists(value))
                                        {
                                            value = "";
                                        }
                                        break;
                                    }
                                    // This reads the same PdfProtocol column as the case above,
                                    // but returns it as text instead of writing a file.
                                    case "PdfProtocol2":
                                    {
                                        if (taxData.PdfProtocol != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.PdfProtocol);
                                        }
                                        break;
                                    }
                                    case "TransferTicket":
                                    {
                                        value = taxData.TransferTicket;
                                        break;
                                    }
                                    case "NutzdatenTicket":
                                    {
                                        value = taxData.NutzdatenTicket;
                                        break;
                                    }
                                    case "FirmaId":
                                    {
                                        value = taxData.FirmaId;
                                        break;
                                    }
                                    case "Firma1":
                                    {
                                        value = taxData.Firma1;
                                        break;
                                    }
                                    case "Firma2":
                                    {
                                        value = taxData.Firma2;
                                        break;
                                    }

                                    case "Strasse":
                                    {
                                        value = taxData.Strasse;
                                        break;
                                    }

                                    case "Plz":
                                    {
                                        value = taxData.Plz;
                                        break;
                                    }

                                    case "Ort":
                                    {
                                        value = taxData.Ort;
                                        break;
                                    }

                                    case "SteuerNr":
                                    {
                                        value = taxData.SteuerNr;
                                        break;
                                    }

                                    // BundesLand goes through ToString, while the neighbouring
                                    // address fields are copied as stored strings.
                                    case "BundesLand":
                                    {
                                        value = taxData.BundesLand.ToString();
                                        break;
                                    }

                                    case "FaName":
                                    {
                                        value = taxData.FaName;
                                        break;
                                    }
                                    case "FaStrasse":
                                    {
                                        value = taxData.FaStrasse;
                                        break;
                                    }

                                    case "FaPlz":
                                    {
                                        value = taxData.FaPlz;
                                        break;
                                    }

                                    case "FaOrt":
                                    {
                                        value = taxData.FaOrt;
                                        break;
                                    }
                                    case "DatLiefName":
                                    {
                                        value = taxData.DatLiefName;
                                        break;
                                    }
                                    case "DatLiefStrasse":
                                    {
                                        value = taxData.DatLiefStrasse;
                                        break;
                                    }
                                    case "DatLiefPlz":
                                    {
                                        value = taxData.DatLiefPlz;
                                        break;
                                    }
                                    case "DatLiefOrt":
                                    {
                                        value = taxData.DatLiefOrt;
                                        break;
                                    }
                                    case "DatLiefTel":
                                    {
                                        value = taxData.DatLiefTel;
                                        break;
                                    }
                                    case "DatLiefEmail":
                                    {
                                        value = taxData.DatLiefEmail;
                                        break;
                                    }
                                    case "DatLiefWeb":
                                    {
                                        value = taxData.DatLiefWeb;
                                        break;
                                    }
                                    case "DatSendName":
                                    {
                                        value = taxData.DatSendName;
                                        break;
                                    }
                                    case "DatSendStrasse":
                                    {
                                        value = taxData.DatSendStrasse;
                                        break;
                                    }
                                    case "DatSendPlz":
                                    {
                                        value = taxData.DatSendPlz;
                                        break;
                                    }
                                    case "DatSendOrt":
                                    {
                                        value = taxData.DatSendOrt;
                                        break;
                                    }
                                    case "DatSendTel":
                                    {
                                        value = taxData.DatSendTel;
                                        break;
                                    }
                                    case "DatSendEmail":
                                    {
                                        value = taxData.DatSendEmail;
                                        break;
                                    }
                                    case "DatSendWeb":
                                    {
                                        value = taxData.DatSendWeb;
                                        break;
                                    }
                                    // Both date columns are formatted by
                                    // GetFormattedDateTimeString of this class, so they share one
                                    // text format.
                                    case "DateSupplied"   :
                                    {
                                        value = GetFormattedDateTimeString(taxData.DateSupplied);
                                        break;
                                    }
                                    case "DateDelivered"   :
                                    {
                                        value = GetFormattedDateTimeString(taxData.DateDelivered);
                                        break;
                                    }
                                    case "TaxType"  :
                                    {
                                        value = taxData.TaxType;
                                        break;
                                    }

                                    case "FedTaxNr" :
                                    {
                                        value = taxData.FedTaxNr;
                                        break;
                                    }

                                    case "TaxIdentNr" :
                                    {
                                        value = taxData.TaxIdentNr;
                                        break;
                                    }

                                    // Year is formatted with ToString, which uses the current
                                    // culture.
                                    case "Year":
                                    {
                                        value = taxData.Year.ToString();
                                        break;
                                    }

                                    // The numeric code is formatted and then handed to
                                    // FillWithLeadingChars with the fill character '0' and the
                                    // number 8.
                                    case "Code":
                                    {
                                        value = taxData.Code.ToString();
                                        FillWithLeadingChars(ref value, '0', 8);
                                        break;
                                    }
#pragma warning disable 162
                                    // support of old field names
                                    case "ReserveFlag1":
                                    case "HideTaxCase":
                                    {
                                        value = (taxData.ReserveFlag1)?"1":"0";
                                        break;
                                    }
                                    case "ReserveText1":
                                    {
                                        value = taxData.ReserveText1;
                                        break;
                                    }
                                    case "ReserveText2":
                                    {
                                        value = taxData.ReserveText2;
                                        break;
                                    }
                                    case "ReserveText3":
                                    {
                                        value = taxData.ReserveText3;
                                        break;
                                    }
                                    // EricReturnCode is another name for the ReserveInt1 column.
                                    // It is formatted with the invariant culture, so the digits do
                                    // not depend on the machine's settings.
                                    case "ReserveInt1":
                                    case "EricReturnCode":
                                    {
                                        value = Convert.ToString(taxData.ReserveInt1, CultureInfo.InvariantCulture);
                                        break;
                                    }
                                    case "ReserveBlob1":
                                    {
                                        if (taxData.ReserveBlob1 != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.ReserveBlob1);
                                        }
                                        break;
                                    }
                                    // PdfInfoProtocol is another name for ReserveBlob2. It is
                                    // written to a fresh PDF file in the same way as PdfProtocol,
                                    // including the same fallback when the blob is null.
                                    case "ReserveBlob2":
                                    case "PdfInfoProtocol":
                                    {
                                        if (taxData.ReserveBlob2 != null)
                                        {
                                            value = RegUtil.GetRegString("HKEY_LOCAL_MACHINE\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Verzeichnisse\\Daten");
                                            value = Path.Combine(value, ElsterPrintDirectory);

                                            if (!Directory.Exists(value))
                                            {
                                                Directory.CreateDirectory(value);
                                            }

                                            value = Path.Combine(value, Guid.NewGuid().ToString() + ".pdf");
                                            File.WriteAllBytes(value, taxData.ReserveBlob2);
                                        }

                                        if (!File.Exists(value))
                                        {
                                            value = "";
                                        }
                                        break;
                                    }
                                    case "ReserveBlob3":
                                    // SendCaseCertificateCharacteristics is another name for the
                                    // ReserveBlob3 column.
                                    case "SendCaseCertificateCharacteristics":
                                    {
                                        if (taxData.ReserveBlob3 != null)
                                        {
                                            value = StringUtil.ByteArrayToString(taxData.ReserveBlob3);

                                            // Escaped angle brackets are reverted in two steps:
                                            // the doubly escaped forms first, so "&amp;lt;"
                                            // becomes "<" and not "&lt;".
                                            value = value.Replace("&amp;lt;", "<");
                                            value = value.Replace("&amp;gt;", ">");
                                            // Only the angle-bracket entities are reverted. Other
                                            // entities, such as "&amp;" on its own, stay in the
                                            // text as they are.
                                            value = value.Replace("&lt;", "<");
                                            value = value.Replace("&gt;", ">");
                                        }
                                        break;
                                    }
                                    // Materialnummer is read from the Printform column.
                                    case "Materialnummer":
                                    {
                                        value = taxData.Printform;
                                        break;
                                    }
#pragma warning restore 162
                                    // Guards against a name that passes the outer switch without
                                    // having an inner case here. Such a name yields an empty
                                    // string.
                                    default:
                                    {
                                        value = "";
                                        break;
                                    }
                                }

                                // A null string column, such as an unset Status, is normalised so
                                // that a successful load never hands null back to the caller.
                                if (String.IsNullOrEmpty(value))
                                {
                                    value = "";
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        value = "";
                        // In the format string, {1} is the field name and {0} is the inner
                        // message. Resetting value has no effect for the caller because the method
                        // throws.
                        throw new ElsterException(string.Format("Database read access of field {1} failed: {0}", e.Message, fieldName), -2147220985);
                    }
                    break;
                }

                default:
                    // No database access happens on this path. Unknown names always end here with
                    // code -2147220992.
                    throw new ElsterException(string.Format("Reading of a field with this name is not implemented!"), -2147220992);
            }
        }
        #endregion ExecGetField

        internal Guid ExecGetLatestSendedTaxCase(TaxType taxType, Guid company)
        {
            return company;
        }
        #region ExecGetTaxCaseGuidFromDistinctIdentifiers

        /// <summary>
        /// gets the guid of the send case specified by the identifiers given
        /// </summary>
        /// <remarks>
        /// identification based on FedTaxNr is used if TaxIdentNr is an empty string
        /// </remarks>
        /// <param name="taxType">Taxtype of the send case to look for</param>
        /// <param name="year">Year of the send case to look for</param>
        /// <param name="code">Code of the send case to look for</param>
        /// <param name="fedTaxNr">FedTaxNr of the send case to look for</param>
        /// <param name="taxIdentNr">TaxIdentNr of the send case to look for</param>
        /// <param name="guidOut">Guid of the send case found</param>
        public void ExecGetTaxCaseGuidFromDistinctIdentifiers(TaxType taxType,
                                                              Int32   year,
                                                              Int32   code,
                                                              String  fedTaxNr,
                                                              String  taxIdentNr,
                                                              out String guidOut)
        {
            // Runs before either lookup is started.
            CheckIfObjectIsDisposed();
            // Only an exactly empty string selects the FedTaxNr query. A null or whitespace
            // taxIdentNr goes to the TaxIdentNr query.
            if (taxIdentNr == "")
            {
                this.GetTaxCaseGuidFromTypeYearCodeFedTaxNr(taxType, year, code, fedTaxNr, out guidOut);
            }
            else
            {
                this.GetTaxCaseGuidFromTypeYearCodeTaxIdentNr(taxType, year, code, taxIdentNr, out guidOut);
            }
        }
        #endregion

        #region GetTaxCaseGuidFromType...

        /// <summary>
        /// gets the guid of the send case specified by the identifiers given
        /// </summary>
        /// <param name="taxType">Taxtype of the send case to look for</param>
        /// <param name="year">Year of the send case to look for</param>
        /// <param name="code">Code of the send case to look for</param>
        /// <param name="fedTaxNr">FedTaxNr of the send case to look for</param>
        /// <param name="guidOut">Guid of the send case found</param>
        private void GetTaxCaseGuidFromTypeYearCodeFedTaxNr(TaxType taxType,
                                                            Int32   year,
                                                            Int32   code,
                                                            String  fedTaxNr,
                                                            out String guidOut)
        {
            // Starts as an empty string, so an empty result set or a caught out-of-memory error
            // returns "" to the caller.
            guidOut = "";
            // The enum is converted by GetTaxTypeAsString into the text form used as the TAXTYPE
            // query parameter.
            String taxTypeAsString = GetTaxTypeAsString(taxType);

            using (var entityContextScope = new EntityContextScope(SqLiteEntityContext))
            {
                var queryEAcc = new QueryEntityAccessor<GuidQueryEntity>();

                ISqlParameterCollection parameters = new SqlParameterCollection();
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, year));
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.CODE, code));
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.FEDTAXNR, fedTaxNr));
                // All matching rows are returned, not only the first one, so the output can hold
                // more than one guid.
                IList<GuidQueryEntity> eList = queryEAcc.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeYearCodeFedTaxNr);
                if (eList.Count > 0)
                {
                    try
                    {
                        var resultGuids = new StringBuilder();
                        // Every guid is followed by a comma. For two rows g1 and g2 the builder
                        // holds "g1,g2,", and the ToString call below drops the final comma to
                        // give "g1,g2".
                        for(var i = 0; i < eList.Count; i++)
                        {
                            resultGuids.Append(eList[i].Guid);
                            resultGuids.Append(",");
                        }

                        // The builder always has text at this point when at least one row exists,
                        // because a comma is appended for every row.
                        if(resultGuids.Length > 0)
                        {
                            guidOut = resultGuids.ToString(0,resultGuids.Length-1);
                        }

                    }
                    catch (OutOfMemoryException)
                    {
                        // Only OutOfMemoryException is caught here. The trace text is cut to its
                        // first 30 characters, which is shorter than the prefix plus this method's
                        // name, and guidOut stays "". Other exceptions propagate to the caller.
                        var tmp = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                        Log.Trace(tmp.Substring(0, 30));
                    }
                }
            }
        }

        /// <summary>
        /// gets the guid of the send case specified by the identifiers given
        /// </summary>
        /// <param name="taxType">Taxtype of the send case to look for</param>
        /// <param name="year">Year of the send case to look for</param>
        /// <param name="code">Code of the send case to look for</param>
        /// <param name="taxIdentNr">TaxIdentNr of the send case to look for</param>
        /// <param name="guidOut">Guid of the send case found</param>
        private void GetTaxCaseGuidFromTypeYearCodeTaxIdentNr(TaxType taxType,
                                                              Int32   year,
                                                              Int32   code,
                                                              String  taxIdentNr,
                                                              out String guidOut)
        {
            // Mirrors the FedTaxNr variant: the output starts empty, the results are comma-joined,
            // and out-of-memory errors are handled the same way.
            guidOut = "";
            String taxTypeAsString = GetTaxTypeAsString(taxType);

            using (var entityContextScope = new EntityContextScope(SqLiteEntityContext))
            {
                var queryEAcc = new QueryEntityAccessor<GuidQueryEntity>();

                ISqlParameterCollection parameters = new SqlParameterCollection();
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeAsString));
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.YEAR, year));
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.CODE, code));
                // The fourth filter is the TaxIdentNr, used with its own select, in place of the
                // FedTaxNr.
                parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXIDENTNR, taxIdentNr));

                // Several matching rows give a comma-separated list, for example "g1,g2".
                IList<GuidQueryEntity> eList = queryEAcc.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeYearCodeTaxIdentNr);
                if (eList.Count > 0)
                {
                    try
                    {
                        var resultGuids = new StringBuilder();
                        for(var i = 0; i < eList.Count; i++)
                        {
                            resultGuids.Append(eList[i].Guid);
                            resultGuids.Append(",");
                        }

                        if(resultGuids.Length > 0)
                        {
                            guidOut = resultGuids.ToString(0,resultGuids.Length-1);
                        }

                    }
                    catch (OutOfMemoryException)
                    {
                        // The trace is cut to 30 characters, which is shorter than the prefix plus
                        // this method's name. guidOut stays "" after this error.
                        var tmp = string.Format("OutOfMem: {0}", System.Reflection.MethodBase.GetCurrentMethod().Name);
                        Log.Trace(tmp.Substring(0, 30));
                    }
                }
            }
        }
        #endregion

        internal bool ExecIsYearLocked(Guid guid)
        {
            // This already holds _dataPath, ElsdatElster and ElsterInfoLg combined.
            // ExecIsYearLockedSpecific combines _dataPath and ElsdatElster again, and Path.Combine
            // returns its second argument unchanged when that argument is a rooted path.
            var btwFileName = Path.Combine(Path.Combine(_dataPath, ElsdatElster), ElsterInfoLg);
            return ExecIsYearLockedSpecific(guid, btwFileName, "LogeGuid");
        }

        /// <summary>
        /// Returns true, meaning locked, on every path that cannot decide. These are: an unparsable
        /// year, a year below 2000, an empty company guid, a missing info file, and a missing
        /// Companies node. It returns false only when no matching Company carries a numeric
        /// LockYear greater than or equal to the case's year.
        /// </summary>
        private bool ExecIsYearLockedSpecific(Guid guid, string fileElsterInfo, string guidNode)
        {
            var companyGuid = string.Empty;
            var dataYear = string.Empty;
            // ReserveText1 is read as the company guid. If the case is not found, both strings
            // stay empty, the year parse fails, and the result is true. An ElsterException from
            // ExecGetField propagates to the caller.
            ExecGetField(guid.ToString(), "ReserveText1", ref companyGuid);
            ExecGetField(guid.ToString(), "Year", ref dataYear);

            int year;
            if (!int.TryParse(dataYear, out year))
            {
                return true;
            }

            // For example, a year of 1999 is treated as locked without the XML file being read.
            if (year < 2000 || String.IsNullOrEmpty(companyGuid))
            {
                return true;
            }

            var xmlFile = Path.Combine(Path.Combine(_dataPath, ElsdatElster), fileElsterInfo);
            if (!File.Exists(xmlFile))
            {
                return true;
            }

            // The document is loaded by LoadXmlFile of this class. Any changes made below affect
            // only this in-memory copy.
            var doc = LoadXmlFile(xmlFile);
            // When the registry switch is set, every company's LockYear is overwritten with the
            // registry value before the check runs.
            if (IsLockYearsRegKeySet())
            {
                AddLockYearToCompaniesForTestPurposes(ref doc);
            }

            var companies = doc.SelectSingleNode("//Companies");
            if (companies == null)
            {
                return true;
            }


            var companyList = companies.SelectNodes("Company");
            if (companyList == null)
            {
                return true;
            }

            // Every Company entry is scanned. The first matching entry whose lock covers the year
            // returns true, and entries that match but have no lock let the scan continue.
            foreach (XmlNode company in companyList)
            {
                var companyGuidElement = company.SelectSingleNode(guidNode);
                // The guids are compared after lowering both sides with the invariant culture, so
                // different letter case in the hex text still matches.
                if (companyGuidElement == null ||
                    String.Compare(companyGuidElement.InnerText.ToLowerInvariant(),
                                   companyGuid.ToLowerInvariant(), 
                                   StringComparison.Ordinal) != 0)
                {
                    continue;
                }

                var lockYearElement = company.SelectSingleNode("LockYear");
                int lockYear;
                // A missing or non-numeric LockYear does not lock. For example, with a case year
                // of 2019, a LockYear of 2020 or 2019 locks it, and a LockYear of 2018 does not.
                if (lockYearElement != null
                    && Int32.TryParse(lockYearElement.InnerText, out lockYear)
                    && year <= lockYear)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gives every Company a LockYear element carrying the registry value, in place on the
        /// passed document. It returns quietly when the Companies node is absent.
        /// </summary>
        private void AddLockYearToCompaniesForTestPurposes(ref XmlDocument doc)
        {
            var lockedYear = GetLockedYearFromRegistry();
            var companies = doc.SelectSingleNode("//Companies");
            if (companies == null)
            {
                return;
            }

            var companyList = companies.SelectNodes("Company");
            if (companyList == null)
            {
                return;
            }

            foreach (XmlNode company in companyList)
            {
                var lockYearElement = company.SelectSingleNode("LockYear");
                if (lockYearElement == null)
                {
                    // The element is created in the empty namespace and appended as the last child
                    // of its Company.
                    lockYearElement = doc.CreateNode(XmlNodeType.Element, "LockYear", String.Empty);
                    company.AppendChild(lockYearElement);
                }

                // The lookup is repeated after the possible append, so new and existing elements
                // are set by the same assignment.
                lockYearElement = company.SelectSingleNode("LockYear");
                if (lockYearElement != null)
                {
                    // The registry text is stored as it is. If it is not numeric, the TryParse in
                    // ExecIsYearLockedSpecific fails and that company does not lock.
                    lockYearElement.InnerText = lockedYear;
                }
            } // foreach (XmlNode node in companyList)
        }
        
        #region check public functions parameters

        /// <summary>
        /// check the parameters manageDataControl() 
        /// </summary>
        /// 
        /// <param name="method">DataProvider method code</param>
        /// <param name="action">private Action code</param>
        /// <param name="xmlData">Xml data string</param>
        private static bool IsParamXmlDataOk(DataProviderMethodCode method, DataProviderActionType action, String xmlData)
        {
            // isOK1 false means xmlData must not be empty, and isOK2 false means xmlData must be
            // empty. When both stay true, xmlData is optional and is validated if given.
            bool isOK1 = true;
            bool isOK2 = true;

            switch (method)
            {
                // xmlData string mandatory:
                case DataProviderMethodCode.MethodGetGuidList:
                    // For MethodGetGuidList any non-empty xmlData is rejected with "Illegal
                    // XmlData Usage!".
                    isOK2 = false;
                    break;

                // data transfer

                case DataProviderMethodCode.MethodGetData:
                {
                    // Only this GetData action forbids xmlData. Other GetData actions accept it
                    // optionally.
                    if (action == DataProviderActionType.ActionGetDataFromTaxData)
                    {
                        isOK2 = false;
                    }
                    break;
                }

                // status request

                case DataProviderMethodCode.MethodGetStatus:
                {
                    if (action == DataProviderActionType.ActionGetStatus)
                    {
                        isOK2 = false;
                    }
                    break;
                }

                // data serialization

                case DataProviderMethodCode.MethodSetData:
                {
                    // For MethodSetData, RemTaxData forbids xmlData and every other set-data
                    // action requires it.
                    if (action == DataProviderActionType.ActionSetDataRemTaxData)
                    {
                        isOK2 = false;
                    }
                    else
                    {
                        isOK1 = false;
                    }
                    break;
                }

                // status serialization
                case DataProviderMethodCode.MethodSetStatus:
                {
                    // These three status actions forbid xmlData. Other set-status actions accept
                    // it optionally.
                    if ((action == DataProviderActionType.ActionSetStatusDelayed) ||
                        (action == DataProviderActionType.ActionSetStatusReady)   ||
                        (action == DataProviderActionType.ActionSetStatusToBeSend))
                    {
                        isOK2 = false;
                    }

                    break;
                }
            }

            // xml data loading

            if (xmlData.Length > 0)
            {
                if (isOK2)
                {
                    // The content is checked only here. An unparsable document gives code
                    // -2147220988, and forbidden content gives -2147220987.
                    if (IsXmlDataOk(action, xmlData))
                    {
                        return true;
                    }

                    // Illegal Xml Data
                    throw new ElsterException(string.Format("Illegal XmlData Value!"), -2147220988);
                }

                // Illegal Xml Data present

                throw new ElsterException(string.Format("Illegal XmlData Usage!"), -2147220987);
            }

			// xml data missing

            if (!isOK1)
            {
                // Reached only when xmlData is empty and the action requires it.
                throw new ElsterException(string.Format("Missing XmlData!"), -2147220986);
            }

            return true;
        }

        /// <summary>
        /// Only ActionSetDataAddTaxData content is parsed. Every other action is accepted without
        /// looking at the text. The declaration changes made here stay local, because the string is
        /// passed by value.
        /// </summary>
        private static bool IsXmlDataOk(DataProviderActionType action, String xmlData)
        {
            // Xml Data Validity

            if (action == DataProviderActionType.ActionSetDataAddTaxData)
            {
                try
                {
                    var doc = new XmlDocument();
                    // The declaration is set before the format test, and again if the test fails.
                    // Debug copies before and after that second step are written only when the
                    // UTF-8 registry switch is set.
                    xmlData = XmlUtils.SetUtf8Declaration(xmlData);
                    if (!XmlUtils.IsUtf8Format(xmlData))
                    {
                        FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet("datatoolsIsXmlDataOkBeforeConvert.xml", xmlData);
                        xmlData = XmlUtils.SetUtf8Declaration(xmlData);
                        FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet("datatoolsIsXmlDataOkAfterConvert.xml", xmlData);
                    }
                    Log.Debug(CultureInfo.CurrentCulture, "IsXmlDataOk Output xmlData: {0}", xmlData);
                    // A malformed document makes LoadXml throw. The catch turns that into false,
                    // and the caller then reports "Illegal XmlData Value!".
                    doc.LoadXml(xmlData);
                    FileUtils.WriteStringAsTextFileWithGivenEncodingIfUtf8RegKeyIsSet("datatoolsIsXmlDataOk.xml", xmlData);

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// check the parameters manageDataControl() 
        /// </summary>
        /// 
        /// <param name="method">DataProvider method code</param>
        /// <param name="action">private Action code</param>
        /// <param name="guidList">Guid string list</param>
        private static bool IsParamGuidOk(DataProviderMethodCode method, DataProviderActionType action, String guidList)
        {
            // The guid list is split on commas before trimming, and an empty or whitespace-only
            // list counts as zero guids. For example, "a,b" gives cnt 2, and "a," gives cnt 2 with
            // an empty second entry.
            int upper_bound;
            int lower_bound;
            bool is_opt = true;
            String str = "";

            if (String.IsNullOrEmpty(guidList))
            {
                guidList = "";
            }

            String[] arg = guidList.Split(new Char[] { ',' });
            int cnt = 0;
            guidList = guidList.Trim();
            if (guidList != "")
            {
                cnt = arg.Length;
            }

            if (cnt > 0)
            {
                // Only the first entry is trimmed and kept in str, for the "*" wildcard test
                // below.
                str = arg[0].Trim();
            }

            // Sets the allowed guid count for each method. GetGuidList allows none and is
            // optional. GetData allows up to 65535, except from config, where none are allowed and
            // the wildcard is off. GetStatus needs 1 to 65535. SetStatus needs 1 to 65535 with no
            // wildcard.
            switch (method)
            {
                // guids optional:

                case DataProviderMethodCode.MethodGetGuidList:
                {
                    upper_bound = 0;
                    lower_bound = 0;

                    break;
                }

                // data transfer

                case DataProviderMethodCode.MethodGetData:
                {
                    upper_bound = 65535;
                    lower_bound = 0;

                    if (action == DataProviderActionType.ActionGetDataFromConfig)
                    {
                        upper_bound = 0;
                        is_opt = false;
                    }

                    break;
                }

                // status request

                case DataProviderMethodCode.MethodGetStatus:
                {
                    upper_bound = 65535;
                    lower_bound = 1;

                    break;
                }

                // data serialization

                case DataProviderMethodCode.MethodSetData:
                {
                    // Set-data defaults to 1 to 65535 guids. AddChgConfig allows none, AddTaxData
                    // allows at most one, both without the wildcard, and Rem or Chg TaxData need
                    // exactly one.
                    upper_bound = 65535;
                    lower_bound = 1;

                    if (action == DataProviderActionType.ActionSetDataAddChgConfig)
                    {
                        upper_bound = 0;
                        lower_bound = 0;
                        is_opt      = false;
                    }
                    else
                    {
                        if (action == DataProviderActionType.ActionSetDataAddTaxData)
                        {
                            upper_bound = 1;
                            lower_bound = 0;
                            is_opt = false;
                        }
                        else
                        {
                            if ((action == DataProviderActionType.ActionSetDataRemTaxData) ||
                                (action == DataProviderActionType.ActionSetDataChgTaxData))
                            {
                                upper_bound = 1;
                            }
                        }
                    }
                    break;
                }

                // status serialization
                case DataProviderMethodCode.MethodSetStatus:
                {
                    upper_bound = 65535;
                    lower_bound = 1;
                    is_opt = false;

                    // These three status actions take exactly one guid.
                    if ((action == DataProviderActionType.ActionSetStatusAccepted) ||
                        (action == DataProviderActionType.ActionSetStatusProtocol) ||
                        (action == DataProviderActionType.ActionSetStatusRejected))
                    {
                        upper_bound = 1;
                    }

                    break;
                }

                // Methods not listed above allow no guids. A non-empty list still passes if it
                // starts with "*".
                default:
                {
                    upper_bound = 0;
                    lower_bound = 0;
                    break;
                }
            }

            // When the wildcard is allowed and the first entry is "*", all count and format checks
            // are skipped, including those on any later entries, as in "*,x".
            if ((is_opt == false) || (str != "*"))
            {
                // count of guids inacceptable

                if (cnt > upper_bound)
                {
                    // A limit of zero gives the "Illegal Guid Usage" code. A non-zero limit that
                    // is exceeded gives "Too many Guid's".
                    if (upper_bound == 0)
                    {
                        // illegal guid was set
                        throw new ElsterException(string.Format("Illegal Guid Usage!"), -2147220984);
                    }

                    // too many guids were set
                    throw new ElsterException(string.Format("Too many Guid's!"), -2147220983);
                }

                // guid to be set:

                if (cnt < lower_bound)
                {
                    // no guid set
                    throw new ElsterException(string.Format("Missing Guid!"), -2147220976);
                }

                // Each entry is parsed with the Guid constructor. An all-zero guid is rejected
                // with -2147220975, while text that is not a guid, such as an empty trailing
                // entry, makes the constructor throw FormatException instead.
                for (int itr = 0; itr < cnt; itr++)
                {
                    // test str, itr-th guid

                    if (new Guid(arg[itr]) == Guid.Empty)
                    {
                        // guid has wrong format
                        throw new ElsterException(string.Format("Illegal Guid Format!"), -2147220975);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// check the parameters manageDataControl() 
        /// </summary>
        /// 
        /// <param name="method">DataProvider method code</param>
        /// <param name="action">private Action code</param>
        /// <param name="tagList">Tag identifier QueryEntity string</param>
        private static bool IsParamTagOk(DataProviderMethodCode method, DataProviderActionType action, String tagList)
        {
            // tagOpt false means a tag is required, and tagNorm false means a tag is forbidden.
            // Only GetGuidList forbids a tag and only GetData by query requires one, so all other
            // calls accept either. tagList must be non-null, since its Length is read directly.
            bool tagOpt = true;   // tags are optional,
            bool tagNorm = true;  // but mustn't be present

            switch (method)
            {
                // tag missing:

                case DataProviderMethodCode.MethodGetGuidList:
                {
                    tagNorm = false;
                    break;
                }

                // data transfer

                case DataProviderMethodCode.MethodGetData:
                {
                    if (action == DataProviderActionType.ActionGetDataByQuery)
                    {
                        // tag mandatory
                        tagOpt = false;
                    }

                    break;
                }
            }

            if (tagList.Length > 0)
            {
                if (tagNorm == false)
                {
                    // illegal tag was set
                    throw new ElsterException(string.Format("Illegal Tag Usage!"), -2147220973);
                }
            }
            else
            {
                if (tagOpt == false)
                {
                    // no tag set
                    throw new ElsterException(string.Format("Missing Tag!"), -2147220972);
                }
            }

            return true;
        }

        #endregion check public functions parameters

        #region mode30 administration of guid list

        /// <summary>
        /// adds the given guids to the send cases table
        /// </summary>
        ///
        /// <param name="guidList">Guid String list to be added</param>
        ///
        private void AddGuidListToSendCases(String guidList)
        {
            // Only an exactly empty list returns early. A null list fails at Split inside the try
            // and is wrapped in an ElsterException.
            if (guidList == "")
            {
                return;
            }

            try
            {
                var lstGuids = guidList.Split(new Char[] { ',' });
                if(lstGuids.Length > 0)
                {
                    using (new EntityContextScope(this.SqLiteEntityContext))
                    {
                        var sendcaseEAcc = new EntityAccessor<SendCasesEntity>();
                        using (var entityTransactionScope = new EntityTransactionScope())
                        {
                            // Each split entry becomes a new SendCasesEntity holding the entry
                            // text untrimmed. Complete runs only after every entry has been
                            // created, so an exception in the loop leaves the scope uncompleted.
                            for (var i = 0; i < lstGuids.Length; i++)
                            {
                                var guid = lstGuids[i];
                                SendCasesEntity sendcase = sendcaseEAcc.New();
                                sendcase.Guid = guid;
                            }

                            entityTransactionScope.Complete();
                        }
                    }
                }

                // The count stored is the number of guids in this call, not a count read back from
                // the table.
                this.SetNrOfSendCases(lstGuids.Length);
            }
            catch (Exception e)
            {
                // This shares code -2147220975 with the "Illegal Guid Format" error of
                // IsParamGuidOk.
                throw new ElsterException(string.Format("Improper writing of guid: {0}!", e.Message), -2147220975);
            }
        }

        /// <summary>
        /// Deletes the row whose guid equals the given one and stores the remaining row count. An
        /// empty or null guid does nothing.
        /// </summary>
        private void RemoveSendCaseGuid(String guid)
        {
            if (String.IsNullOrEmpty(guid))
            {
                return;
            }

            try
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    var sendcaseEAcc = new EntityAccessor<SendCasesEntity>();
                    var sendCaseList = sendcaseEAcc.LoadEntities();
                    var retVal = sendCaseList.Count;
                    var caseList = new Dictionary<Guid, SendCasesEntity>();
                    using (var entityTransactionScope = new EntityTransactionScope())
                    {
                        foreach (var entity in sendCaseList)
                        {
                            // Stored guids are parsed, so matching works on the guid value and not
                            // on its text form. Two rows with the same guid make Dictionary.Add
                            // throw, and stored text that is not a guid throws, and both are
                            // wrapped below.
                            caseList.Add(new Guid(entity.Guid), entity);
                        }

                        SendCasesEntity outEntity;
                        if(caseList.TryGetValue(new Guid(guid), out outEntity))
                        {
                            sendcaseEAcc.Delete(outEntity);
                            // The count drops only when a row was actually deleted. An unknown
                            // guid stores the unchanged total.
                            retVal--;
                        }
                        entityTransactionScope.Complete();
                    }

                    // This is called while the context scope is still open, and SetNrOfSendCases
                    // opens its own scopes inside it.
                    this.SetNrOfSendCases(retVal);
                }
            }
            catch (Exception e)
            {
			    throw new ElsterException(string.Format("Illegal action while removing send case guids: {0}!", e.Message), -2147220985);
            }
        }

        /// <summary>
        /// cleans up the ELStAM records
        /// </summary>
        /// 
        public void CleanupElstamRecords()
        {
            try
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    // The cleanup command runs inside a scope on SqLiteEntityContext. Any
                    // exception it throws is wrapped with code -2147220985.
                    CleanupElstam.CleanupElstamCommand();
                }

            }
            catch (Exception e)
            {
                throw new ElsterException(string.Format("error in  CleanupElstamRecords: {0}!", e.Message), -2147220985);
            }
        }

        /// <summary>
        /// resets the number of send case guids to zero
        /// </summary>
        /// 
        public void CleanupSendCasesGuidList()
        {
            try
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    var sendcaseEAcc = new EntityAccessor<SendCasesEntity>();
                    var sendCaseList = sendcaseEAcc.LoadEntities();
                    using (var entityTransactionScope = new EntityTransactionScope())
                    {
                        // Every row loaded is deleted within one transaction scope, and the stored
                        // count is then set to zero.
                        foreach (var entity in sendCaseList)
                        {
                            sendcaseEAcc.Delete(entity);
                        }

                        entityTransactionScope.Complete();
                    }
                }
                SetNrOfSendCases(0);
            }
            catch (Exception e)
            {
			    throw new ElsterException(string.Format("Illegal action while removing send case guids: {0}!", e.Message), -2147220985);
            }
        }

        /// <summary>
        /// Keeps only the first GeneralEntity row returned by LoadEntities and deletes the rest.
        /// Nothing is written when there is one row or none.
        /// </summary>
        protected void CleanupGeneralList()
        {
            try
            {
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    var generalEAcc = new EntityAccessor<GeneralEntity>();
                    var generalList = generalEAcc.LoadEntities();
                    if (generalList.Count > 1)
                    {
                        using (var entityTransactionScope = new EntityTransactionScope())
                        {
                            // The loop starts at index 1, so the row at index 0 is the one kept.
                            // Which row that is depends on the order LoadEntities returns.
                            for (var i = 1; i < generalList.Count; i++)
                            {
                                generalEAcc.Delete(generalList[i]);
                            }

                            entityTransactionScope.Complete();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new ElsterException(string.Format("Illegal action while removing general list: {0}!", e.Message), -2147220985);
            }
        }

        protected void SetNrOfSendCases(int sendCases)
        {
            // Negative counts are ignored without an error.
            if (sendCases < 0)
            {
                return;
            }

            try
            {
                // Runs first, so at most one GeneralEntity row exists when the list is loaded
                // below.
                CleanupGeneralList();
                using (new EntityContextScope(this.SqLiteEntityContext))
                {
                    var generalEAcc = new EntityAccessor<GeneralEntity>();
                    var generalList = generalEAcc.LoadEntities();

                    using (var entityTransactionScope = new EntityTransactionScope())
                    {
                        GeneralEntity general;
                        // Any count other than one can only be zero here, after the cleanup, so a
                        // new row is created.
                        if (generalList.Count == 1)
                        {
                            general = generalList[0];
                        }
                        else
                        {
                            general = generalEAcc.New();
                        }
                        // The value is assigned before Complete, inside the transaction scope.
                        general.SendCase = sendCases;
                        entityTransactionScope.Complete();
                    }
                }
            }
            catch (Exception e)
            {
			    // This shares code -2147220988 with the "Illegal XmlData Value!" error.
			    throw new ElsterException(string.Format("Illegal send case number serialization: {0}!", e.Message), -2147220988);
            }
        }
        #endregion MODE30 administration of guid list

        #region ModifyList

        /// <summary>
        /// The five modify lists are parallel: index i in each belongs to one entry. They are
        /// therefore cleared together so their lengths stay equal.
        /// </summary>
        private void ModifyListClear()
        {
            this._listModifyBase.Clear();
            this._listModifyAction.Clear();
            this._listModifyTag.Clear();
            this._listModifyCompData.Clear();
            this._listModifyNewData.Clear();
        }


        /// <summary>
        /// Appends one value to each of the five lists. The return value is the new count, which is
        /// the one-based position of the added entry; for example, the second add after a clear
        /// returns 2.
        /// </summary>
        private int ModifyListAdd(String itemBase, String itemAction, String itemTag, String itemCompData, String itemNewData)
        {
            this._listModifyBase.Add(itemBase);
            this._listModifyAction.Add(itemAction);
            this._listModifyTag.Add(itemTag);
            this._listModifyCompData.Add(itemCompData);
            this._listModifyNewData.Add(itemNewData);

            return this._listModifyBase.Count;
        }

        #endregion ModifyList
    } // class DataTools
}
