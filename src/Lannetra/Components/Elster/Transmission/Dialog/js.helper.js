
/* Helpers of the transmission page. Values from the controller are COM objects or plain values. */
var helper = {
	// null and undefined become an empty string, everything else its text
	text: function (value) {
		return value === null || value === undefined ? '' : String(value);
	},

	// a paragraph with the text, or nothing where the text is empty
	paragraph: function (cssClass, value) {
		var text = helper.text(value);
		return text === '' ? null : $('<p/>').addClass(cssClass).text(text);
	},

	// a link that runs onClick and does not navigate
	link: function (text, onClick) {
		return $('<a href="#"/>').text(text).click(function () {
			onClick();
			return false;
		});
	}
};
