// Stand-in for the game's backend: answers the client's socket.io requests from data/. No game rules. See ../../README.md.
const crypto = require('crypto');
const fs = require('fs');
const path = require('path');
const zlib = require('zlib');
const { Server } = require('socket.io');

const DATA = path.join(__dirname, 'data');
const models = JSON.parse(fs.readFileSync(path.join(DATA, 'models.json'), 'utf8'));
// the client's version field for each model of Response.Models
const VERSION_FIELDS = { i: 'i18n', c: 'con', a: 'all', u: 'user', t: 'town', m: 'map', g: 'group', w: 'wares', p: 'payment' };
const OK = 1;

function readAction(name) {
    const file = path.join(DATA, 'actions', path.basename(String(name)) + '.json');
    return fs.existsSync(file) ? JSON.parse(fs.readFileSync(file, 'utf8')) : {};
}

// the models newer than the versions the client sent (-1: it has none); an action's changed models stand over the fields
// of the start models
function newerModels(fields, changed) {
    const newer = {};
    for (const [field, key] of Object.entries(VERSION_FIELDS)) {
        const has = fields[field] === undefined ? -1 : parseInt(fields[field], 10);
        const model = changed && changed[key] ? { ...models[key], ...changed[key] } : models[key];
        if (model && model.version > has) newer[key] = model;
    }
    return newer;
}

function answer(request, serverIn) {
    const fields = request.fields || {};
    const isGet = String(request.method).toUpperCase() === 'GET';
    const action = readAction(fields.action);
    const body = { statusCode: action.statusCode || OK, result: action.result || {} };
    if (action.msg !== undefined) body.msg = action.msg;
    if (action.events) body.events = action.events;
    if (!isGet) body.models = newerModels(fields, action.models);
    const json = JSON.stringify(body);
    const headers = { 'x-server-in': String(serverIn) };
    let statusCode = 200;
    let response = zlib.gzipSync(Buffer.from(json, 'utf8')).toString('base64');
    if (isGet) {
        headers.etag = '"' + crypto.createHash('sha1').update(json).digest('hex') + '"';
        const sent = (request.headers || {})['if-none-match'];
        if (sent === headers.etag) {
            statusCode = 304;
            response = null;
        }
    }
    headers['x-server-out'] = String(Date.now());
    return { requestID: request.requestID, statusCode, headers, response };
}

const port = parseInt(process.env.PORT || '3000', 10);
const io = new Server(port);

io.on('connection', socket => {
    console.log('connect ' + socket.id);
    socket.on('httpRequest', data => {
        const serverIn = Date.now();
        let request;
        try {
            request = typeof data === 'string' ? JSON.parse(data) : data;
        } catch (e) {
            console.log('httpRequest not JSON: ' + data);
            return;
        }
        const { action, ...fields } = request.fields || {};
        console.log('httpRequest ' + request.method + ' ' + action + ' ' + JSON.stringify(fields));
        try {
            socket.emit('httpResponse', answer(request, serverIn));
        } catch (e) {
            console.log('httpRequest failed: ' + e.message);
            socket.emit('httpResponse', { requestID: request.requestID, statusCode: 500, headers: {} });
        }
    });
    socket.on('joinRoom', room => {
        console.log('joinRoom ' + room);
        socket.join(String(room));
    });
    socket.on('leaveRoom', room => {
        console.log('leaveRoom ' + room);
        socket.leave(String(room));
    });
    socket.on('disconnect', reason => console.log('disconnect ' + socket.id + ' ' + reason));
});

console.log('game server stand-in listening on port ' + port);
