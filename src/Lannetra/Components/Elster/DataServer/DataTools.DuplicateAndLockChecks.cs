
/*
 * Decides whether a tax submission given as an XML node would repeat or overlap a submission that
 * is already queued or sent, and reads the fields that identify such a submission. IsTaxCaseDuplex
 * first calls ExecGetTaxCaseIdentifierFieldsOfTaxData to get the tax type, tax numbers, year,
 * period code and the test, repetition and correction flags. It then queries
 * TaxDataDuplexQueryEntity rows, looks up matching tax-case GUIDs and checks each case's status.
 * For Zm and UStVA it also compares months, quarters, double months and the year through
 * GetReturnStateOfOverlappingTimeSpans. The verdict goes back as a bool plus an error code, title,
 * text and details. The identifier reader tries several data layouts in a fixed order and can run
 * the year-lock check CheckJahressperren, which turns lock results into ElsterException codes 5011
 * to 5014.
 */
using Lannetra.Components.Elster.DbDeclarations;
using Lannetra.Components.Elster.DbUtilities;
using Lannetra.Components.ElsterObjects;
using Lannetra.Components.ElsterUtilities;
using Lannetra.Components.ElsterInternals;
using Lannetra.Components.ElsterInterfaces.V2;

using System;
using System.Data.SQLite;
using System.IO;
using System.Xml;

namespace Lannetra.Components.Elster.DataServer
{
    public partial class DataTools
    {
        /// <summary>
        /// Returns true when the submission in node must not be sent as it is, and then sets err
        /// and the three message strings for the caller. Test and repetition submissions skip every
        /// check and return false with the ref outputs untouched. On a false result the outputs
        /// either keep the caller's values or, after an overlap check that found nothing, receive
        /// NoError and empty strings.
        /// </summary>
        private bool IsTaxCaseDuplex(XmlNode node, ref ElsterDbDeclarations.ErrorCode err, ref string errorTitle, ref string errorText, ref string errorDetails)
        {
            // Starts false. Only a branch that finds a blocking case sets it to true.
            bool taxCaseWillBeDuplex = false;

            // These defaults survive when extraction fails with an ElsterException coded below
            // 5000. That exception is swallowed, and checking goes on with whatever fields were
            // filled before the failure.
            string taxType = string.Empty;
            string firma1 = string.Empty;
            string fedTaxNr = string.Empty;
            string taxIdentNr = string.Empty;
            // Year and code stay at -1 unless the extraction fills them. The query and GUID
            // lookups below then run with -1.
            int year = -1;
            int code = -1;
            bool isTest = false;
            bool isRepetition = false;
            bool isCorrection = false;

            // Any exception that escapes the body is replaced in the catch at the end by a new
            // ElsterException that carries the original message. This includes an ElsterException
            // with code 5000 or above rethrown by the inner catch.
            try
            {
                // The final argument false turns off the year-lock check in the extraction, so
                // CheckJahressperren cannot throw from here.
                try
                {
                    // get taxType, year and period needed by the server 
                   ExecGetTaxCaseIdentifierFieldsOfTaxData(node, ref firma1, ref taxType, ref fedTaxNr, ref taxIdentNr, ref year, ref code, ref isTest, ref isRepetition, ref isCorrection, false);
                }
                catch (ElsterException ex)
                {
                    // Bei fehlerhaften Daten
                    if (ex.ErrorCode >= 5000) { throw; }
                }

                //
                // handle not duplex
                //
                if (!isTest && !isRepetition)
                {
                    // Loads the rows of the SelectDuplex query filtered by tax type, federal tax
                    // number, period code and year. Code and year are passed as strings. The row
                    // count alone decides which of the two branches below runs.
                    var queryEntityAccessor = new Valvavel.Core.Persistence.QueryEntityAccessor<TaxDataDuplexQueryEntity>();
                    var sqlParameterCollection = new Valvavel.Core.Persistence.SqlParameterCollection();
                    sqlParameterCollection.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataDuplexQueryEntity.Parameters.TAXTYPE, taxType));
                    sqlParameterCollection.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataDuplexQueryEntity.Parameters.FEDTAXNR, fedTaxNr));
                    sqlParameterCollection.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataDuplexQueryEntity.Parameters.CODE, code.ToString()));
                    sqlParameterCollection.Add(new Valvavel.Core.Persistence.SqlParameter(TaxDataDuplexQueryEntity.Parameters.YEAR, year.ToString()));
                    var taxDataDuplexQueryEntities = queryEntityAccessor.LoadEntities(sqlParameterCollection, TaxDataDuplexQueryEntity.Selects.SelectDuplex);
                    
                    // Rows found means the exact-period status checks run. No rows means the
                    // overlap checks and the correction-without-original check run instead. The
                    // correction-without-original check sits only in the else branch, so it never
                    // runs when rows exist.
                    if (taxDataDuplexQueryEntities.Count > 0)
                    {
                        // Erster Fall: Prüfung, ob schon etwas versendet wurde
                        string taxCaseGuids = string.Empty;
                        // Gets the GUIDs of tax cases that match type, year, period code, tax
                        // number and tax ident number. Unlike the entity query, this lookup also
                        // uses taxIdentNr. The result comes back as a single comma-separated
                        // string.
                        ExecGetTaxCaseGuidFromDistinctIdentifiers(DataTools.GetTaxTypeFromTaxTypeString(taxType),
                                                        year, code, fedTaxNr, taxIdentNr, out taxCaseGuids);
                        // Each comma-separated piece is treated as one tax-case GUID and checked
                        // on its own.
                        string[] taxCaseGuidsArray = taxCaseGuids.Split(',');

                        // statusId and protocolGuid are shared by every ExecGetStatus call in the
                        // loops below and passed by ref.
                        ElsterDbDeclarations.StatusIDs statusId = ElsterDbDeclarations.StatusIDs.Default;
                        string protocolGuid = string.Empty;

                        // Plain and corrected submissions block on different statuses. A plain
                        // submission is blocked by Ready, plus Delayed for LStB or Accepted for
                        // the other types. A corrected submission is blocked by Ready only.
                        if (!isCorrection)
                        {
                            // Tax types not named in a case label match no case. For them no
                            // status is checked and the result stays false.
                            switch (taxType)
                            {
                                case "LStB":
                                    {
                                        // Checks the GUIDs in order and stops at the first
                                        // blocking one. The inner break leaves only the foreach,
                                        // and the break after the loop leaves the switch.
                                        foreach (string singleTaxCaseGuid in taxCaseGuidsArray)
                                        {
                                            ExecGetStatus(singleTaxCaseGuid, ref statusId, ref protocolGuid);
                                            // For a wage tax certificate, Ready and Delayed block
                                            // and Accepted does not. A certificate whose earlier
                                            // sending was accepted therefore passes this check for
                                            // the same period.
                                            if (statusId == ElsterDbDeclarations.StatusIDs.Ready || statusId == ElsterDbDeclarations.StatusIDs.Delayed)
                                            {
                                                errorTitle = string.Format("Prüfung {0}", "Versanddaten");
                                                // Ready gets the message about a certificate still
                                                // lying in the output basket, which must be sent or
                                                // deleted first. Delayed gets the message about a
                                                // certificate already sent whose protocol must be
                                                // fetched first.
                                                if (statusId == ElsterDbDeclarations.StatusIDs.Ready)
                                                {
                                                    // The period name comes from Naming.GetZeitraum,
                                                    // with the code formatted in invariant culture and
                                                    // the year. The basket name fills the second
                                                    // placeholder.
                                                    errorText = string.Format("Es befindet sich bereits eine Lohnsteuerbescheinigung für {0} {1}. Versenden oder löschen Sie diese zunächst.",
                                                                                         Naming.GetZeitraum(DataTools.GetElsterTaxType(DataTools.GetTaxTypeFromTaxTypeString(taxType)),
                                                                                                         code.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                                                         year),
                                                                                         GetOutputBasketName());
                                                    errorDetails = string.Format("Es ist nicht möglich eine Lohnsteuerbescheinigung für einen Zeitraum erneut zu versenden, wenn für diesen Zeitraum bereits eine versendete Meldung {0} liegt, für die das Protokoll noch nicht abgeholt wurde.",
                                                                                     GetOutputBasketName());
                                                }
                                                else
                                                {
                                                    // On the Delayed path only errorTitle and errorText
                                                    // are set. errorDetails keeps the caller's value.
                                                    errorText = string.Format("Es wurde bereits eine Lohnsteuerbescheinigung für {0} gesendet. Holen Sie zunächst das entsprechende Protokoll ab.",
                                                                                         Naming.GetZeitraum(DataTools.GetElsterTaxType(DataTools.GetTaxTypeFromTaxTypeString(taxType)),
                                                                                                         code.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                                                                         year));
                                                }
                                                // Both LStB outcomes report CorrectionSendedFirst.
                                                err = ElsterDbDeclarations.ErrorCode.CorrectionSendedFirst;
                                                taxCaseWillBeDuplex = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                // LStA, UStVA, UStDV, UstE and Zm share one check. Ready or
                                // Accepted blocks, and the error is DuplexDataCase.
                                case "LStA":
                                case "UStVA":
                                case "UStDV":
                                case "UstE":
                                case "Zm":
                                    {
                                        foreach (string singleTaxCaseGuid in taxCaseGuidsArray)
                                        {
                                            ExecGetStatus(singleTaxCaseGuid, ref statusId, ref protocolGuid);
                                            if (statusId == ElsterDbDeclarations.StatusIDs.Ready || statusId == ElsterDbDeclarations.StatusIDs.Accepted)
                                            {
                                                errorTitle = string.Format("Prüfung {0}", "Versanddaten");
                                                // The text is a yes/no question: send the
                                                // already-sent report again because the tax office
                                                // asked for it? The details point to the
                                                // corrected-report checkbox for any other resend.
                                                errorText = string.Format("Eine “{0}“ für diesen Zeitraum wurde bereits gesendet oder liegt {1}.\n\n" +
                                                                          "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                          DataTools.GetTaxTypeName(taxType),
                                                                          GetOutputBasketName());
                                                errorDetails = string.Format("Sollte keine Anforderung des Finanzamts vorliegen, aktivieren Sie für erneute Sendungen das Kontrollkästchen “Berichtigte Meldung“.");
                                                err = ElsterDbDeclarations.ErrorCode.DuplexDataCase;
                                                taxCaseWillBeDuplex = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        else
                        {
                            switch (taxType)
                            {
                                case "LStB":
                                    {
                                        // A corrected certificate is blocked only when a case for
                                        // the same period is still Ready. Delayed and Accepted
                                        // cases do not block it.
                                        foreach (string singleTaxCaseGuid in taxCaseGuidsArray)
                                        {
                                            ExecGetStatus(singleTaxCaseGuid, ref statusId, ref protocolGuid);
                                            if (statusId == ElsterDbDeclarations.StatusIDs.Ready)
                                            {
                                                // On this path only errorText and err are set.
                                                // errorTitle and errorDetails keep their incoming
                                                // values.
                                                errorText = "Sie versuchen eine berichtigte Lohnsteuerbescheinigung zu senden, obwohl für diesen Zeitraum noch eine nicht versendete Lohnsteuerbescheinigung im Ausgangskorb liegt. " +
                                                             "Versenden Sie zuerst die Lohnsteuerbescheinigung im Ausgangskorb, und anschließend ggf. eine berichtigte Sendung.";
                                                err = ElsterDbDeclarations.ErrorCode.DuplexDataCase;
                                                taxCaseWillBeDuplex = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                case "LStA":
                                case "UStVA":
                                case "UStDV":
                                case "UstE":
                                case "Zm":
                                    {
                                        foreach (string singleTaxCaseGuid in taxCaseGuidsArray)
                                        {
                                            ExecGetStatus(singleTaxCaseGuid, ref statusId, ref protocolGuid);
                                            // For the other types a correction is blocked only by
                                            // a Ready case. An Accepted earlier report does not
                                            // block a correction.
                                            if (statusId == ElsterDbDeclarations.StatusIDs.Ready)
                                            {
                                                errorTitle = string.Format("Prüfung {0}", "Versanddaten");
                                                // The text states that the process is aborted, and
                                                // the error code is CorrectionSendedFirst rather
                                                // than DuplexDataCase.
                                                errorText = string.Format("Sie versuchen eine berichtigte “{0}“ für einen Zeitraum zu senden, " +
                                                                          "für den bereits eine andere Meldung {1} liegt.\n\nDer Vorgang wird abgebrochen.",
                                                                          DataTools.GetTaxTypeName(taxType),
                                                                          GetOutputBasketName());
                                                errorDetails = string.Format("Versenden oder Löschen Sie zuerst die Meldung {0}, bevor Sie eine weitere Meldung senden.",
                                                                 GetOutputBasketName());
                                                err = ElsterDbDeclarations.ErrorCode.CorrectionSendedFirst;
                                                taxCaseWillBeDuplex = true;
                                                break;
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        /* Zweiter Fall ... */
                        Tuple<bool, ElsterDbDeclarations.ErrorCode, string, string, string> checkResult = null;

                        //
                        //UStVA Prüfung --- Meldungen mit überlappenden Zeiträumen sind nicht zulässig
                        //
                        if (taxType == "Zm" || taxType == "UStVA")
                        {
                            // Abfragen aller Monate in Quartals-Sendung
                            if (code >= 41 && code <= 44)
                            {
                                // The period codes used below are 1 to 12 for months, 41 to 44 for
                                // quarters, 51 to 54 for double months and 19 for the year. A
                                // quarter is checked first against each of its three months.
                                for (int month = 1; month <= 3; month++)
                                {
                                    // Maps quarter and month index to a month code. For example,
                                    // code 42 gives (1*3)+1..3, which is months 4, 5 and 6; code
                                    // 44 gives months 10, 11 and 12.
                                    int monthCode = ((code - 41) * 3) + month;
                                    // Looks up the cases for monthCode and blocks if any is Ready
                                    // or Accepted. In the message, {0} is the tax type name, {1}
                                    // is the period being sent and {2} is the month already sent.
                                    checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, monthCode,
                                                                "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. " +
                                                                "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch “{0}en“ für einzelne Monate versenden.", GetTaxTypeName(taxType)),
                                                                Naming.GetTimespanName(code, 0),
                                                                Naming.GetTimespanName(monthCode, 0)
                                                                );
                                    // Stops at the first overlapping month, so checkResult keeps
                                    // that hit instead of being overwritten by a later month.
                                    if (checkResult.Item1) { break; }
                                }

                                // The year is checked only when no month of the quarter
                                // overlapped.
                                if (checkResult == null || !checkResult.Item1)
                                {
                                    // The year's name is built with the year value, while month
                                    // and quarter names are built with 0.
                                    checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, 19 /*YEAR*/,
                                                                "Das zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                              "Für die kommenden Jahre ist es möglich Quartalsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                Naming.GetTimespanName(code, 0),
                                                                Naming.GetTimespanName(19 /*YEAR*/, year)
                                                                );
                                }
                            }


                            // Abfragen des Quartals in Monats-Sendung
                            if (code >= 1 && code <= 12)
                            {
                                // Quartal bestimmen und auf Vorhandensein von diesem Prüfen
                                int quarterCode = ((code - 1) / 3) + 41;
                                // For a month, the quarter is computed as ((code - 1) / 3) + 41
                                // with integer division. For example, code 5 gives 4/3 = 1 and
                                // thus quarter 42; code 12 gives 11/3 = 3 and thus quarter 44.
                                // That quarter is checked first.
                                checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, quarterCode,
                                                                "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                              "Für die kommenden Quartale ist es möglich Monatsmeldungen zu senden, sofern noch keine Quartalsmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                Naming.GetTimespanName(code, 0),
                                                                Naming.GetTimespanName(quarterCode, 0)
                                                                );

                                // Only when the enclosing quarter had no blocking case is the
                                // month checked against the year.
                                if (checkResult == null || !checkResult.Item1)
                                {
                                    checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, 19 /*YEAR*/,
                                                                "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                              "Für die kommenden Jahre ist es möglich Monatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                Naming.GetTimespanName(code, 0),
                                                                Naming.GetTimespanName(19 /*YEAR*/, year)
                                                                );
                                }
                            }

                            //Prüfung auf Jahresmeldung
                            if (code == 19)
                            {
                                //Jahresmeldung gegen alle Monatsmeldungen prüfen
                                for (int monthCode = 1; monthCode <= 12; monthCode++)
                                {
                                    // A year submission is compared with all twelve months first.
                                    // The loop ends at the first hit.
                                    checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, monthCode,
                                                                    "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. " +
                                                                    "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                    "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                    string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
                                                                    Naming.GetTimespanName(code, year),
                                                                    Naming.GetTimespanName(monthCode, 0)
                                                                    );
                                    if (checkResult.Item1) { break; }
                                }

                                // The four quarters are checked only after no month overlapped.
                                if (checkResult == null || !checkResult.Item1)
                                {
                                    //Jahresmeldung gegen alle Quartalsmeldungen prüfen
                                    for (int quarterCode = 41; quarterCode <= 44; quarterCode++)
                                    {
                                        checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, quarterCode,
                                                                        "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für das {2} gesendet haben. " +
                                                                      "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                        "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                        string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
                                                                        Naming.GetTimespanName(code, year),
                                                                        Naming.GetTimespanName(quarterCode, 0)
                                                                        );
                                        // Stops at the first overlapping quarter so that its
                                        // message is the one reported.
                                        if (checkResult.Item1) { break; }
                                    }
                                }
                            }

                            // Die nachfolgenden Prüfungen der Doppelmonate betreffen nur die Zm
                            if (taxType != "UStVA")
                            {
                                // This block is reached only for Zm. It runs only when none of the
                                // month, quarter and year checks above found an overlap, so an
                                // earlier hit is never replaced.
                                if (checkResult == null || !checkResult.Item1)
                                {
                                    //Prüfung auf Jahresmeldung
                                    if (code == 19)
                                    {
                                        //Jahresmeldung gegen alle Doppelmonatsmeldungen prüfen
                                        for (int doublemonthCode = 51; doublemonthCode <= 54; doublemonthCode++)
                                        {
                                            // A Zm year submission is also compared with the four
                                            // double months 51 to 54, stopping at the first hit.
                                            checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, doublemonthCode,
                                                                            "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. " +
                                                                          "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                            "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                            string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Jahr nur noch “{0}en“ für die noch nicht gesendeten Zeiträume versenden.", GetTaxTypeName(taxType)),
                                                                            Naming.GetTimespanName(code, year),
                                                                            Naming.GetTimespanName(doublemonthCode, 0)
                                                                            );
                                            if (checkResult.Item1) { break; }
                                        }
                                    }

                                    //Quartalsmeldung gegen zweiten Monat der Doppelmonate prüfen
                                    if (code >= 41 && code <= 44)
                                    {
                                        // A quarter maps to the double month with the same
                                        // position. For example, quarter 42 gives 52. Only that
                                        // one double month is checked for a quarter.
                                        int doublemonthCode1 = code + 10;

                                        // This call replaces checkResult without checking Item1
                                        // first. That is safe here only because the enclosing
                                        // condition already guarantees that no earlier check hit.
                                        checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, doublemonthCode1,
                                                                        "Sie versuchen eine “{0}“ für das {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. " +
                                                                      "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                        "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                        string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Quartal nur noch eine “{0}“ für den verbliebenen Monat, oder “berichtigte Meldungen“ für den gesamten Doppelmonat versenden.", GetTaxTypeName(taxType)),
                                                                        Naming.GetTimespanName(code, 0),
                                                                        Naming.GetTimespanName(doublemonthCode1, 0)
                                                                        );
                                    }

                                    //Doppelmonatsmeldung gegen seine Monate prüfen
                                    if (code >= 51 && code <= 54)
                                    {
                                        //Zuerst auf die Monate prüfen
                                        for (int month = 1; month <= 2; month++)
                                        {
                                            // A double month covers the first two months of the
                                            // matching quarter. For example, code 52 gives
                                            // (1*3)+1..2, which is months 4 and 5; code 54 gives
                                            // months 10 and 11.
                                            int monthCode = ((code - 51) * 3) + month;
                                            checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, monthCode,
                                                                            "Sie versuchen eine “{0}“ für den {1} zu senden, obwohl Sie bereits eine Meldung für den {2} gesendet haben. " +
                                                                          "Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                            "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                            string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können Sie in diesem Doppelmonat nur noch “{0}en“ für einzelne Monate versenden.", GetTaxTypeName(taxType)),
                                                                            Naming.GetTimespanName(code, 0),
                                                                            Naming.GetTimespanName(monthCode, 0)
                                                                            );
                                            // Stops at the first overlapping month, leaving its
                                            // result in checkResult.
                                            if (checkResult.Item1) { break; }
                                        }

                                        //Zweitens auf vorhandenes Quartal prüfen
                                        if (checkResult == null || !checkResult.Item1)
                                        {
                                            // Reverses the quarter-to-double-month mapping. For
                                            // example, double month 52 maps to quarter 42.
                                            int quarterCode = code - 10;
                                            checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, quarterCode,
                                                                            "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                            "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                            string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Quartal nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                                          "Für die kommenden Quartale ist es möglich Doppelmonate zu senden, sofern noch keine Quartalsmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                            Naming.GetTimespanName(code, 0),
                                                                            Naming.GetTimespanName(quarterCode, 0)
                                                                            );

                                            //Drittens auf vorhandene Jahresmeldung prüfen
                                            if (checkResult == null || !checkResult.Item1)
                                            {
                                                // The year is checked last, and only when neither
                                                // the months nor the quarter blocked the double
                                                // month.
                                                checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, 19 /*YEAR*/,
                                                                                "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für das bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                                "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                                string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für dieses Jahr nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                                              "Für die kommenden Jahre ist es möglich Doppelmonatsmeldungen zu senden, sofern noch keine Jahresmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                                Naming.GetTimespanName(code, 0),
                                                                                Naming.GetTimespanName(19 /*YEAR*/, year)
                                                                                );
                                            }
                                        }
                                    }

                                    //Monatsmeldung gegen ihren Doppelmonat prüfen
                                    if (code >= 1 && code <= 11 && code != 3 && code != 6 && code != 9)
                                    {
                                        // Only months that fall inside a double month are checked:
                                        // 1, 2, 4, 5, 7, 8, 10 and 11. Month 12 is excluded by the
                                        // upper bound. The mapping is ((code - 1) / 3) + 51, so
                                        // month 4 gives 3/3 = 1 and thus 52, and month 11 gives
                                        // 10/3 = 3 and thus 54.
                                        int doublemonthCode = ((code - 1) / 3) + 51;

                                        checkResult = GetReturnStateOfOverlappingTimeSpans(taxType, year, code, fedTaxNr, taxIdentNr, doublemonthCode,
                                                                        "Der zum Versenden ausgewählte {1} ist im {2} enthalten, für den bereits eine “{0}“ versandt wurde. Meldungen mit überlappenden Zeiträumen sind nicht zulässig.\n\n" +
                                                                        "Möchten Sie Ihre bereits gesendete Meldung aufgrund einer Anforderung des Finanzamts dennoch versenden?",
                                                                        string.Format("Sollte keine Anforderung des Finanzamts vorliegen, können für diesen Doppelmonat nur noch berichtigte “{0}en“ gesendet werden.\n" +
                                                                                      "Für die kommenden Doppelmonate ist es möglich Monatsmeldungen zu senden, sofern noch keine Doppelmonatsmeldung gesendet wurde.", GetTaxTypeName(taxType)),
                                                                        Naming.GetTimespanName(code, 0),
                                                                        Naming.GetTimespanName(doublemonthCode, 0)
                                                                        );
                                    }
                                }
                            }
                        }

                        // checkResult holds the last check that ran, either the first hit or the
                        // final miss. It stays null when the tax type is not Zm or UStVA, or when
                        // the code matches none of the ranges.
                        if (checkResult != null)
                        {
                            taxCaseWillBeDuplex = checkResult.Item1;
                            err = checkResult.Item2;
                            // The tuple stores the text before the title, matching the order built
                            // in GetReturnStateOfOverlappingTimeSpans.
                            errorText = checkResult.Item3;
                            errorTitle = checkResult.Item4;
                            errorDetails = checkResult.Item5;
                        }

                        //
                        // Prüfung auf berichtigte ohne Erstmeldung
                        //
                        if (isCorrection && !taxCaseWillBeDuplex)
                        {
                            // A correction that found no duplex rows and no overlap is rejected
                            // when it is a UStVA, UStDV, UstE or Zm. Corrections of LStA and LStB
                            // pass this step with false.
                            if (taxType == "UStVA" || taxType == "UStDV" || taxType == "UstE" || taxType == "Zm")
                            {
                                errorTitle = string.Format("Prüfung {0}", "Versanddaten");
                                errorText = string.Format("Sie versuchen, eine berichtigte “{0}“ zu senden. Für diesen Zeitraum wurde noch keine Erstmeldung gesendet.\n\n" +
                                                          "Der Vorgang wird abgebrochen.",
                                                          DataTools.GetTaxTypeName(taxType));
                                errorDetails = string.Format("Erst nach erfolgreichem Versand der Erstsendung kann eine “Berichtigte Meldung“ gesendet werden.");
                                err = ElsterDbDeclarations.ErrorCode.CorrectionSendedFirst;
                                taxCaseWillBeDuplex = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The wrapped exception carries a fixed numeric code and the message of the
                // original exception. The original exception object itself is not attached.
                throw new ElsterException(string.Format("Fehlerhafte Installation: '{0}'", ex.Message), -2147220992);
            }

            // return
            return taxCaseWillBeDuplex;
        }
        /// <summary>
        /// Checks whether any tax case for periodToCheck in the same year, tax type, tax number and
        /// ident number is Ready or Accepted. It returns the tuple (blocked, error code, text,
        /// title, details), which is (false, NoError, "", "", "") when nothing blocks.
        /// overlapMessage is a format string whose placeholders {0}, {1} and {2} receive the tax
        /// type name, timeSpan1 and timeSpan2. overlapDetails is used as given.
        /// </summary>
        private Tuple<bool, ElsterDbDeclarations.ErrorCode, string, string, string> GetReturnStateOfOverlappingTimeSpans(string taxType, int year, int code, string fedTaxNr, string taxIdentNr, int periodToCheck,
                                                string overlapMessage, string overlapDetails,
                                                string timeSpan1, string timeSpan2)
        {
            bool taxCaseWillBeDuplex = false;
            ElsterDbDeclarations.ErrorCode err = ElsterDbDeclarations.ErrorCode.NoError;
            string errorTitle = string.Empty;
            string errorText = string.Empty;
            string errorDetails = string.Empty;

            string taxCaseGuids = string.Empty;
            // The lookup uses periodToCheck as the period, so the cases found belong to the
            // neighbouring period being compared.
            ExecGetTaxCaseGuidFromDistinctIdentifiers(DataTools.GetTaxTypeFromTaxTypeString(taxType),
                                                        year, periodToCheck, fedTaxNr, taxIdentNr, out taxCaseGuids);
            string[] taxCaseGuidsArray = taxCaseGuids.Split(',');

            ElsterDbDeclarations.StatusIDs statusId = ElsterDbDeclarations.StatusIDs.Default;
            string protocolGuid = string.Empty;

            // Checks the comma-separated GUIDs in order. The first Ready or Accepted case fills
            // the result and ends the loop.
            foreach (string singleTaxCaseGuid in taxCaseGuidsArray)
            {
                ExecGetStatus(singleTaxCaseGuid, ref statusId, ref protocolGuid);
                if (statusId == ElsterDbDeclarations.StatusIDs.Ready || statusId == ElsterDbDeclarations.StatusIDs.Accepted)
                {
                    errorTitle = string.Format("Prüfung {0}", "Versanddaten");
                    // Fills the caller's template with the tax type name and the two period names.
                    errorText = string.Format(overlapMessage, DataTools.GetTaxTypeName(taxType), timeSpan1, timeSpan2);
                    errorDetails = overlapDetails;
                    err = ElsterDbDeclarations.ErrorCode.DuplexDataCase;
                    taxCaseWillBeDuplex = true;
                    break;
                }
            }

            // The element order (bool, error, text, title, details) is what IsTaxCaseDuplex relies
            // on when it copies Item3 to errorText and Item4 to errorTitle.
            return Tuple.Create<bool, ElsterDbDeclarations.ErrorCode, string, string, string>(taxCaseWillBeDuplex, err, errorText, errorTitle, errorDetails);
        }
        #region public void ExecGetTaxCaseIdentifierFieldsOfTaxData(...)
        /// <summary>
        /// Reads the test, repetition and correction flags from Verwaltung/KorbInfo, then fills the
        /// identifier fields by trying readers in a fixed order: Ast, Elstam, Lstb,
        /// ElsterErklaerung and FurtherTaxCases. Each later reader runs only while taxType is still
        /// null or empty. Outputs that no reader sets keep the caller's values, and the flags do
        /// too when KorbInfo is missing.
        /// </summary>
        public void ExecGetTaxCaseIdentifierFieldsOfTaxData(XmlNode node,
      ref string firma1, ref string taxType, ref string taxNr, ref string taxId, ref int year, ref int code, ref bool isTest,
              ref bool isRepetition, ref bool isCorrection, bool bCheckJahressperren)
        {
            // control------
            XmlNode nodeVerwaltung = node.SelectSingleNode("Verwaltung");
            if (nodeVerwaltung != null)
            {
                XmlNode nodeKorbInfo = nodeVerwaltung.SelectSingleNode("KorbInfo");
                if (nodeKorbInfo != null)
                {
                    // Each flag comes from the KorbInfo child of the same name, with "0" passed as
                    // the third argument.
                    isTest = GetBoolFromChildNode(nodeKorbInfo, "Test", "0");
                    isRepetition = GetBoolFromChildNode(nodeKorbInfo, "Repetition", "0");
                    isCorrection = GetBoolFromChildNode(nodeKorbInfo, "Correction", "0");
                }
            }
            // ---------------
            XmlNode realData = node.SelectSingleNode("RealData");
            // The Elstam reader is tried only when the Ast reader left taxType empty.
            if (realData != null)
            {
                // aststeuernummer/umsatzsteuernummer/nv
                GetTaxCaseIdentifierFieldsOfAstData(realData, ref taxType, ref taxNr, ref taxId, ref year, ref code);

                // schedulersteuernummer/umsatzsteuernummer/veranlagungszeitraum/abrechnungszeitraum
                if (string.IsNullOrEmpty(taxType))
                {
                    GetTaxCaseIdentifierFieldsOfElstamData(realData, ref taxType, ref taxNr, ref taxId, ref year, ref code);
                }
            }
            // The Lstb reader handles the remaining case when neither RealData reader produced a
            // tax type, including the case where no RealData node was found.
            if (string.IsNullOrEmpty(taxType))
            {
                XmlDocument doc = new XmlDocument();
                // Without a RealData child node, a RealData element is rebuilt from the child's
                // string, wrapped in start and end tags, and parsed into doc. When realData was
                // found, doc stays an empty document and serves only for its NameTable.
                if (realData == null)
                {
                    doc.LoadXml(WithStartTagBraces("RealData") + GetStringFromChildNode(node, "RealData") + WithEndTagBraces("RealData"));
                    realData = doc.SelectSingleNode("RealData");
                }

                long bundesLandId = GetLongFromChildNode(node, "//BundesLand", 0, 15);
                if (bundesLandId == -1)   // nicht explizit angegeben? --> Empfänger auf BUFA holen
                {
                    // Passes doc so that the Empfaenger lookup can build a namespace manager from
                    // its NameTable.
                    GetBundeslandIdFromLstbRealDataNode(doc, realData, out bundesLandId);
                }
                // lohnsteueranmeldung/steuernummer/nv - lohnsteuerbescheinigung/bundesLand/steuernummer/nv
                GetTaxCaseIdentifierFieldsOfLstbData(realData, doc.NameTable, bundesLandId, ref firma1,
                           ref taxType, ref taxNr, ref taxId, ref year, ref code);
            }
            // The ElsterErklaerung reader gets realData, which can still be null here when
            // RealData was missing and the rebuilt document had no such element.
            if (string.IsNullOrEmpty(taxType))
            {
                // elsteranmeldung/steuerfallnummer
                GetTaxCaseIdentifierFieldsOfElsterErklaerung(realData, ref taxType, ref taxNr, ref taxId, ref year, ref code);
            }
            // The last fallback reads from node itself rather than from RealData.
            if (string.IsNullOrEmpty(taxType))
            {
                // furtherTaxCases/furtherTaxCase/steuerfallnummer
                GetTaxCaseIdentifierFieldsOfFurtherTaxCases(node, ref taxType, ref taxNr, ref taxId, ref year, ref code);
            }
            // The year-lock check runs only when the caller asks for it and the skip option is not
            // set. A year still at -1, meaning no reader found one, skips it.
            if (bCheckJahressperren && !Options.IsSkipRightsCheckRegKeySet)
            {
              if (year != -1)
                CheckJahressperren(taxType, year);
            }
        }
        #endregion
        #region protected void CheckJahressperren(string taxType, int jahrVeranlagungszeitraum)
        /// <summary>
        /// Asks ElsterSendingLock.CheckLock whether sending is locked for this application, year
        /// and tax type. Four lock results become an ElsterException with the message from
        /// CheckLock and codes 5012, 5011, 5013 or 5014. Any other result returns normally. A year
        /// of 0 returns before any lookup.
        /// </summary>
        protected void CheckJahressperren(string taxType, int jahrVeranlagungszeitraum)
        {
            if (jahrVeranlagungszeitraum == 0)
                return;
            // The application id is lowercased before it is passed to CheckLock.
            string appId = _appId.ToLower();
            string errorMessage = string.Empty;
            // Converts the tax type string to an ElsterTaxType in two steps, the same way
            // IsTaxCaseDuplex builds period names.
            ElsterTaxType elsterTaxType = DataTools.GetElsterTaxType(
                           DataTools.GetTaxTypeFromTaxTypeString(taxType));
            ElsterSendingLock.LockResult result =
                ElsterSendingLock.CheckLock(appId, jahrVeranlagungszeitraum, elsterTaxType, ref errorMessage);
            switch (result)
            {
                case ElsterSendingLock.LockResult.NeedCurrentVersion:
                    {
                        throw new ElsterException(errorMessage, 5012);
                    }
                case ElsterSendingLock.LockResult.NeedHigherVersion:
                    {
                        throw new ElsterException(errorMessage, 5011);
                    }
                case ElsterSendingLock.LockResult.RejectDueToZmYear2020:
                    {
                        throw new ElsterException(errorMessage, 5013);
                    }
                // All four lock codes are 5000 or above. IsTaxCaseDuplex's inner catch treats that
                // range as data errors and rethrows it.
                case ElsterSendingLock.LockResult.RejectSendingLockActive:
                    throw new ElsterException(errorMessage, 5014);
            }
        }

        #endregion
        // ################################################ //

        #region public void GetBundeslandIdFromLstbRealDataNode(...)
        public void GetBundeslandIdFromLstbRealDataNode(XmlDocument doc, XmlNode nodeRealData, out long bundesLandId)
        {
            // Checks first that the object has not been disposed, before any XML is read.
            CheckIfObjectIsDisposed();

            // Bundesland holen
            string empfaenger = GetStringFromChildNode(nodeRealData, "//Empfaenger");
            // When the plain Empfaenger lookup gives null or an empty string, the element is
            // searched again under the ELSTER XML v11 namespace. The XPath begins with //, so it
            // searches the whole document that nodeRealData belongs to.
            if (string.IsNullOrEmpty(empfaenger))
            {

                // The manager is built on doc's NameTable, and the prefix elsterV11 is bound so
                // that the XPath below can name the namespaced element.
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("elsterV11", "http://www.elster.de/elsterxml/schema/v11");
                var xmlNamespace = "elsterV11" + ":";

                XmlNode nodeEmpfaenger = nodeRealData.SelectSingleNode("//" + xmlNamespace + "Empfaenger", nsmgr);
                // If neither lookup finds an element, empfaenger stays null or empty and is still
                // passed on to the key conversion.
                if (nodeEmpfaenger != null)
                    empfaenger = nodeEmpfaenger.InnerText;
            }

            string strBuLa = string.Empty;
            // Turns the Empfaenger short string into a Bundesland key string and id. Only
            // bundesLandId leaves this method, and strBuLa receives the key string.
            GetBuLaKeyFromBuLaShortString(empfaenger, out strBuLa, out bundesLandId);
        }
        #endregion
    }
}
