
/* The functions the C# controller calls (TransmissionControlController) and the page's start. */
var resourcePath = '';
var controller = null;

// after each load: the folder of the components, for files the page may load from there
function init(path) {
	resourcePath = helper.text(path);
}

function createController(numOfTransmissions, isBundledTransmission, elsterVersion) {
	controller = new TransmissionController(numOfTransmissions, isBundledTransmission, elsterVersion);
}

function addTransmission(model) {
	controller.add(new Transmission(model));
}

function addLstbTransmission(model, type) {
	controller.add(new Transmission(model, types.lstbKind[type]));
}

function addElstamTransmission(model) {
	controller.add(new Transmission(model, 'ELStAM-Änderungsliste'));
}

function addElstamAendListAbhTransmission(model, isContinued) {
	controller.add(new Transmission(model, isContinued ? 'Fortsetzung der Abholung' : 'Abholung der Differenzliste'));
}

function setToTransmissionStep() {
	controller.current().setStep(types.step.transmission);
}

function setTransmissionStepDataRetrieval(step) {
	controller.current().setStep(types.dataRetrievalStep[step]);
}

function setSuccess(appId) {
	result.success(controller.current(), appId);
}

function setFailure(failure) {
	result.failure(controller.current(), failure);
}

function setLstbProtocolPending(appId) {
	result.lstb(controller.current(), 'pending', types.result.lstbPending);
}

function setLstbProtocolPendingLongLasting(appId, transferTicket, dateSupplied) {
	result.lstb(controller.current(), 'pending', types.result.lstbPendingLongLasting
		.replace('{0}', helper.text(transferTicket)).replace('{1}', helper.text(dateSupplied)));
}

function setLstbProtocolDifferentCertificate(appId, workaroundMessage) {
	result.lstb(controller.current(), 'failure', types.result.lstbDifferentCertificate + ' ' + helper.text(workaroundMessage));
}

function setLstbProtocolPartiallyAccepted(appId) {
	result.lstb(controller.current(), 'pending', types.result.lstbPartiallyAccepted);
}

function setLstbProtocolRejected(appId) {
	result.lstb(controller.current(), 'failure', types.result.lstbRejected);
}

function setToFinished() {
	if (controller) {
		controller.finish();
	}
}
