// Stand-in for the Sentry spelling engine (SSCE) that the authoring program's spelling checker
// derives from; the engine's native library and its dictionaries are not available. This
// stand-in keeps the engine's session state (options, lexicon paths and files, user lexicons
// with their words) in memory and answers every check with "no misspelling": it has no
// dictionary, so it finds no word wrong and suggests nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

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
            // 1 tells the caller that settings already stand under the tree; they never do here.
            regTreeName = name ?? string.Empty;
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

        /// <summary>Finds no misspelled word: the position moves to the end of the text.</summary>
        public static short SSCE_CheckString(short sid, string text, ref int start, StringBuilder errorWord, short errorWordSize,
            StringBuilder otherWord, short otherWordSize)
        {
            start = text?.Length ?? 0;
            errorWord.Clear();
            otherWord.Clear();
            return 0;
        }

        /// <summary>Every word is correct.</summary>
        public static short SSCE_CheckWord(short sid, string word, StringBuilder otherWord, short otherWordSize)
        {
            otherWord.Clear();
            return 0;
        }

        /// <summary>Offers no suggestion: the buffer and the scores are left empty.</summary>
        public static short SSCE_Suggest(short sid, string word, short depth, IntPtr suggestions, int suggestionsSize,
            ref short scores, short scoresSize)
        {
            if (suggestionsSize > 0)
                Marshal.Copy(new byte[suggestionsSize], 0, suggestions, suggestionsSize);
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
