// The LMS connection's browser check in its plainest form: every browser that runs the course's
// HTML5 player may start the session.
var browserSupported = typeof window.postMessage === "function";
