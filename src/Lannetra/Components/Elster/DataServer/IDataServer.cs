using System;
using System.Collections.Generic;
using Lannetra.Components.Elster.DbDeclarations;

namespace Lannetra.Components.Elster.DataServer
{
  public interface IDataServer : IDisposable
  {
    /// <summary>
    /// initialisiert den Datenserver (Schutz vor Mehrfachaufruf vorhanden)
    /// </summary>
    void Initialize();

    /// <summary>
    /// update or insert Daten in die Datenbank
    /// </summary>
    /// <param name="action">Dataprovider Action Typ</param>
    /// <param name="guidListIn">Semikolon(;) separierte guid-Liste</param>
    /// <param name="guidListOut">von der DB vergebene Schlüssel zum Ist-Stand</param>
    /// <param name="tagList">Liste der zu speichernden Tags der XML-Datei</param>
    /// <param name="xmlData">XML-Daten, die je nach Datenprovideraktion mit angegeben werden muessen</param>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetData(ElsterDbDeclarations.DataProviderActionType action,
                 string guidListIn,
                 out string guidListOut,
                 string tagList,
                 string xmlData,
                 out ElsterDbDeclarations.ErrorCode errCode,
                 out string errorText);

    /// <summary>
    /// setzt den Status und Transferdatum von einem TaxCase
    /// </summary>
    /// <param name="guidList">semikolon (;) separierte GUIDs von Steuerfaellen</param>
    /// <param name="status">zu setzender Status</param>
    /// <param name="deliveredDateTime">Transferdatum/zeitpunkt (in GeneralTableValues)</param>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetStatus(string guidList, ElsterDbDeclarations.StatusIDs status, string deliveredDateTime, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// hinterlegt in der Tabelle Protokolldaten ein Protokolleintrag
    /// </summary>
    /// <param name="guidList">semikolon (;) separierte GUIDs von Steuerfaellen</param>
    /// <param name="creator">Übermittlungspartner, z.B. Finanzamt</param>
    /// <param name="resultEntry">Eintrag, z.B. die gesamte übermittelte Antwortdatei</param>
    /// <param name="logType">Art des Ergebniseintrags z.B. "ResultEntry"</param>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetResultEntry(string guidList, string resultEntry, string creator, string logType, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// kopiert von GeneralTableValues nach TaxData
    /// die Datenlieferer Informationen
    /// </summary>
    /// <param name="guidList">semikolon (;) separierte GUIDs von Steuerfaellen</param>
    void CopyDataDelivererToTaxCase(string guidList);

    /// <summary>
    /// setzt einzelne Felder (DelivererId, RecipientBufa) im TaxData
    /// </summary>
    /// <param name="guidList">semikolon (;) separierte GUIDs von Steuerfaellen</param>
    /// <param name="fieldName">Name des Datenbankfeldes</param>
    /// <param name="value">zugewiesener Wert</param>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetSingleTaxDataField(string guidList, string fieldName, string value, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// Setzt die Blockieung auf die Abarbeitung der kompletten SendCaseListe, für eine Menge von TaxCases
    /// Im folgenden werden alle TaxCases aus guidList in die Liste aufgenommen und durch den SendPool an den EAM-Daemon weitergeleitet,
    /// <para>wobei der Datenserver vom parallelen Befüllen der SendCaseListeAbarbeitung blockiert wird,
    /// um alle weiteren Elemente der SendCaseListe in diese Bearbeitungsrunde aufnehmen zu können
    /// wenn guidList leer ist, sollen alle in der SendCaseListe befindlichen TaxCases abgearbeitet werden</para>
    /// </summary>
    /// <param name="guidList">semikolon (;) separierte GUIDs von Steuerfaellen</param>
    void SetListOfSendCases(string guidList);

    /// <summary>
    /// liest komplettes TaxData oder nur einzelne Felder aus
    /// </summary>
    /// <param name="action">Dataprovider Action Typ</param>
    /// <param name="guidListIn">Semikolon(;) separierte guid-Liste</param>
    /// <param name="guidListOut">von der DB vergebene Schlüssel zum Ist-Stand</param>
    /// <param name="tagList">Liste der zu speichernden Tags der XML-Datei oder zu selektierende Felder aus der DB</param>
    /// <param name="xmlData">XML-Daten, die je nach Datenprovideraktion mit angegeben werden muessen</param>
    void GetData(ElsterDbDeclarations.DataProviderActionType action, 
                 string guidListIn, 
                 out string guidListOut, 
                 string tagList, 
                 out string xmlData);

    /// <summary>
    /// gibt die Liste der prominentesten Informationen zu einem Steuerfall
    /// <para>steht in der Inbox</para>
    /// <para>Die Liste wird von aktuell (oben) nach älter (unten) sortiert</para>
    /// </summary>
    IList<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataFieldList();

    /// <summary>
    /// holt die Steuerfalldaten von der TaxCaseDB
    /// </summary>
    /// <param name="taxType">Steuerfalltyp</param>
    /// <param name="year">Steuerfalljahr</param>
    /// <param name="code">Steuerfallcode</param>
    /// <param name="fedTaxNr">Bundessteuernummer des Coregers</param>
    /// <param name="taxIdentNr">Steuerschlüssel des Coregers</param>
    /// <param name="xmlData">XML-Daten des Steuerfalls</param>
    /// <param name="xmlProtocol">Protokoll des Steuerfalls</param>
    void GetTaxCase(ElsterDbDeclarations.TaxType taxType,
                    int year,int code,
                    string fedTaxNr,
                    string taxIdentNr,
                    out string xmlData,
                    out string xmlProtocol);

    /// <summary>
    /// holt die Guid-Liste der Steuerfälle, die die übergebenen Felder identifiziert
    /// </summary>
    /// <param name="taxType">Steuerfalltyp</param>
    /// <param name="year">Steuerfalljahr</param>
    /// <param name="code">Steuerfallcode</param>
    /// <param name="fedTaxNr">Bundessteuernummer des Coregers</param>
    /// <param name="taxIdentNr">Steuerschlüssel des Coregers</param>
    /// <param name="guidOut">semikolon (;) separierte Liste von Guids, die Steuerfall und seine Testeigenschaft identifizieren, im Fehlerfall muss die zurückgegebe Guidlist einen Leerstring enthalten</param>
    void GetTaxCaseGuidFromDistinctIdentifiers(ElsterDbDeclarations.TaxType taxType,
        int year, int code,
        string fedTaxNr,
        string taxIdentNr,
        out string guidOut);

    /// <summary>
    /// holt den Status vom Steuerfall, wenn Failure auch den Statustext
    /// </summary>
    /// <param name="guid">Guid des Steuerfalls, dessen Status abgefragt werden soll</param>
    /// <param name="status">der zurückgelieferte Statusschlüssel</param>
    /// <param name="statusText">der zurückgelieferte Status bei Failure</param>
    void GetStatus(string guid, out ElsterDbDeclarations.StatusIDs status, out string statusText);

    /// <summary>
    /// Holt den Status sowie die Steuerart und GUID des Steuerfalls anhand der mitgelieferten Transferticket-Nr
    /// </summary>
    /// <param name="transferTicket">TransferTicket-Nr. der Versendung</param>
    /// <param name="status">der zurückgelieferte Statusschlüssel</param>
    /// <param name="statusText">der zurückgelieferte Status bei Failure</param>
    /// <param name="taxType">Steuerart des Steuerfalls</param>
    /// <param name="taxTypeText">Steuerart des Steuerfalls</param>
    /// <param name="guid">GUID des Steuerfalls</param>
    void GetStatusTaxTypeGuidFromTransferTicket(string transferTicket,
        out ElsterDbDeclarations.StatusIDs status, out string statusText,
        out ElsterDbDeclarations.TaxType taxType, out string taxTypeText, out string guid);

    /// <summary>
    /// liefert von der angegebenen GUID die entsprechenden Protokollinformationen
    /// </summary>
    /// <param name="guid">GUID zur Identifizierung des Steuerfalls</param>
    /// <param name="creator">Optional: identifiziert einen Protokolleintrag zu einem Übertragungspartner</param>
    /// <param name="logType">Optional: identifiziert Protokoll-Typ wie bsw. 'ResultEntry'</param>
    /// <param name="value">gibt das Protokoll zurück</param>
    void GetResultEntry(string guid, string creator, string logType, out string value);

    /// <summary>
    /// holt die settype vom taxtype eines Steuerfalls anhand seiner guid
    /// (wichtig! completion muss vorher aufgerufen werden, um Eintrag in DB präsent zu haben)
    /// </summary>
    /// <param name="guid">guid des taxcases</param>
    /// <param name="value">data type eines wertes</param>
    void GetTaxType(string guid, out ElsterDbDeclarations.TaxType taxType, out string value);

    /// <summary>
    /// holt die settype vom taxtype eines Steuerfalls anhand eines übergebenen XML-int-tags
    /// </summary>
    /// <param name="taxData">xml node (taxData) des taxcases</param>
    void GetTaxTypeFromTaxDataNode(System.Xml.XmlNode taxData, out ElsterDbDeclarations.TaxType taxType, out string value);

    /// <summary>
    /// übermittelt die wichtigsten Attribute, die einen Steuervorgang identifizieren,
    /// anhand des übergebenen XML-int-tags
    /// </summary>
    /// <param name="node">xmlTagInt im übergebenen XML-Dokument</param>
    /// <param name="firma1">Supplier eines Steuervorgangs</param>
    /// <param name="taxType">Steuerart eines Steuervorgangs</param>
    /// <param name="taxNr">Firmensteuernummer eines Steuervorgangs</param>
    /// <param name="taxId">Firmensteueridentifikationsnummer eines Steuervorgangs</param>
    /// <param name="year">Steuervorgangsjahr</param>
    /// <param name="code">Steuervorgangscode</param>
    /// <param name="isTest">Steuervorgangstesteigenschaft</param>
    /// <param name="isRepetition">Steuervorgangswiederholungseigenschaft</param>
    /// <param name="isCorrection">Steuervorgangskorrektureigenschaft</param>
    void GetTaxCaseIdentifierFieldsOfTaxData(System.Xml.XmlNode node,
        out string firma1,
        out string taxType,
        out string taxNr,
        out string taxId,
        out int year,
        out int code,
        out bool isTest,
        out bool isRepetition,
        out bool isCorrection);

    /// <summary>
    /// holt die aktuelle Version des Datenservers als String (ohne führenden Buchstaben)
    /// </summary>
    /// <param name="version">zurückgelieferte Version des Datenservers</param>
    void GetVersion(out string version);

    /// <summary>
    /// holt die Version des angegebenen Steuerfalles im Datenserver als Tupel (MajorVersion, MinorVersion, Revision, Build)
    /// </summary>
    /// <param name="guid">GUID zur Identifizierung des Steuerfalls</param>
    /// <param name="version">zurückgelieferte Version des Steuerfalls</param>
    void GetTaxCaseVersion(string guid, out string version);

    /// <summary>
    /// holt alle GUIDs aus der DB
    /// </summary>
    /// <param name="guidListOut">Rückgabewert</param>
    void GetGuidList(out string guidListOut);

    /// <summary>
    /// holt alle GUIDs aus der DB mit dem angegebenen Status
    /// </summary>
    /// <param name="status">Status des Steuervorgangs</param>
    /// <param name="guidListOut">Liste der holten GUIDS</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithStatus(ElsterDbDeclarations.StatusIDs status, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// holt alle GUIDs aus der DB mit dem angegebenen Steuerart
    /// </summary>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="companyId">Optionale Selektion nach Mandanten als HexGuid ohne führendes 0x</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithTaxType(ElsterDbDeclarations.TaxType taxType, string companyId, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// holt alle GUIDs aus der DB mit dem angegebenen Status und der angegebenen Steuerart
    /// </summary>
    /// <param name="status">Status des Steuervorgangs</param>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="companyId">Optionale Selektion nach Mandanten als HexGuid ohne führendes 0x</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithStatusAndTaxType(ElsterDbDeclarations.StatusIDs status, ElsterDbDeclarations.TaxType taxType, string companyId, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// holt alle GUIDs aus der DB mit der angegebenen Steuerart älter oder gleich einem bestimmten Jahr
    /// </summary>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="year">Jahr bis zu dem Datensätze von der entsprechenden Steuervorgangsart gefunden werden sollen</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithTaxTypeElderOrEqualYear(ElsterDbDeclarations.TaxType taxType, int year, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// einzelnes Feld eines gegebenen Steuerfalls auslesen
    /// </summary>
    /// <param name="guid">GUID des Steuervorgangs</param>
    /// <param name="fieldName">abzufragendes Feld</param>
    /// <param name="value">Rückgabewert des abgefragten Feldes</param>
    void GetField(string guid, string fieldName, out string value);

    /// <summary>
    /// holt alle Guids von Steuerdatensätzen
    /// 'bei denen für eine (beliebige) Mitarbeiter
    /// 'der Lohnstichtag nach dem errechneten Lohnsteuer-/Kirchensteuerbescheinigungs-
    /// 'anforderungsdatum liegt (Das maximale Abfragedatum liegt hiebei in der Zukunft, abh. von der FLAG PLUSDAY_LSTBESCHEINIGUNG)
    /// 'und/oder der Steuerbescheinmigung
    /// </summary>
    /// <param name="companyId">schränkt Abfrage auf den Mandanten ein</param>
    /// <param name="payrollDate">Lohnstichtag (normalerweise Lohnabrechnungszeitsraumende, ansonsten der SystemTime.Now)</param>
    /// <param name="ids">Rückgabe der gefundenen Datensätze durch ';' getrennt</param>
    /// <param name="count">Rückgabe der gefundenen Anzahl</param>
    void GetTaxCaseIdsOfTaxCertificates(string companyId, DateTime payrollDate, out string ids, out int count);

    /// <summary>
    /// setzt einen bestimmten Wert an der entsprechenden Stelle in der Datenbank
    /// </summary>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetParam(ElsterDbDeclarations.ParamIdentifier identifier, string value, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// ruft den, dem identifier zugehörigen Wert, aus der DB ab und liefert ihn zurück
    /// </summary>
    void GetParam(ElsterDbDeclarations.ParamIdentifier identifier, string value, out string result);

    /// <summary>
    /// Testet die Connection und wirft ggf. eine Exception
    /// </summary>
    void TestConnection();

    /// <summary>
    /// Erzeugt anhand der Nummer und der Identifier die Bundesfinanzamts-Nummer
    /// </summary>
    /// <param name="classicTaxNr">Klassische Finanzamtsnummer, mit Leerzeichen</param>
    /// <param name="bundesLandId">Bundesland-Identifier, ohne führenden Nullen</param>
    /// <param name="federalTaxNr">Ergebnis, Bundesfinanzamtsnummer</param>
    void GetFederalTaxNr(string classicTaxNr, long bundesLandId, out string federalTaxNr);

    /// <summary>
    /// Prüft, ob für eine Firma und Steuerart, ein Steuerfall mit dem Status verfügbar ist
    /// </summary>
    /// <param name="companyGuid">Globalid der Firma</param>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="status">Status des Steuervorgangs</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void IsTaxCaseOfGivenCompanyTaxTypeStatusAvailable(string companyGuid, ElsterDbDeclarations.TaxType taxType, ElsterDbDeclarations.StatusIDs status,
        out string guidListOut, out int nrOfItems);

    /// <summary>
    /// holt alle Steuerfälle aus einer bestimmten Firma einer bestimmten Steuerart,
    /// deren Datum im Steuer-/Lohnvergleichszeitraum/Steuer-/Lohnstichtag anzuzeigen sind
    /// und gibt diese als xml-Liste zurück
    /// </summary>
    /// <param name="companyGuid">Globalid der Firma aus deren Sicht gefiltert werden soll</param>
    /// <param name="taxType">Steuerdatensatzart</param>
    /// <param name="year">Sucheinschränkung Jahr</param>
    /// <param name="code">Sucheinschränkung Code</param>
    /// <param name="xmlData">ausgabe des Ergebnisses</param>
    void GetTaxCasesOfGivenCompanyTaxTypeSinceDate(string companyGuid, ElsterDbDeclarations.TaxType taxType, int year, int code, out string xmlData);

    ///<summary>
    /// loescht einen einzelnen Steuerfall aus der Inbox falls vorhanden
    /// </summary>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void RemoveSingleTaxDataCase(string guid, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// Setzt einen bestimmten DB_PARAMETER
    /// </summary>
    /// <param name="errCode">Rückgabefehlercode, im Fehlerfalle leer (innere Exception)</param>
    /// <param name="errorText">Rückgabefehlertext, im Fehlerfalle leer (innere Exception)</param>
    void SetScaleOption(ElsterDbDeclarations.ScaleOption scaleOption, bool resetOption, out ElsterDbDeclarations.ErrorCode errCode, out string errorText);

    /// <summary>
    /// holt alle Steuerfälle in denen Änderungsdatensätze der Lohnsteuerbescheinigung vorliegen und aus der eine Lohnabrechnung vor (gleich) dem neuen Stichtag enthalten ist
    /// </summary>
    /// <param name="companyGuid">Globalid der Firma aus deren Sicht gefiltert werden soll</param>
    /// <param name="taxType">Steuerdatensatzart (zu diesem Zeitpunkt immer SteuerTypen.LohnsteuerbescheinigungAendern)</param>
    /// <param name="payrollDate">Stichtag der von Interesse ist</param>
    /// <param name="ids">Rückgabewert (semikolon ';' separiert)</param>
    /// <param name="count">Rückgabewert der Anzahl</param>
    void GetTaxCaseIdsOfTaxCertificatesByPayrollDate(string companyGuid, ElsterDbDeclarations.TaxType taxType, DateTime payrollDate, out string ids, out int count);

    /// <summary>
    /// holt alle Steuerfaelle in denen bei Mittagspauschaleneintraegen der Field ZERTIFIKATSTICHDATUM kleiner dem Datum taxAssessementDate ist
    /// </summary>
    /// <param name="companyGuid">Globalid der Firma aus deren Sicht gefiltert werden soll</param>
    /// <param name="taxType">Steuerdatensatzart</param>
    /// <param name="taxAssessementDate">Vergleichsdatum</param>
    /// <param name="ids">Rückgabewert (semikolon ';' separiert)</param>
    /// <param name="count">Rückgabewert der Anzahl</param>
    void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementDate(string companyGuid, ElsterDbDeclarations.TaxType taxType, DateTime taxAssessementDate, out string ids, out int count);

    /// <summary>
    /// holt alle Steuerfaelle in denen bei Mittagspauschaleneintraegen der Field ZERTIFIKATENDDATUM groesser taxAssessementEndDate ist
    /// </summary>
    /// <param name="companyGuid">Globalid der Firma aus deren Sicht gefiltert werden soll</param>
    /// <param name="taxType">Steuerdatensatzart</param>
    /// <param name="taxAssessementEndDate">Vergleichsdatum</param>
    /// <param name="ids">Rückgabewert (semikolon ';' separiert)</param>
    /// <param name="count">Rückgabewert der Anzahl</param>
    void GetTaxCaseIdsOfTaxCertificatesByTaxAssessementEndDate(string companyGuid, ElsterDbDeclarations.TaxType taxType, DateTime taxAssessementEndDate, out string ids, out int count);

    /// <summary>
    /// holt die globalIds der Mandanten bei denen zu erledigende Steuervorgänge liegen
    /// '<para>aktualisiert die PROGINIS.ELSTER.INFO falls sich die SendCaseList-Inhalte geändert haben</para>'
    /// <para>für jeden orphan wird eine Signalisierung an den Client durchgeführt</para>'
    /// </summary>
    /// <param name="taxType">ElsterSetType.UmsatzJahressteuererklaerung</param>
    /// <param name="companyGuidListOut">Companies with tasks</param>
    /// <param name="countOfTaxCaseOrphans">Anzahl vorhandener SteuerfallGlobalIDs in SEND_CASE_LIST</param>
    void GetAndCheckCompanyGuidListWithTaxType(ElsterDbDeclarations.TaxType taxType, string fileElsterInfo, string flagElsterInfo, out bool existsCheckFile, out string companyGuidListOut, out int countOfTaxCaseOrphans);

    /// <summary>
    /// liefert die Anzahl der Steuerfaelle in TaxData zurück
    /// </summary>
    void GetTaxDataCount(out long countOfTaxData);

    /// <summary>
    /// übermittelt die wichtigsten Attribute, die einen Steuervorgang identifizieren
    /// anhand eines xmlDoc-Strings
    /// </summary>
    /// <param name="xmlDocStr">xml-string, Natur: xmlTagDat</param>
    /// <param name="firma1">Supplier eines Steuervorgangs</param>
    /// <param name="taxType">Steuerart eines Steuervorgangs</param>
    /// <param name="taxNr">Firmensteuernummer eines Steuervorgangs</param>
    /// <param name="taxId">Firmensteueridentifikationsnummer eines Steuervorgangs</param>
    /// <param name="year">Steuervorgangsjahr</param>
    /// <param name="code">Steuervorgangscode</param>
    void GetTaxCaseIdentifierFieldsOfTaxDataString(string xmlDocStr,
        out string firma1,
        out string taxType,
        out string taxNr,
        out string taxId,
        out int year,
        out int code);

    /// <returns>true wenn erfolgreich, ansonsten false</returns>
    bool Initialize2();

    /// <summary>
    /// holt alle GUIDs aus der DB mit der angegebenen Steuerart und Mandanten Guid
    /// </summary>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="companyGuid">Zugehöriger Mandant des Steuervorgangs</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithTaxTypeAndCompanyGuid(ElsterDbDeclarations.TaxType taxType, Guid companyGuid, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// Ändert die angegebene Datenserver-Option
    /// </summary>
    /// <param name="scaleOption">Name der DB-Option</param>
    void ChangeScaleOption(string scaleOption, out ElsterDbDeclarations.ErrorCode errCode, out string errText);

    /// <summary>
    /// Setzt die Datenserver-Option auf den gewünschten Wert
    /// </summary>
    /// <param name="scaleOption">Name der DB-Option</param>
    /// <param name="set">Wert der DB-Option</param>
    void ChangeScaleOption(string scaleOption, bool set, out ElsterDbDeclarations.ErrorCode errCode, out string errText);

    /// <summary>
    /// Holt die GUID des zuletzt erfolgreich übertragenen Steuerfalles der gefragten Steuerart und des gefragten Mandanten (oder Guid.Empty falls nicht möglich)
    /// </summary>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="companyGuid">Zugehöriger Mandant des Steuervorgangs</param>
    Guid GetLatestSendedTaxCase(ElsterDbDeclarations.TaxType taxType, Guid companyGuid);

    /// <summary>
    /// Legt fest, ob der Fortschrittsbalken ausgeblendet wird
    /// </summary>
    bool HideProgressBar { get; set; }

    /// <summary>
    /// liest komplettes TaxData oder nur einzelne Felder in der angegebenen Namespace-Version aus
    /// </summary>
    /// <param name="action">Dataprovider Action Typ</param>
    /// <param name="guidListIn">Semikolon(;) separierte guid-Liste</param>
    /// <param name="guidListOut">von der DB vergebene Schlüssel zum Ist-Stand</param>
    /// <param name="tagList">Liste der zu selektierenden Felder</param>
    /// <param name="xmlDataOut">gelieferte XML-Daten</param>
    /// <param name="namespaceVersion">Namespace-Version der XML-Daten</param>
    void GetData(ElsterDbDeclarations.DataProviderActionType action,
                 string guidListIn,
                 out string guidListOut,
                 string tagList,
                 out string xmlDataOut,
                 ElsterDbDeclarations.ElsterNamespaceVersion namespaceVersion);

    /// <summary>
    /// gibt die Liste der prominentesten Informationen der Steuerfälle im Postausgang
    /// </summary>
    IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataOutboxFieldList();

    /// <summary>
    /// gibt die Liste der prominentesten Informationen der Steuerfälle im Verlauf
    /// </summary>
    IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldList();

    /// <summary>
    /// liefert die Anzahl der Steuerfälle, die älter als ein Jahr sind
    /// </summary>
    int GetTaxDataCountOneYearAgo();

    /// <summary>
    /// löscht Steuerfälle der angegebenen Steuerart ab dem angegebenen Jahr
    /// </summary>
    /// <param name="startFromYear">Jahr</param>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    void RemoveTaxDataCases(int startFromYear, ElsterDbDeclarations.TaxType taxType);

    /// <summary>
    /// bereinigt alte Steuerfälle
    /// </summary>
    /// <param name="appId">Kennung der Anwendung</param>
    void CleanOldTaxCases(string appId);

    /// <summary>
    /// gibt die Liste der prominentesten Informationen der Steuerfälle im Verlauf für einen Zeitraum
    /// </summary>
    /// <param name="startTime">Beginn des Zeitraums</param>
    /// <param name="endTime">Ende des Zeitraums</param>
    IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForTimeSpan(DateTime startTime, DateTime endTime);

    /// <summary>
    /// gibt die Liste der prominentesten Informationen der Steuerfälle im Verlauf für einen Jahreszeitraum
    /// </summary>
    /// <param name="startYear">erstes Jahr</param>
    /// <param name="endYear">letztes Jahr</param>
    IEnumerable<ProminentTaxDataFieldsQueryEntity> GetProminentTaxDataHistoryFieldListForYearSpan(int startYear, int endYear);

    /// <summary>
    /// holt alle GUIDs aus der DB mit dem angegebenen Status und Mandanten Guid
    /// </summary>
    /// <param name="status">Status des Steuervorgangs</param>
    /// <param name="companyGuid">Zugehöriger Mandant des Steuervorgangs</param>
    /// <param name="guidListOut">Rückgabewert</param>
    /// <param name="nrOfItems">Anzahl der ermittelten GUIDs</param>
    void GetGuidListWithStatusAndCompanyGuid(ElsterDbDeclarations.StatusIDs status, Guid companyGuid, out string guidListOut, out int nrOfItems);

    /// <summary>
    /// holt alle GUIDs aus der DB mit dem angegebenen Mandanten, Steuerart, Jahr und Code
    /// </summary>
    /// <param name="companyGuid">Zugehöriger Mandant des Steuervorgangs</param>
    /// <param name="taxType">Steuerart des Steuervorgangs</param>
    /// <param name="year">Steuervorgangsjahr</param>
    /// <param name="code">Steuervorgangscode</param>
    /// <param name="guidListOut">Rückgabewert</param>
    void GetGuidListWithCompanyGuidAndTaxTypeAndYearAndCode(string companyGuid, ElsterDbDeclarations.TaxType taxType, int year, int code, out string guidListOut);

    /// <summary>
    /// liefert alle Zertifikatseinträge
    /// </summary>
    IList<CertificatesEntity> GetCertificateList();

    /// <summary>
    /// liefert alle allgemeinen Einträge
    /// </summary>
    IList<GeneralEntity> GetGeneralList();

    /// <summary>
    /// liefert alle Einträge der SendCaseListe
    /// </summary>
    IList<SendCasesEntity> GetSendCasesList();

    /// <summary>
    /// liefert alle Einträge aus TaxData
    /// </summary>
    IList<TaxDataEntity> GetTaxDataList();

    /// <summary>
    /// liefert den Entity-Kontext des Datenservers
    /// </summary>
    Valvavel.Core.Persistence.IEntityContext GetEntityContextScope();

    /// <summary>
    /// liefert den Titel des letzten Fehlers
    /// </summary>
    string GetErrorTitle();

    /// <summary>
    /// liefert die Details des letzten Fehlers
    /// </summary>
    string GetErrorDetails();
  }
}
