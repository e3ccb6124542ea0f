// The course's strings in the browser's language where the course has it (the whole code, else its
// first part), else in the course's default language. Inlined into the launch page after the
// localization data.
(function (localization) {
  function find(code, part) {
    code = String(code).toLowerCase();
    for (var i = 0; i < localization.languages.length; i++) {
      var langCode = localization.languages[i].langCode.toLowerCase();
      if (langCode === code || (part && langCode.split("-")[0] === code.split("-")[0])) {
        return localization.languages[i];
      }
    }
    return null;
  }

  var browserCodes = navigator.languages || [navigator.language || ""];
  var language = null;
  for (var i = 0; i < browserCodes.length && !language; i++) {
    language = find(browserCodes[i], false) || find(browserCodes[i], true);
  }
  language = language || find(localization.defaultLangCode, false);

  if (language && language.strings.title) {
    window.globals.title = language.strings.title;
    document.title = language.strings.title;
  }
})(window.globals.localization);
