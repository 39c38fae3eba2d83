// Runs the program's page scripts in a real DOM (jsdom, installed here by .ci/run) for the tests.
// Each stdin line is a JSON string: the first one the page's HTML, every later one a script to run.
// Each answer line is JSON: the script's result as text (or its error) and the events the page
// reported to boundEvent since the last answer.
const { JSDOM } = require('jsdom');
const readline = require('readline');

let dom = null;
let events = [];

function answer(a) {
    a.events = events;
    events = [];
    process.stdout.write(JSON.stringify(a) + '\n');
}

readline.createInterface({ input: process.stdin }).on('line', line => {
    const text = JSON.parse(line);
    if (dom === null) {
        dom = new JSDOM(text, { runScripts: 'outside-only' });
        dom.window.boundEvent = { raiseEvent: (name, data) => events.push({ name: name, data: data }) };
        answer({});
        return;
    }
    try {
        const result = dom.window.eval(text);
        answer({ result: result === undefined || result === null ? null : String(result) });
    } catch (e) {
        answer({ error: String(e) });
    }
});
