// Stand-in for the Sentry spelling engine (SSCE) that the authoring program's spelling checker
// derives from; the engine's native library and its lexicons are not available. This stand-in
// keeps the engine's session state (options, lexicon paths and files, user lexicons with their
// words) in memory and hands word checks and suggestions on to Hunspell (WeCantSpell.Hunspell)
// with the system's Hunspell dictionary of the language that the main lexicon files name
// ("ssceam..." is American English: en_US), looked up in the main lexicon path and in
// /usr/share/hunspell. Words of the user lexicons count as correct, or as auto or conditional
// changes by their entry's action. Without a dictionary for the language no word is reported.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using WeCantSpell.Hunspell;

namespace Zaldaren.Windows.Cpp
{
    /// <summary>
    /// The spelling engine's calls, as static methods of a class the spelling checker derives
    /// from. Return values follow the engine: 0 for success (and for a correct word), negative
    /// for an error such as an unknown lexicon.
    /// </summary>
    public class SSCE
    {
        private const short ErrorUnknownLexicon = -4;
        private const short SessionId = 1;

        private static readonly object Gate = new object();
        private static readonly Dictionary<uint, uint> Options = new Dictionary<uint, uint>();
        private static readonly Dictionary<short, Lexicon> Lexicons = new Dictionary<short, Lexicon>();
        private static readonly Dictionary<string, short> LexiconIds = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase);
        private static string mainLexPath = string.Empty;
        private static string mainLexFiles = string.Empty;
        private static string userLexPath = string.Empty;
        private static string userLexFiles = string.Empty;
        private static string selUserLexFile = string.Empty;
        private static string regTreeName = string.Empty;
        private static short minSuggestDepth;
        private static short autoCorrect;
        private static short nextLexiconId = 1;

        private sealed class Lexicon
        {
            public readonly string Path;
            public readonly short Language;
            public readonly Dictionary<string, string> Entries = new Dictionary<string, string>(StringComparer.Ordinal);

            public Lexicon(string path, short language)
            {
                Path = path;
                Language = language;
            }

            /// <summary>The entries as the engine lists them: word TAB action and other word, NUL-separated.</summary>
            public byte[] ToBytes()
            {
                string text = string.Concat(Entries.Select(e => e.Key + "\t" + e.Value + "\0"));
                return Encoding.Default.GetBytes(text);
            }
        }

        protected SSCE()
        {
        }

        private static void Copy(StringBuilder target, string value, int capacity)
        {
            target.Clear();
            target.Append(value.Length < capacity ? value : value.Substring(0, Math.Max(0, capacity - 1)));
        }

        /// <summary>The engine's key is never accepted here (-1): the stand-in unlocks nothing.</summary>
        public static short SSCE_SetKey(object key) => -1;

        public static short SSCE_GetSid() => SessionId;

        public static uint SSCE_GetOption(short sid, uint option)
        {
            lock (Gate)
                return Options.TryGetValue(option, out uint value) ? value : 0;
        }

        public static uint SSCE_SetOption(short sid, uint option, uint value)
        {
            lock (Gate)
            {
                uint old = Options.TryGetValue(option, out uint current) ? current : 0;
                Options[option] = value;
                return old;
            }
        }

        public static short SSCE_SetRegTreeName(string name)
        {
            // The engine keeps its settings under the tree in the user's registry, which it makes
            // (the checker reads and writes its own values there). 1 tells the caller that settings
            // already stand under the tree; the stand-in keeps them in memory, so they never do.
            regTreeName = name ?? string.Empty;
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regTreeName)?.Close();
            return 0;
        }

        public static short SSCE_GetRegTreeName(StringBuilder name, ushort capacity)
        {
            Copy(name, regTreeName, capacity);
            return 0;
        }

        public static short SSCE_SetMainLexPath(string path) { mainLexPath = path ?? string.Empty; return 0; }

        public static short SSCE_GetMainLexPath(StringBuilder path, int capacity) { Copy(path, mainLexPath, capacity); return 0; }

        public static short SSCE_SetMainLexFiles(string files) { mainLexFiles = files ?? string.Empty; return 0; }

        public static short SSCE_GetMainLexFiles(StringBuilder files, int capacity) { Copy(files, mainLexFiles, capacity); return 0; }

        public static short SSCE_SetUserLexPath(string path) { userLexPath = path ?? string.Empty; return 0; }

        public static short SSCE_GetUserLexPath(StringBuilder path, int capacity) { Copy(path, userLexPath, capacity); return 0; }

        public static short SSCE_SetUserLexFiles(string files) { userLexFiles = files ?? string.Empty; return 0; }

        public static short SSCE_GetUserLexFiles(StringBuilder files, int capacity) { Copy(files, userLexFiles, capacity); return 0; }

        public static short SSCE_SetSelUserLexFile(string file) { selUserLexFile = file ?? string.Empty; return 0; }

        public static short SSCE_GetSelUserLexFile(StringBuilder file, int capacity) { Copy(file, selUserLexFile, capacity); return 0; }

        public static short SSCE_SetMinSuggestDepth(short depth) { minSuggestDepth = depth; return 0; }

        public static short SSCE_GetMinSuggestDepth() => minSuggestDepth;

        public static short SSCE_SetAutoCorrect(short value) { autoCorrect = value; return 0; }

        public static short SSCE_GetAutoCorrect() => autoCorrect;

        /// <summary>Creates an empty user lexicon for the file; returns its id.</summary>
        public static short SSCE_CreateLex(short sid, string path, short language)
        {
            lock (Gate)
                return Register(path, language);
        }

        /// <summary>Opens the lexicon of the file (an empty one: no dictionary files are read); returns its id.</summary>
        public static short SSCE_OpenLex(short sid, string path, int memoryBudget)
        {
            lock (Gate)
                return LexiconIds.TryGetValue(path ?? string.Empty, out short id) ? id : Register(path, 0);
        }

        private static short Register(string path, short language)
        {
            short id = nextLexiconId++;
            Lexicons[id] = new Lexicon(path ?? string.Empty, language);
            LexiconIds[path ?? string.Empty] = id;
            return id;
        }

        /// <summary>The id of the open lexicon of the file name (its last part), or an error.</summary>
        public static short SSCE_GetLexId(string fileName)
        {
            lock (Gate)
            {
                foreach (KeyValuePair<short, Lexicon> lexicon in Lexicons)
                {
                    if (string.Equals(System.IO.Path.GetFileName(lexicon.Value.Path), fileName ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                        return lexicon.Key;
                }
                return ErrorUnknownLexicon;
            }
        }

        public static short SSCE_AddToLex(short sid, short lexId, string word, short action, string otherWord)
        {
            lock (Gate)
            {
                if (!Lexicons.TryGetValue(lexId, out Lexicon lexicon))
                    return ErrorUnknownLexicon;
                lexicon.Entries[word] = (char)action + (otherWord ?? string.Empty);
                return 0;
            }
        }

        public static short SSCE_DelFromLex(short sid, short lexId, string word)
        {
            lock (Gate)
            {
                if (!Lexicons.TryGetValue(lexId, out Lexicon lexicon))
                    return ErrorUnknownLexicon;
                lexicon.Entries.Remove(word);
                return 0;
            }
        }

        public static short SSCE_GetLexInfo(short sid, short lexId, ref int size, ref short format, ref short language)
        {
            lock (Gate)
            {
                if (!Lexicons.TryGetValue(lexId, out Lexicon lexicon))
                    return ErrorUnknownLexicon;
                size = lexicon.ToBytes().Length;
                format = 0;
                language = lexicon.Language;
                return 0;
            }
        }

        public static short SSCE_GetLex(short sid, short lexId, IntPtr buffer, int size)
        {
            lock (Gate)
            {
                if (!Lexicons.TryGetValue(lexId, out Lexicon lexicon))
                    return ErrorUnknownLexicon;
                byte[] bytes = lexicon.ToBytes();
                Marshal.Copy(bytes, 0, buffer, Math.Min(size, bytes.Length));
                return 0;
            }
        }

        private const short ResultMisspelled = 1;
        private const short ResultAutoChange = 2;
        private const short ResultConditionalChange = 4;
        private const short ResultEndOfBlock = 64;

        private static readonly Dictionary<string, string> Cultures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["am"] = "en_US", ["br"] = "en_GB", ["fr"] = "fr_FR", ["it"] = "it_IT", ["ge"] = "de_DE", ["sp"] = "es_ES",
            ["du"] = "nl_NL", ["po"] = "pt_PT", ["pb"] = "pt_BR", ["sw"] = "sv_SE", ["da"] = "da_DK", ["no"] = "nb_NO", ["fi"] = "fi_FI",
        };

        private static readonly Dictionary<string, WordList> WordLists = new Dictionary<string, WordList>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The two-letter language of the main lexicon files ("ssceam.tlx" gives "am"), else of the
        /// first lexicon created with a language (its id holds the two letters).
        /// </summary>
        private static string LanguageAbbr()
        {
            foreach (string file in mainLexFiles.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = System.IO.Path.GetFileName(file.Trim());
                if (name.Length >= 6 && name.StartsWith("ssce", StringComparison.OrdinalIgnoreCase) && !name.StartsWith("sscege", StringComparison.OrdinalIgnoreCase))
                    return name.Substring(4, 2);
            }
            foreach (Lexicon lexicon in Lexicons.Values)
            {
                if (lexicon.Language != 0)
                    return new string(new[] { (char)(lexicon.Language >> 8), (char)(lexicon.Language & 0xFF) });
            }
            return "am";
        }

        private static WordList Dictionary()
        {
            string abbr = LanguageAbbr();
            if (WordLists.TryGetValue(abbr, out WordList cached))
                return cached;
            WordList list = null;
            if (Cultures.TryGetValue(abbr, out string culture))
            {
                foreach (string folder in new[] { mainLexPath, "/usr/share/hunspell" })
                {
                    string dic = string.IsNullOrEmpty(folder) ? null : System.IO.Path.Combine(folder, culture + ".dic");
                    if (dic != null && System.IO.File.Exists(dic) && System.IO.File.Exists(System.IO.Path.ChangeExtension(dic, ".aff")))
                    {
                        list = WordList.CreateFromFiles(dic, System.IO.Path.ChangeExtension(dic, ".aff"));
                        break;
                    }
                }
            }
            return WordLists[abbr] = list;
        }

        /// <summary>The result for one word: a user lexicon's entry first, then the dictionary.</summary>
        private static short Check(string word, StringBuilder otherWord)
        {
            otherWord.Clear();
            foreach (Lexicon lexicon in Lexicons.Values)
            {
                if (lexicon.Entries.TryGetValue(word, out string entry) && entry.Length > 0)
                {
                    switch (entry[0])
                    {
                        case 'A': otherWord.Append(entry.Substring(1)); return ResultAutoChange;
                        case 'C': otherWord.Append(entry.Substring(1)); return ResultConditionalChange;
                        case 'X': return ResultMisspelled;
                        default: return 0;
                    }
                }
            }
            WordList dictionary = Dictionary();
            if (dictionary == null || word.Any(char.IsDigit) || dictionary.Check(word))
                return 0;
            return ResultMisspelled;
        }

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '\'';

        /// <summary>
        /// Checks the words from the start position on: the first word that is not correct moves the
        /// position to its start and is copied to the error word (a change's replacement to the other
        /// word); past the last word the position is put past the text and the block's end is
        /// reported. A start past the text has nothing to check.
        /// </summary>
        public static short SSCE_CheckString(short sid, string text, ref int start, StringBuilder errorWord, short errorWordSize,
            StringBuilder otherWord, short otherWordSize)
        {
            errorWord.Clear();
            otherWord.Clear();
            text = text ?? string.Empty;
            if (start > text.Length)
                return 0;
            lock (Gate)
            {
                int i = Math.Max(0, start);
                // A start inside a word begins at that word's start.
                while (i > 0 && i < text.Length && IsWordChar(text[i - 1]) && IsWordChar(text[i]))
                    i--;
                while (i < text.Length)
                {
                    if (!IsWordChar(text[i]))
                    {
                        i++;
                        continue;
                    }
                    int end = i;
                    while (end < text.Length && IsWordChar(text[end]))
                        end++;
                    string word = text.Substring(i, end - i).Trim('\'');
                    int wordStart = text.IndexOf(word, i, StringComparison.Ordinal);
                    short result = word.Length == 0 ? (short)0 : Check(word, otherWord);
                    if (result != 0)
                    {
                        start = wordStart;
                        Copy(errorWord, word, errorWordSize);
                        return result;
                    }
                    i = end;
                }
                start = text.Length + 1;
                return ResultEndOfBlock;
            }
        }

        /// <summary>0 for a correct word, else the word's result (a change's replacement in the other word).</summary>
        public static short SSCE_CheckWord(short sid, string word, StringBuilder otherWord, short otherWordSize)
        {
            lock (Gate)
                return string.IsNullOrEmpty(word) ? (short)0 : Check(word, otherWord);
        }

        /// <summary>
        /// The dictionary's suggestions, best first, as single-byte text, each ending in a NUL, with a
        /// score each (100 for the first, one less for each next one).
        /// </summary>
        public static short SSCE_Suggest(short sid, string word, short depth, IntPtr suggestions, int suggestionsSize,
            ref short scores, short scoresSize)
        {
            var bytes = new byte[Math.Max(0, suggestionsSize)];
            var found = new List<string>();
            lock (Gate)
            {
                WordList dictionary = Dictionary();
                if (dictionary != null && !string.IsNullOrEmpty(word))
                    found.AddRange(dictionary.Suggest(word).Take(scoresSize));
            }
            int offset = 0;
            for (int i = 0; i < found.Count; i++)
            {
                byte[] text = Encoding.Default.GetBytes(found[i]);
                if (offset + text.Length + 1 > bytes.Length)
                    break;
                Array.Copy(text, 0, bytes, offset, text.Length);
                offset += text.Length + 1;
                System.Runtime.CompilerServices.Unsafe.Add(ref scores, i) = (short)(100 - i);
            }
            if (bytes.Length > 0)
                Marshal.Copy(bytes, 0, suggestions, bytes.Length);
            return 0;
        }

        /// <summary>The number of words of the text (runs of letters, digits and apostrophes).</summary>
        public static int SSCE_CountStringWords(short sid, string text)
        {
            int count = 0;
            bool inWord = false;
            foreach (char c in text ?? string.Empty)
            {
                bool wordChar = char.IsLetterOrDigit(c) || c == '\'';
                if (wordChar && !inWord)
                    count++;
                inWord = wordChar;
            }
            return count;
        }
    }
}
