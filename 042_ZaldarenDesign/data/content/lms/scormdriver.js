// The LMS connection of a published course in its plainest form: the launch page opens the session of the
// standard the course was published for (the publish writes SCORM, SCORM2004, AICC, TCAPI, CMI5 or AUTO
// below) with the LMS's API object, found in a window above the course or its opener, and closes it when
// the page goes away. AICC, TCAPI and CMI5 have no such object.
var lmsStandard = "__LMS_STANDARD__";

function findLmsApi(name) {
    for (var w = window; w; w = w.parent) {
        if (w[name]) {
            return w[name];
        }
        if (w.parent === w) {
            break;
        }
    }
    return window.opener && window.opener[name] ? window.opener[name] : null;
}

var lmsApi2004 = lmsStandard === "SCORM2004" || lmsStandard === "AUTO" ? findLmsApi("API_1484_11") : null;
var lmsApi12 = !lmsApi2004 && (lmsStandard === "SCORM" || lmsStandard === "AUTO") ? findLmsApi("API") : null;

if (lmsApi2004) {
    lmsApi2004.Initialize("");
    window.addEventListener("unload", function () { lmsApi2004.Terminate(""); });
} else if (lmsApi12) {
    lmsApi12.LMSInitialize("");
    window.addEventListener("unload", function () { lmsApi12.LMSFinish(""); });
}
