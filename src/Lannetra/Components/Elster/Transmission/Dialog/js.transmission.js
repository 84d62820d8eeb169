
/* One transmission of the page: its heading (kind, period, company) and its state line. */
function Transmission(model, kind) {
	this.guid = helper.text(model.Guid);
	this.isOnlyValidation = !!model.IsOnlyValidationNoTransmission;
	this.element = $('<div class="transmission"/>');

	var head = $('<div class="head"/>');
	head.append($('<span class="identifier"/>').text(helper.text(model.Identifier)));
	head.append($('<span class="period"/>').text(helper.text(model.Period)));
	if (kind) {
		head.append($('<span class="kind"/>').text(kind));
	}
	if (model.IsTestTransmission) {
		head.append($('<span class="test"/>').text('Testübertragung'));
	}
	if (this.isOnlyValidation) {
		head.append($('<span class="test"/>').text('nur Prüfung'));
	}
	this.element.append(head);
	this.element.append($('<div class="company"/>').text(helper.text(model.Company)));

	this.state = $('<div class="state"/>');
	this.element.append(this.state);
	this.finished = false;
	this.setStep(types.step.preparation);
}

// a running step: spinner and text
Transmission.prototype.setStep = function (text) {
	this.state.empty().attr('class', 'state running');
	var spinner = $('<span class="spinner"/>');
	this.state.append(spinner, $('<span/>').text(text));
	if (typeof Spinner !== 'undefined') {
		this.spinner = new Spinner({ lines: 9, length: 3, width: 2, radius: 3, position: 'relative', top: '8px', left: '8px' }).spin(spinner[0]);
	}
};

// the end state: texts (empty ones left out) and links
Transmission.prototype.setResult = function (cssClass, texts, links) {
	this.stopSpinner();
	this.finished = true;
	this.succeeded = cssClass === 'success';
	this.state.empty().attr('class', 'state ' + cssClass);
	for (var i = 0; i < texts.length; i++) {
		this.state.append(helper.paragraph(i === 0 ? 'result' : 'detail', texts[i]));
	}
	var linkLine = $('<p class="links"/>');
	for (var j = 0; j < links.length; j++) {
		linkLine.append(links[j]);
	}
	this.state.append(linkLine);
};

Transmission.prototype.stopSpinner = function () {
	if (this.spinner) {
		this.spinner.stop();
		this.spinner = null;
	}
};
