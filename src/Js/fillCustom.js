// One form fill (BrowserTabViewModel fills the placeholders): the elements of the CSS selector get
// the text, the form-field group id and the used text record's id. Returns the filled elements as
// a JSON array. Needs fill.js.
(function () {
    return window.seoFill.fill(String.raw`{%CSS_SELECTOR%}`, '{%TEXT%}', {%FORM_FIELD_GROUP_ID%}, {%ID_USED_TEXT_RECORD%});
})();
