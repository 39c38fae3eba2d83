// Highlights the texts of one colour on the page with mark.js (mark.es6.js); the program fills in
// the colour and the texts as a list of JavaScript strings.
(function () {
    new Mark(document.body).mark([{%TEXT_TO_HIGHLIGHT%}], {
        separateWordSearch: false,
        each: function (element) {
            element.style.backgroundColor = '{%COLOR%}';
        }
    });
})();
