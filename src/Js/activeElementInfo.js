// Describes the page's focused element as JSON (HtmlFormElementInfo). Needs fill.js.
(function () {
    return JSON.stringify(window.seoFill.info(document.activeElement || document.body));
})();
