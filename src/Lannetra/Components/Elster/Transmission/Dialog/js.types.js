
/* Texts of the transmission states. */
var types = {
	step: {
		preparation: 'Die Übertragung wird vorbereitet ...',
		transmission: 'Die Daten werden übertragen ...'
	},

	// setTransmissionStepDataRetrieval: RequestOfIdList, DataRequest, Confirmation
	dataRetrievalStep: [
		'Die Liste der bereitgestellten Daten wird abgerufen ...',
		'Die Daten werden abgerufen ...',
		'Der Abruf wird bestätigt ...'
	],

	// addLstbTransmission: the numbers of SendCaseType.LstbCheckCertificateForward and LstbSuppliedContinue
	lstbKind: {
		14: 'Prüfung des Zertifikats',
		15: 'Abholung des Protokolls'
	},

	result: {
		success: 'Die Übertragung war erfolgreich.',
		validationSuccess: 'Die Prüfung war erfolgreich.',
		failure: 'Die Übertragung ist fehlgeschlagen.',
		repeat: 'Bitte wiederholen Sie die Übertragung später.',
		lstbPending: 'Das Protokoll liegt noch nicht vor. Bitte holen Sie es später ab.',
		lstbPendingLongLasting: 'Das Protokoll liegt seit längerem nicht vor (Transferticket {0}, gesendet am {1}).',
		lstbDifferentCertificate: 'Das Protokoll kann nur mit dem Zertifikat abgeholt werden, mit dem gesendet wurde.',
		lstbPartiallyAccepted: 'Die Lohnsteuerbescheinigungen wurden nur teilweise angenommen.',
		lstbRejected: 'Die Lohnsteuerbescheinigungen wurden abgewiesen.'
	},

	link: {
		transmissionProtocol: 'Übertragungsprotokoll anzeigen',
		errorProtocol: 'Fehlerprotokoll anzeigen'
	}
};
