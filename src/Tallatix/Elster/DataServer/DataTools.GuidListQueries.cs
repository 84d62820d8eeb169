using Valvavel.Core.Persistence;
using VALVAVEL.Core.Diagnostics.LoggingV4;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Tallatix.Elster.DataServer
{
   /// <summary>
   ///   Klasse stellt alle function für den Datenzugriff 
   ///   aus der Datenserver SQLite-Database zur Verfügung
   /// </summary>
   public partial class DataTools
   {
      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit dem 
      ///   übergebenen Status aus
      /// </summary>
      /// <param name="status">
      ///   Gibt den Status der abzurufenden Guid´s an
      /// </param>
      /// <param name="guidListOut">
      ///   Gibt die Guid-Liste mit den gerade vorhanden Guid´s aus
      /// </param>
      /// <param name="nrOfItems">
      ///   Gibt die Anzahl der Elemente der Guid-Liste zurück
      /// </param>
      public void ExecGetGuidListWithStatus(StatusIDs status, ref string guidListOut, ref int nrOfItems)
      {
         CheckIfObjectIsDisposed();
         // The outputs are reset first, so a query with no rows yields "" and 0 instead of the
         // caller's old values.
         guidListOut = "";
         nrOfItems = 0;

         // The status goes through GetStatusText, so the parameter holds that text and not the
         // enum name.
         string statusText = GetStatusText(status);

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            ISqlParameterCollection parameters = new SqlParameterCollection {new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText)};

            IList<GuidQueryEntity> values = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithStatus);

            if(values.Count > 0)
            {
               // nrOfItems is set before the string is built. If building fails with
               // OutOfMemoryException, the count stays correct while guidListOut stays "".
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  // Each GUID is followed by a comma, and the last comma is cut off afterwards.
                  // For example, three rows A, B and C give "A,B,C" with nrOfItems 3.
                  for(int i = 0; i < values.Count; ++i)
                  {
                     sb.Append(values[i].Guid);
                     sb.Append(",");
                  }

                  // The builder is only empty when there were no rows, and that case never gets
                  // here. The check still keeps the length minus one from going negative.
                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  // Only the first 30 characters of the message are traced.
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   übergebenen Steuerart und Firma-Id aus
      /// </summary>
      /// <param name="taxType">
      ///   Gibt die Steuerart der abzurufenden Guid´s an
      /// </param>
      /// <param name="companyId">
      ///   Gibt die Firma-Id der abzurufenden Guid´s an
      /// </param>
      /// <param name="guidListOut">
      ///   Gibt die Guid-Liste mit den gerade vorhanden Guid´s aus
      /// </param>
      /// <param name="nrOfItems">
      ///   Gibt die Anzahl der Elemente der Guid-Liste zurück
      /// </param>
      /// <remarks>
      ///   Wird nicht die Firma-Id des Klienten uebergeben, dann werden alle Guid´s der Steuerart zurueckgegeben.
      /// </remarks>
      public void ExecGetGuidListWithTaxType(TaxType taxType, string companyId, ref string guidListOut, ref int nrOfItems)
      {
         // companyId must not be null, because Trim() is called on it before any check. Leading
         // and trailing spaces are removed, so " 4711 " and "4711" match the same rows.
         CheckIfObjectIsDisposed();

         // Trim runs before the wildcard test, so " * " also counts as "all companies".
         companyId = companyId.Trim();
         string taxTypeText = GetTaxTypeAsString(taxType);

         #region Execute Query
         // An empty id or the wildcard "*" drops the company filter and returns every GUID of the
         // tax type. Only other ids go to the company-filtered query.
         if(string.IsNullOrEmpty(companyId) || companyId == "*")
         {
            ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
         }
         else
         {
            ExecGetAllGuidsWithTaxTypeAndCompany(taxTypeText, companyId, out guidListOut, out nrOfItems);
         }
         #endregion
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   übergebenen Steuerart und der GUID der Firma aus
      /// </summary>
      /// <param name="taxType">
      ///   Gibt die Steuerart der abzurufenden Guid´s an
      /// </param>
      /// <param name="companyGuid">
      ///   Gibt die Firma-Guid der abzurufenden Guid´s an
      /// </param>
      internal void ExecGetGuidListWithTaxTypeAndCompanyGuid(TaxType taxType, Guid companyGuid, out string guidListOut,out int nrOfItems)
      {
         CheckIfObjectIsDisposed();

         string taxTypeText = GetTaxTypeAsString(taxType);

         #region Execute Query
         // Guid.Empty acts as the "all companies" marker here, like "*" does for the string ids.
         // Any other GUID filters by its ToString() form, which is lowercase with hyphens, e.g.
         // "3f2504e0-4f89-11d3-9a0c-0305e82c3301".
         if(companyGuid == Guid.Empty)
         {
            ExecGetAllGuidsWithTaxType(taxTypeText,out guidListOut,out nrOfItems);
         }
         else
         {
            ExecGetAllGuidsWithTaxTypeAndCompanyGuid(taxTypeText, companyGuid,out guidListOut,out nrOfItems);
         }
         #endregion

      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Statua</term>
      ///     <term>GUID der Firma 
      ///         oder
      ///       * für alle Firmen</term>
      ///   </list>
      /// </summary>
      /// <param name="status">
      ///   Die Liste soll nur die Sendefälle mit dieseem Status beinhalten
      /// </param>
      /// <param name="companyGuid">
      ///   Die Liste soll die Sendefälle einer bestimmte Firmaguid enthalten
      /// </param>
      /// <param name="guidListOut">
      ///   Die fertige Liste der Guid der Sendefälle die alle Kriterien erfüllen
      /// </param>
      /// <param name="nrOfItems">
      ///   Die Anzahl der Elemente der Liste 
      /// </param>
      internal void ExecGetGuidListWithStatusAndCompanyGuid(StatusIDs status
                                                          , Guid companyGuid
                                                          , out string guidListOut
                                                          , out int nrOfItems)
      {
         CheckIfObjectIsDisposed();
         // No wildcard handling happens here, so Guid.Empty is sent to the query as
         // "00000000-0000-0000-0000-000000000000" and matches only rows that store exactly that
         // value.
         ExecGetAllGuidsWithStatusAndCompanyGuid(status, companyGuid, out guidListOut, out nrOfItems);
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid des letzten gesendeten Sendefalles aus
      /// </summary>
      /// <param name="taxType">
      ///   Die die Abfrage sich ausschließlich auf eine Steuerart bezieht
      /// </param>
      /// <returns></returns>
      internal Guid ExecGetGuidOfLatestSendedTaxCaseWithTaxType(TaxType taxType)
      {
         CheckIfObjectIsDisposed();

         string taxTypeText = GetTaxTypeAsString(taxType);

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            ISqlParameterCollection parameters = new SqlParameterCollection {new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)};

            // The select orders rows by delivery date, so First() is taken as the most recently
            // delivered case. The result depends on that ordering in the select.
            IList<GuidQueryEntity> values = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithWithTaxTypeOrderedByDateDelivered);

            if(values.Count > 0)
            {
               // new Guid(string) throws FormatException if the stored value is not a parseable
               // GUID.
               return new Guid(values.First().Guid);
            }
         }

         // new Guid() is Guid.Empty, and it is the "nothing found" result. Callers must test for
         // Guid.Empty instead of null.
         return new Guid();
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid des letzten gesendeten Sendefalles aus
      /// </summary>
      /// <param name="taxType">
      ///   Die die Abfrage sich ausschließlich auf eine Steuerart bezieht
      /// </param>
      /// <param name="company">
      ///   Firmaguid
      /// </param>
      /// <returns></returns>
      internal Guid ExecGetGuidOfLatestSendedTaxCaseWithTaxTypeAndCompanyGuid(TaxType taxType, Guid company)
      {
         CheckIfObjectIsDisposed();

        string taxTypeText = GetTaxTypeAsString(taxType);

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            ISqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, company.ToString())
            };

            IList<GuidQueryEntity> values = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithWithTaxTypeAndCompanyGuidOrderedByDateDelivered);

            if(values.Count > 0)
            {
               return new Guid(values.First().Guid);
            }
         }

         // When no delivered case exists for this tax type and company, the result is Guid.Empty.
         return new Guid();
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Statua</term>
      ///     <term>Steuerart</term>
      ///     <term>Firma-Id 
      ///         oder
      ///       * für alle Firmen</term>
      ///   </list>
      /// </summary>
      /// <param name="status">
      ///   Die Liste soll nur die Sendefälle mit dieseem Status beinhalten
      /// </param>
      /// <param name="taxType">
      ///   Die Liste soll nur die Sendefälle einer bestimmte Steuerart enthalten
      /// </param>
      /// <param name="companyId">
      ///   Die Liste soll die Sendefälle einer bestimmte Firmaid enthalten
      /// </param>
      /// <param name="guidListOut">
      ///   Die fertige Liste der Guid der Sendefälle die alle Kriterien erfüllen
      /// </param>
      /// <param name="nrOfItems">
      ///   Die Anzahl der Elemente der Liste 
      /// </param>
      public void ExecGetGuidListWithStatusAndTaxType(StatusIDs status
                                                      , TaxType taxType
                                                      , string companyId
                                                      , ref string guidListOut
                                                      , ref int nrOfItems)
      {
         CheckIfObjectIsDisposed();

         // companyId must not be null, because Trim() is called on it. After trimming, an empty
         // value and "*" both mean all companies.
         companyId = companyId.Trim();
         string taxTypeText = GetTaxTypeAsString(taxType);

         #region Execute Query
         if(string.IsNullOrEmpty(companyId) || companyId == "*")
         {
            // The status goes in as the enum member name from ToString(), not through
            // GetStatusText as in ExecGetGuidListWithStatus. Any change to either conversion has
            // to match what the select expects.
            ExecGetAllGuidsWithStatusAndTaxType(status.ToString(), taxTypeText, out guidListOut, out nrOfItems);
         }
         else
         {
            ExecGetAllGuidsWithStatusAndTaxTypeAndCompany(status.ToString()
                                                        , taxTypeText
                                                        , companyId
                                                        , out guidListOut
                                                        , out nrOfItems);
         }
         #endregion
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   übergebenen Steuerart, Jahr, Quartalcode und Firma-Guid aus
      /// </summary>
      /// <param name="taxType">
      ///   Gibt die Steuerart
      /// </param>
      /// <param name="year">
      ///   Gibt den Jahr
      /// </param>
      /// <param name="code">
      ///   Gibt die Quartalscode
      /// </param>
      /// <param name="companyGuid">
      ///   Gibt die Firma-Guid an
      /// </param>
      /// <param name="guidListOut">
      ///   Gibt die Guid-Liste aus
      /// </param>
      public void ExecGetGuidListWithCompanyAndTaxTypeAndYearAndCode(string companyGuid
                                                                    , TaxType taxType
                                                                    , int year
                                                                    , int code
                                                                    , ref string guidListOut)
      {
         CheckIfObjectIsDisposed();

        // companyGuid must not be null. It is passed as a trimmed string and bound to the
        // RESERVETEXT1 parameter, not to COMPANYGUID.
        companyGuid = companyGuid.Trim();
        string taxTypeText = GetTaxTypeAsString(taxType);

        // This path has no wildcard: an empty string or "*" is sent to the query unchanged.
        ExecGetAllGuidsWithCompanyAndTaxTypeAndYearAndCode(companyGuid, taxTypeText, year, code, out guidListOut);
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Steuerart</term>
      ///     <term>Steuernummer 
      ///         oder
      ///       * für alle Firmen</term>
      ///   </list>
      /// </summary>
      /// <param name="taxType">
      ///   Die Liste soll nur die Sendefälle einer bestimmte Steuerart enthalten
      /// </param>
      /// <param name="fedTaxNumber">
      ///   Die Liste soll die Sendefälle einer bestimmte Steuernummer enthalten
      /// </param>
      /// <param name="guidListOut">
      ///   Die fertige Liste der Guid der Sendefälle die alle Kriterien erfüllen
      /// </param>
      /// <param name="nrOfItems">
      ///   Die Anzahl der Elemente der Liste 
      /// </param>
      public void ExecGetGuidListWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(TaxType taxType
                                                                    , string fedTaxNumber
                                                                    , ref string guidListOut
                                                                    , ref int nrOfItems)
      {
         CheckIfObjectIsDisposed();

         // fedTaxNumber must not be null, because Trim() is called on it. An empty value or "*"
         // widens the query to all GUIDs of the tax type.
         fedTaxNumber = fedTaxNumber.Trim();
         string taxTypeText = GetTaxTypeAsString(taxType);

         #region Execute Query
         // In the wildcard case the query has no "no company GUID" condition, so rows that do have
         // a company GUID are returned too.
         if(string.IsNullOrEmpty(fedTaxNumber) || fedTaxNumber == "*")
         {
            ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
         }
         else
         {
            ExecGetAllGuidsWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(taxTypeText
                                                              , fedTaxNumber
                                                              , out guidListOut
                                                              , out nrOfItems);
         }
         #endregion
      }
      /// <summary>
      /// Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Steuerart</term>
      ///     <term>Firmenname</term>
      ///     <term>Firmen-Id</term>
      ///   </list>
      /// </summary>
      /// <param name="taxType"></param>
      /// <param name="companyName"></param>
      /// <param name="companyId"></param>
      /// <param name="guidListOut"></param>
      /// <param name="nrOfItems"></param>
      public void ExecGetGuidListWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(TaxType taxType, string companyName, string companyId, ref string guidListOut
                                                                               , ref int nrOfItems)
      {
         CheckIfObjectIsDisposed();

         // Both companyName and companyId must not be null, because both are trimmed before the
         // check.
         companyName = companyName.Trim();
         companyId = companyId.Trim();
         string taxTypeText = GetTaxTypeAsString(taxType);

         // Unlike the other list methods, an empty or "*" value in either field does not widen the
         // query. The method returns at once, and the ref outputs keep whatever values the caller
         // passed in.
         if(string.IsNullOrEmpty(companyName) || companyName == "*" ||
            string.IsNullOrEmpty(companyId) || companyId == "*")
         {
            return;
         }
         else
         {
            ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndCmpnyIdAndNoCmpnyGuid(taxTypeText, companyName, companyId
                                                                         , out guidListOut, out nrOfItems);
         }
      }
      /// <summary>
      /// Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Steuerart</term>
      ///     <term>Firmenname 
      ///         oder
      ///       * für alle Firmen</term>
      ///   </list>
      /// </summary>
      /// <param name="taxType"></param>
      /// <param name="companyName"></param>
      /// <param name="guidListOut"></param>
      /// <param name="nrOfItems"></param>
      public void ExecGetGuidListWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(TaxType taxType, string companyName,
                                                                       ref string guidListOut, ref int nrOfItems)
      {
         CheckIfObjectIsDisposed();

         // companyName must not be null. An empty name or "*" falls back to all GUIDs of the tax
         // type, whether or not those rows have a company GUID.
         companyName = companyName.Trim();
         string taxTypeText = GetTaxTypeAsString(taxType);

         #region Execute Query
         if(string.IsNullOrEmpty(companyName) || companyName == "*")
         {
            ExecGetAllGuidsWithTaxType(taxTypeText, out guidListOut, out nrOfItems);
         }
         else
         {
            ExecGetAllGuidsWithTaxTypeAndCmpnyNameAndNoCmpnyGuid(taxTypeText, companyName, out guidListOut
                                                               , out nrOfItems);
         }
         #endregion
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Steuerart</term>
      ///     <term>Leer CMPNYGUID</term>
      ///   </list>
      /// </summary>
      /// <param name="taxType">
      ///   Die Liste soll nur die Sendefälle einer bestimmte Steuerart enthalten
      /// </param>
      /// <param name="guidListOut">
      ///   Die fertige Liste der Guid der Sendefälle die alle Kriterien erfüllen
      /// </param>
      /// <param name="countOfTaxCaseOrphans">
      ///   Die Anzahl der Elemente der Liste 
      /// </param>
      public void ExecGetGuidListWithTaxTypeAndNoCmpnyGuid(TaxType taxType, ref string guidListOut, ref int countOfTaxCaseOrphans)
      {
         CheckIfObjectIsDisposed();

         string taxTypeText = GetTaxTypeAsString(taxType);

         // The orphan count comes back from the query and is then handed on to the registry step,
         // so the query has to run first.
         ExecGetAllGuidsWithTaxTypeAndNoCmpnyGuid(taxTypeText, out guidListOut, out countOfTaxCaseOrphans);

         // .... and fill Registry

        string strKey = $"HKEY_CURRENT_USER\\SOFTWARE\\Tallatix\\Elektronische Steueranmeldung\\Optionen\\cln{taxTypeText}";

         // Only the count is passed on; the GUID list is not stored. Whether an existing value is
         // overwritten is decided inside SetRegKeyIfEmpty.
         SetRegKeyIfEmpty(strKey, countOfTaxCaseOrphans);
      }

      /// <summary>
      ///   Führt die Abfrage für die Guid-Liste mit der
      ///   folgenden Kritieren aus
      ///   <list type="bullet">
      ///     <term>Leer CMPNYGUID</term>
      ///   </list>
      /// </summary>
      /// <param name="guidListOut">
      ///   Die fertige Liste der Guid der Sendefälle die alle Kriterien erfüllen
      /// </param>
      /// <param name="countOfTaxCaseOrphans">
      ///   Die Anzahl der Elemente der Liste 
      /// </param>
      public void ExecGetGuidListWithNoCmpnyGuid(ref string guidListOut, ref int countOfTaxCaseOrphans)
      {
         CheckIfObjectIsDisposed();

         ExecGetAllGuidsWithNoCmpnyGuid(out guidListOut, out countOfTaxCaseOrphans);
      }

      #region Connect to DB and Execute Queries

      #region Execution of direct query using EntityAccessor
      /// <summary>
      /// This loads every certificate row without a filter. The result is null only if the load
      /// yields null, and it is empty if the table is empty.
      /// </summary>
      public IList<CertificatesEntity> ExecGetCertificateList()
      {
         IList<CertificatesEntity> certList = null;

         // Each load opens its own context scope. The scope is disposed after the entities are
         // read, so the returned list must not rely on that context afterwards.
         using(new EntityContextScope(SqLiteEntityContext))
         {
            EntityAccessor<CertificatesEntity> accessor = new EntityAccessor<CertificatesEntity>();

            if(accessor != null)
            {
               certList = accessor.LoadEntities();
            }
         }

         return certList;
      }

      /// <summary>
      /// This loads all general rows in the same way as ExecGetCertificateList, with no disposed
      /// check before the access.
      /// </summary>
      public IList<GeneralEntity> ExecGetGeneralList()
      {
         IList<GeneralEntity> generalList = null;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            EntityAccessor<GeneralEntity> accessor = new EntityAccessor<GeneralEntity>();

            if(accessor != null)
            {
               generalList = accessor.LoadEntities();
            }
         }

         return generalList;
      }

      /// <summary>
      /// This loads every send case row. On a large table the whole table is held in memory at
      /// once.
      /// </summary>
      public IList<SendCasesEntity> ExecGetSendCasesList()
      {
         IList<SendCasesEntity> sendCasesList = null;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            EntityAccessor<SendCasesEntity> accessor = new EntityAccessor<SendCasesEntity>();

            if(accessor != null)
            {
               sendCasesList = accessor.LoadEntities();
            }
         }

         return sendCasesList;
      }

      /// <summary>
      /// This loads every tax data row, with the same null and empty behaviour as the other
      /// full-table loads.
      /// </summary>
      public IList<TaxDataEntity> ExecGetTaxDataList()
      {
         IList<TaxDataEntity> taxDataList = null;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            EntityAccessor<TaxDataEntity> accessor = new EntityAccessor<TaxDataEntity>();

            if(accessor != null)
            {
               taxDataList = accessor.LoadEntities();
            }
         }

         return taxDataList;
      }

      #endregion

      #region Generic Work with Select and String conversioon
      /// <summary>
      ///   Ruft die Guid der Sendefälle mit der übergebenen Steuerart ab
      /// </summary>
      /// <param name="taxTypeText"></param>
      /// <param name="guidListOut"></param>
      /// <param name="nrOfItems"></param>
      private void ExecGetAllGuidsWithTaxType(string taxTypeText
                                            , out string guidListOut
                                            , out int nrOfItems)
      {
         // The outputs start as "" and 0, which is the result when no row matches.
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection();
            parameters.Add(new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText));

            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxType);

            if(values.Count > 0)
            {
               // The count is stored before joining, so an out-of-memory failure still leaves a
               // count next to an empty list.
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     // The trailing comma is dropped: "A," becomes "A" for a single row.
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// The company GUID is bound in its ToString() form, lowercase with hyphens.
      /// </summary>
      private void ExecGetAllGuidsWithTaxTypeAndCompanyGuid(string taxTypeText, Guid companyGuid
                                                          , out string guidListOut, out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid.ToString())
            };

            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndCompanyGuid);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// The status text comes from GetStatusText, as in ExecGetGuidListWithStatus.
      /// </summary>
      private void ExecGetAllGuidsWithStatusAndCompanyGuid(StatusIDs status, Guid companyGuid
                                                          , out string guidListOut, out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         string statusText = GetStatusText(status);

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText),
                new SqlParameter(GuidQueryEntity.Parameters.COMPANYGUID, companyGuid.ToString())
            };

            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithStatusAndCompanyGuid);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// companyId is bound to the FIRMAID parameter as plain text. It is already trimmed by the
      /// public caller.
      /// </summary>
      private void ExecGetAllGuidsWithTaxTypeAndCompany(string taxTypeText, string companyId, out string guidListOut,
                                                        out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId)
            };

            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndCompany);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// statusText is what the caller built, which is the enum name from ToString() on the path
      /// through ExecGetGuidListWithStatusAndTaxType.
      /// </summary>
      private void ExecGetAllGuidsWithStatusAndTaxType(string statusText, string taxTypeText, out string guidListOut,
                                                       out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText),
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText)
            };

            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithStatusAndTaxType);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// All three filters must match. Wildcards are resolved by the caller before this point.
      /// </summary>
      private void ExecGetAllGuidsWithStatusAndTaxTypeAndCompany(string statusText
                                                               , string taxTypeText
                                                               , string companyId
                                                               , out string guidListOut
                                                               , out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.STATUS, statusText),
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.FIRMAID, companyId)
            };

            IList<GuidQueryEntity> values = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithStatusAndTaxTypeAndCompany);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// The output starts as ""; no count is produced by this query.
      /// </summary>
      private void ExecGetAllGuidsWithCompanyAndTaxTypeAndYearAndCode(string companyGuid, string taxTypeText, int year
                                                                    , int code, out string guidListOut)
      {
         guidListOut = "";

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            // Year and code are bound as integers, while every other filter in this file is bound
            // as text.
            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.RESERVETEXT1, companyGuid),
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.YEAR, year),
                new SqlParameter(GuidQueryEntity.Parameters.CODE, code)
            };

            IList<GuidQueryEntity> values = accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithCompanyGuidTaxTypeYearCode);

            // This variant reports no count. An empty result leaves guidListOut as "".
            if(values.Count > 0)
            {
               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }

      /// <summary>
      /// This query is used only when a concrete tax number is given. The select name says it
      /// covers only cases without a company GUID.
      /// </summary>
      private void ExecGetAllGuidsWithTaxTypeAndFedTaxNrAndNoCmpnyGuid(string taxTypeText, string fedTaxNumber
                                                                     , out string guidListOut, out int nrOfItems)
      {
         guidListOut = "";
         nrOfItems = 0;

         using(new EntityContextScope(SqLiteEntityContext))
         {
            QueryEntityAccessor<GuidQueryEntity> accessor = new QueryEntityAccessor<GuidQueryEntity>();

            SqlParameterCollection parameters = new SqlParameterCollection
            {
                new SqlParameter(GuidQueryEntity.Parameters.TAXTYPE, taxTypeText),
                new SqlParameter(GuidQueryEntity.Parameters.FEDTAXNR, fedTaxNumber)
            };

            // fedTaxNumber is compared as it arrives after trimming, so a tax number stored in
            // another format does not match.
            IList<GuidQueryEntity> values =
               accessor.LoadEntities(parameters, GuidQueryEntity.Selects.SelectGuidWithTaxTypeAndFedTaxNrAndNoCmpnyGuid);

            if(values.Count > 0)
            {
               nrOfItems = values.Count;

               try
               {
                  StringBuilder sb = new StringBuilder();

                  foreach(GuidQueryEntity current in values)
                  {
                     sb.Append(current.Guid);
                     sb.Append(",");
                  }

                  if(sb.Length > 0)
                  {
                     guidListOut = sb.ToString(0, sb.Length - 1);
                  }
               }
               catch(OutOfMemoryException)
               {
                  string errorText = string.Format("OutOfMem: {0}", MethodBase.GetCurrentMethod().Name);
                  Log.Trace(errorText.Substring(0, 30));
               }
            }
         }
      }
      #endregion

      #endregion
   }
}
