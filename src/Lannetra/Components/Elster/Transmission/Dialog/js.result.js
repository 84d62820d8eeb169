
/* Shows the result of a transmission in its state line, with the links to its protocols. */
var result = {
	success: function (transmission, appId) {
		transmission.setResult('success', [
			transmission.isOnlyValidation ? types.result.validationSuccess : types.result.success
		], [
			helper.link(types.link.transmissionProtocol, function () {
				window.external.DisplayTransmissionProtocol(transmission.guid);
			})
		]);
		transmission.element.attr('data-app', appId);
	},

	// failure: TransmissionFailureModel
	failure: function (transmission, failure) {
		var code = helper.text(failure.ErrorCode);
		if (helper.text(failure.ErrorSubcode) !== '') {
			code += ' / ' + helper.text(failure.ErrorSubcode);
		}
		transmission.setResult('failure', [
			types.result.failure,
			code === '' ? null : 'Fehler ' + code,
			failure.SuppressErrorMessage ? null : failure.ErrorMessage,
			failure.Explanation,
			failure.Workaround,
			failure.AdditionalInfo,
			failure.Repeat ? types.result.repeat : null
		], [
			helper.link(types.link.errorProtocol, function () {
				window.external.DisplayErrorProtocol(transmission.guid);
			})
		]);
		transmission.element.attr('data-app', failure.AppId);
	},

	// a wage tax certificate protocol that was not (fully) accepted
	lstb: function (transmission, cssClass, text) {
		transmission.setResult(cssClass, [text], [
			helper.link(types.link.errorProtocol, function () {
				window.external.DisplayLstbErrorProtocol(transmission.guid);
			})
		]);
	}
};
