
/* The page's list of transmissions. The C# controller adds them one after the other; each state
   call is for the transmission added last. */
function TransmissionController(numOfTransmissions, isBundled, elsterVersion) {
	this.numOfTransmissions = numOfTransmissions;
	this.transmissions = [];
	$('#header').text(isBundled
		? 'Die ' + numOfTransmissions + ' Vorgänge werden gemeinsam übertragen.'
		: (numOfTransmissions === 1 ? 'Der Vorgang wird übertragen.' : 'Die Vorgänge werden übertragen.'));
	$('#footer').text('ELSTER-Version ' + helper.text(elsterVersion));
}

TransmissionController.prototype.add = function (transmission) {
	this.transmissions.push(transmission);
	$('#transmissions').append(transmission.element);
};

TransmissionController.prototype.current = function () {
	return this.transmissions[this.transmissions.length - 1];
};

// the run is over: a transmission still running has no result
TransmissionController.prototype.finish = function () {
	var succeeded = 0;
	for (var i = 0; i < this.transmissions.length; i++) {
		var transmission = this.transmissions[i];
		if (!transmission.finished) {
			transmission.setResult('failure', ['Die Übertragung wurde abgebrochen.'], []);
		}
		if (transmission.succeeded) {
			succeeded++;
		}
	}
	$('#header').text('Übertragung abgeschlossen: ' + succeeded + ' von ' + this.transmissions.length + ' Vorgängen erfolgreich.');
};
