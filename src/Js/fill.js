// Form filling on the page, injected on every page load. Marks the page's form elements with an id
// of their own, describes an element as the program's HtmlFormElementInfo reads it, fills elements,
// and reports double-clicks on form elements ("doubleClicked") and changes of select lists
// ("selectChange") to the bound object boundEvent, as JSON.
(function () {
    if (window.seoFill) {
        return;
    }
    var nextId = 1;
    var textTypes = ['', 'text', 'email', 'url', 'search', 'tel', 'password', 'number'];

    function tagOf(el) {
        return el.tagName.toLowerCase();
    }

    function isTextAccept(el) {
        if (tagOf(el) === 'textarea') {
            return true;
        }
        if (tagOf(el) === 'input') {
            return textTypes.indexOf((el.getAttribute('type') || '').toLowerCase()) >= 0;
        }
        return el.isContentEditable === true;
    }

    function isFormElement(el) {
        return ['input', 'textarea', 'select', 'button'].indexOf(tagOf(el)) >= 0;
    }

    function mark(el) {
        if (!el.hasAttribute('data-seo-element-id')) {
            el.setAttribute('data-seo-element-id', 'e' + nextId++);
        }
        return el.getAttribute('data-seo-element-id');
    }

    function info(el) {
        var dataElementId = mark(el);
        var selectedValues = [];
        var selectedText = '';
        if (tagOf(el) === 'select') {
            for (var i = 0; i < el.options.length; i++) {
                if (el.options[i].selected) {
                    selectedValues.push(el.options[i].value);
                }
            }
        } else if (isTextAccept(el) && typeof el.selectionStart === 'number') {
            selectedText = el.value.substring(el.selectionStart, el.selectionEnd);
        } else if (window.getSelection) {
            selectedText = String(window.getSelection());
        }
        var link = el.closest ? el.closest('a[href]') : null;
        return {
            TagName: tagOf(el),
            SelectedValues: selectedValues,
            SelectedText: selectedText,
            Id: el.id || '',
            Name: el.getAttribute('name') || '',
            Type: el.getAttribute('type') || '',
            Href: link ? link.href : '',
            DataElementId: dataElementId,
            DataElementIdCSSSelector: '[data-seo-element-id=' + dataElementId + ']',
            DataElementFormFieldGroupId: Number(el.getAttribute('data-seo-form-field-group-id') || -1),
            DataElementIdUsedTextRecord: Number(el.getAttribute('data-seo-id-used-text-record') || -1),
            IsLink: link !== null,
            IsTextAccept: isTextAccept(el),
            IsSelectable: tagOf(el) === 'select',
            IsFormElement: isFormElement(el),
            IsNormalElement: !isFormElement(el) && !isTextAccept(el)
        };
    }

    function changed(el) {
        el.dispatchEvent(new Event('input', { bubbles: true }));
        el.dispatchEvent(new Event('change', { bubbles: true }));
    }

    // Fills every element the selector finds with the text (a select list: the option of that text
    // or value) and keeps the form-field group and the text record on it. Returns the filled
    // elements as a JSON array.
    function fill(cssSelector, text, formFieldGroupId, idUsedTextRecord) {
        var filled = [];
        var elements = document.querySelectorAll(cssSelector);
        for (var i = 0; i < elements.length; i++) {
            var el = elements[i];
            if (isTextAccept(el)) {
                if ('value' in el) {
                    el.value = text;
                } else {
                    el.textContent = text;
                }
            } else if (tagOf(el) === 'select') {
                var option = null;
                for (var j = 0; j < el.options.length; j++) {
                    if (text !== '' && (el.options[j].text.trim() === text || el.options[j].value === text)) {
                        option = el.options[j];
                        break;
                    }
                }
                if (option === null) {
                    continue;
                }
                el.value = option.value;
            } else {
                continue;
            }
            el.setAttribute('data-seo-form-field-group-id', formFieldGroupId);
            el.setAttribute('data-seo-id-used-text-record', idUsedTextRecord);
            changed(el);
            filled.push(info(el));
        }
        return JSON.stringify(filled);
    }

    // Puts the text in place of the selection (or at the cursor) of the first element found.
    function insertAtCursor(cssSelector, text) {
        var el = document.querySelector(cssSelector);
        if (el === null) {
            return;
        }
        if (typeof el.selectionStart === 'number') {
            var start = el.selectionStart;
            el.value = el.value.substring(0, start) + text + el.value.substring(el.selectionEnd);
            el.selectionStart = el.selectionEnd = start + text.length;
        } else {
            el.textContent += text;
        }
        changed(el);
    }

    function report(eventName, el) {
        if (window.boundEvent) {
            window.boundEvent.raiseEvent(eventName, JSON.stringify(info(el)));
        }
    }

    var elements = document.querySelectorAll('input, textarea, select');
    for (var i = 0; i < elements.length; i++) {
        mark(elements[i]);
    }
    document.addEventListener('dblclick', function (e) {
        var el = e.target;
        if (el && el.nodeType === 1 && (isTextAccept(el) || tagOf(el) === 'select')) {
            report('doubleClicked', el);
        }
    }, true);
    document.addEventListener('change', function (e) {
        var el = e.target;
        if (el && el.nodeType === 1 && tagOf(el) === 'select') {
            report('selectChange', el);
        }
    }, true);

    window.seoFill = { info: info, fill: fill, insertAtCursor: insertAtCursor };
})();
