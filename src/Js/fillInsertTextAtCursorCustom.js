// Inserts a text (a link to a project address) at the cursor of the element of the CSS selector.
// Needs fill.js.
(function () {
    window.seoFill.insertAtCursor(String.raw`{%CSS_SELECTOR%}`, {%TEXT%});
})();
