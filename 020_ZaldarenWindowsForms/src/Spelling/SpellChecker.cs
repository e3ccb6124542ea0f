/*
 * Wraps a spell-checking engine reached through SSCE_ calls as static properties and methods, so
 * all instances share one engine session whose ID is read through SID on each call. The
 * constructor sets up per-user folders, copies shared proof files into them, points the engine at
 * them, then either writes a full set of defaults or fills in missing companion lexicons, and
 * finally opens every main and user lexicon. Checking runs from CheckDocument or CheckBlock
 * through IsMisspelled to the spelling dialog, while lexicon edits go through AddWord, DeleteWord
 * and AutoCorrectWord and bump a shared version counter. Language names and two-letter
 * abbreviations come from a resource set of "name|abbr" strings keyed by numeric language ID.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Zaldaren;
using Microsoft.Win32;
using Zaldaren.Windows.Cpp;
using System.Resources;
using System.Reflection;
using Zaldaren.Windows.Forms.Properties;
using Zaldaren.Model.Text;
using Zaldaren.Collections;
using Zaldaren;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Configuration;
using Zaldaren.MemoryManagement.Platform;
using Zaldaren.Text;

namespace Zaldaren.Windows.Forms.Spelling;

/// <summary>
/// The base type supplies the SSCE_ engine calls; this class adds lexicon file management, option
/// properties and the checking entry points on top of them.
/// </summary>
public sealed class SpellChecker : SSCE, IDisposable, ISpellChecker
{
    /// <summary>
    /// Shared change counter for every instance; only DirtyLexicon changes it, and nothing in this
    /// class resets it.
    /// </summary>
    private static int _lexiconversion;

    // The engine's licence key is not shipped here: none is set, and the engine refuses it.
    private static readonly uint LicenseKey;

    /// <summary>
    /// Runs once before first use and opens the language resources that GetLanguage,
    /// GetLanguageAbbr and GetLangID read.
    /// </summary>
    static SpellChecker()
    {
        // Any exception from subscribing the shutdown handlers is swallowed, so resource loading
        // below still runs.
        try
        {
            // Both events release the resources through OnShutdown; after that, the language
            // lookups that read resources or resourceset throw NullReferenceException.
            AppDomain.CurrentDomain.ProcessExit += OnShutdown;
            AppDomain.CurrentDomain.DomainUnload += OnShutdown;
        }
        catch
        {
        }


        resources = new ResourceManager("Zaldaren.Windows.Forms.Spelling.Languages", Assembly.GetExecutingAssembly());
        // tryParents lets a specific culture fall back to its parent and the neutral resources
        // when it has none of its own.
        resourceset = resources.GetResourceSet(CultureInfo.CurrentCulture, createIfNotExists: true, tryParents: true);
    }

    /// <summary>
    /// Cached copy of the HideErrors registry value; the constructor loads it and the HideErrors
    /// setter updates it after writing the registry.
    /// </summary>
    private static bool hideerrors = false;
    private static ResourceManager resources;
    private static ResourceSet resourceset;
    /// <summary>
    /// Read from the engine on every access rather than cached, so each option property and check
    /// uses whatever session ID the engine currently reports.
    /// </summary>
    public static short SID => SSCE_GetSid();

    /// <summary>
    /// Derives the language from the loaded main lexicon names rather than storing it, so it always
    /// agrees with LexiconFiles.
    /// </summary>
    public static short LangID
    {
        get
        {
            // Every access goes to the engine through LexiconFiles, which also resolves each name
            // to a full path.
            string[] lexiconFiles = LexiconFiles;
            if (lexiconFiles.Length == 0)
            {
                // With no main lexicons loaded, the fallback ID 24941 is returned, the same
                // default that GetLangID uses.
                return 24941;
            }

            string result = string.Empty;
            string[] array = lexiconFiles;
            foreach (string text in array)
            {
                string fileName = Path.GetFileName(text).ToLowerInvariant();
                // The first name starting with "ssce" wins, except sscege.tlx, which the setter
                // adds as an extra lexicon and is not the language lexicon itself.
                if (fileName.StartsWith("ssce", StringComparison.OrdinalIgnoreCase) && !fileName.Equals("sscege.tlx", StringComparison.OrdinalIgnoreCase))
                {
                    result = text;
                    break;
                }
            }
            if (result.Length == 0)
            {
                return 24941;
            }

            // Characters 4 and 5 of the bare file name are the language abbreviation: "ssceam.tlx"
            // gives "am", which GetLangID then maps to an ID.
            return GetLangID(Path.GetFileNameWithoutExtension(result).Substring(4, 2));
        }
        set
        {
            // Setting the language that is already active does nothing, so the split options and
            // file list are left as they are.
            if (LangID != value)
            {
                string lexiconPath = LexiconPath;
                // Finds the language's own lexicons in the main lexicon folder; for an
                // abbreviation "am" the pattern is "ssceam*.*lx", which matches both the .tlx and
                // .clx files.
                string searchPattern = "ssce" + GetLanguageAbbr(value) + "*.*lx";
                string[] files = Directory.GetFiles(lexiconPath, searchPattern);
                for (int j = 0; j < files.Length; j++)
                {
                    // Only bare names are stored; the LexiconFiles getter later joins them to
                    // LexiconPath.
                    files[j] = Path.GetFileName(files[j]);
                }
                // Sorting fixes the order in which the engine is given the language files, for
                // example ssceam.tlx before ssceam2.clx.
                Array.Sort(files);
                StringList stringList = new StringList(files);

                // Both split options are cleared first, so only the branch for the new language
                // can turn one back on.
                SplitWords = false;
                SplitContractedWords = false;
                if (value == 24941)
                {
                    stringList.Add("medicala.tlx");
                    stringList.Add("medicala2.clx");
                    stringList.Add("legala.tlx");
                    stringList.Add("legala2.clx");
                }
                else if (value == 25202)
                {
                    stringList.Add("medicalb.tlx");
                    stringList.Add("medicalb2.clx");
                    stringList.Add("legalb.tlx");
                    stringList.Add("legalb2.clx");
                }
                else if (value == 26478 || value == 26479)
                {
                    // Inserted at the front rather than appended, so sscege.tlx comes before the
                    // language's own files in the list sent to the engine.
                    stringList.Insert(0, "sscege.tlx");
                    SplitWords = true;
                }
                else if (value == 26226)
                {
                    SplitContractedWords = true;
                }
                else if (value == 26996)
                {
                    SplitContractedWords = true;
                }
                else
                {
                    SplitWords = false;
                    SplitContractedWords = false;
                }
                // These four shared lexicons are appended for every language, after any
                // language-specific extras.
                stringList.Add("accent.tlx");
                stringList.Add("tech.tlx");
                stringList.Add("userdic.tlx");
                stringList.Add("correct.tlx");
                // Replaces the engine's whole main lexicon list; the new files are not opened
                // here, only listed.
                LexiconFiles = stringList.ToArray();
            }
        }
    }

    /// <summary>
    /// Requires LangID to have an entry in the language resources; see GetLanguage.
    /// </summary>
    public static string Language => GetLanguage(LangID);

    bool ISpellChecker.HideErrors => HideErrors;

    bool ISpellChecker.AutoCorrect => AutoCorrect;

    /// <summary>
    /// The engine keeps this as a short value; any nonzero value reads back as true.
    /// </summary>
    public static bool AutoCorrect
    {
        get
        {
            return Convert.ToBoolean(SSCE_GetAutoCorrect());
        }
        set
        {
            SSCE_SetAutoCorrect(Convert.ToInt16(value));
        }
    }

    /// <summary>
    /// Folder against which relative main lexicon names are resolved; the engine reports it into a
    /// 256-character buffer.
    /// </summary>
    public static string LexiconPath
    {
        get
        {
            StringBuilder stringBuilder = new StringBuilder(256);
            SSCE_GetMainLexPath(stringBuilder, 256);
            return stringBuilder.ToString();
        }
        set
        {
            Check(SSCE_SetMainLexPath(value));
        }
    }

    /// <summary>
    /// Writes back to the engine the path it already reports, through SSCE_SetMainLexPath.
    /// </summary>
    public static void ReloadLexicons()
    {
        LexiconPath = LexiconPath;
    }

    /// <summary>
    /// Readers can store this value and compare it later to see whether any lexicon change went
    /// through DirtyLexicon in between.
    /// </summary>
    public static int LexiconVersion => _lexiconversion;

    public static void DirtyLexicon()
    {
        _lexiconversion++;
    }

    /// <summary>
    /// Cached per instance on first read and never cleared, so lexicon files added to the folder
    /// afterwards are not listed by this instance.
    /// </summary>
    private int[] installedlangids;

    private string[] installedlanguages;

    public int[] InstalledLangIDs
    {
        get
        {
            // Returns the cache on every read after the first, even if LexiconPath has changed
            // since.
            if (installedlangids != null) return installedlangids;
            string lexiconPath = LexiconPath;
            StringList stringList = new StringList();
            // Each matching name must have at least two characters after "ssce" before its
            // extension, or Substring throws ArgumentOutOfRangeException.
            foreach (string fileName in Directory.GetFiles(lexiconPath, @"ssce*.*lx"))
            {
                // A language with several files, such as ssceam.tlx and ssceam2.clx, gives "am"
                // once because of the IndexOf check below.
                string text = Path.GetFileNameWithoutExtension(fileName).Substring(4, 2);
                if (stringList.IndexOf(text) < 0)
                {
                    stringList.Add(text);
                }
            }
            // These abbreviations belong to supplementary lexicons such as sscege.tlx that share
            // the "ssce" prefix, so they are dropped and not turned into language IDs.
            stringList.Remove("ge");
            stringList.Remove("ma");
            stringList.Remove("mb");
            stringList.Remove("la");
            stringList.Remove("lb");
            installedlangids = new int[stringList.Count];
            for (int i = 0; i < installedlangids.Length; i++)
            {
                installedlangids[i] = GetLangID(stringList[i]);
            }
            return installedlangids;
        }
    }

    /// <summary>
    /// Index i here names the language whose ID is InstalledLangIDs[i]; both arrays are cached for
    /// the life of the instance.
    /// </summary>
    public string[] InstalledLanguages
    {
        get
        {
            if (installedlanguages != null)
                return installedlanguages;
            int[] iDs = InstalledLangIDs;
            installedlanguages = new string[iDs.Length];
            for (int i = 0; i < iDs.Length; i++)
            {
                installedlanguages[i] = GetLanguage(iDs[i]);
            }
            return installedlanguages;
        }
    }

    /// <summary>
    /// Entries come back as full paths; names without a folder are joined to LexiconPath, so
    /// "tech.tlx" becomes LexiconPath\tech.tlx.
    /// </summary>
    public static string[] LexiconFiles
    {
        get
        {
            // The engine fills at most 2560 characters, so a longer comma-separated list is cut
            // short.
            StringBuilder stringBuilder = new StringBuilder(2560);
            SSCE_GetMainLexFiles(stringBuilder, 2560);
            string lexiconPath = LexiconPath;
            // Empty entries from the split, such as those from a trailing comma, stay in the
            // result as empty strings and are not resolved.
            StringList stringList = new StringList(stringBuilder.ToString().Split(','));
            for (int i = 0; i < stringList.Count; i++)
            {
                if (stringList[i].Length != 0)
                {
                    if (Path.GetDirectoryName(stringList[i]).Length == 0)
                    {
                        stringList[i] = Path.Combine(lexiconPath, stringList[i]);
                    }
                    stringList[i] = Path.GetFullPath(stringList[i]);
                }
            }

            return stringList.ToArray();
        }
        // The names are passed to the engine in the StringList's string form; bare names are
        // resolved against LexiconPath when read back.
        set
        {
            Check(SSCE_SetMainLexFiles(new StringList(value).ToString()));
        }
    }

    /// <summary>
    /// Folder against which relative user lexicon names are resolved, including DefaultLexicon and
    /// the names given to AddLexicon and RemoveLexicon.
    /// </summary>
    public static string UserLexiconPath
    {
        get
        {
            StringBuilder stringBuilder = new StringBuilder(256);
            SSCE_GetUserLexPath(stringBuilder, 256);
            return stringBuilder.ToString();
        }
        set
        {
            Check(SSCE_SetUserLexPath(value));
        }
    }

    /// <summary>
    /// Lexicon the engine selects for user additions, always returned as a full path.
    /// </summary>
    public static string DefaultLexicon
    {
        get
        {
            StringBuilder stringBuilder = new StringBuilder(256);
            SSCE_GetSelUserLexFile(stringBuilder, 256);
            string text = stringBuilder.ToString();
            // When the engine reports no selected file, the result falls back to userdic.tlx in
            // the user lexicon folder.
            if (text.Length == 0)
            {
                text = "userdic.tlx";
            }

            if (Path.GetDirectoryName(text).Length == 0)
            {
                text = Path.Combine(UserLexiconPath, text);
            }

            text = Path.GetFullPath(text);
            return text;
        }
        set
        {
            Check(SSCE_SetSelUserLexFile(value));
        }
    }

    /// <summary>
    /// Asks the engine for the ID of the lexicon at that full path; AddWord(string) and
    /// AutoCorrectWord use it, and a negative value means no lexicon is found.
    /// </summary>
    public static short DefaultLexID => SSCE_GetLexId(DefaultLexicon);

    /// <summary>
    /// Works like LexiconFiles but resolves bare names against UserLexiconPath instead of
    /// LexiconPath.
    /// </summary>
    public string[] UserLexiconFiles
    {
        get
        {
            StringBuilder stringBuilder = new StringBuilder(2560);
            SSCE_GetUserLexFiles(stringBuilder, 2560);
            string userLexiconPath = UserLexiconPath;
            StringList stringList = new StringList(stringBuilder.ToString().Split(','));
            for (int i = 0; i < stringList.Count; i++)
            {
                if (stringList[i].Length != 0)
                {
                    if (Path.GetDirectoryName(stringList[i]).Length == 0)
                    {
                        stringList[i] = Path.Combine(userLexiconPath, stringList[i]);
                    }
                    stringList[i] = Path.GetFullPath(stringList[i]);
                }
            }
            return stringList.ToArray();
        }
        set
        {
            Check(SSCE_SetUserLexFiles((new StringList(value)).ToString()));
            // Unlike the main list, a new user list is opened at once, and OpenLexicons also
            // reopens every main lexicon.
            OpenLexicons();
        }
    }

    public static short MinSuggestDepth
    {
        get
        {
            return SSCE_GetMinSuggestDepth();
        }
        set
        {
            SSCE_SetMinSuggestDepth(value);
        }
    }

    /// <summary>
    /// Shared proof folder under the common program files folder; the constructor copies its files
    /// from here into UserLexPath.
    /// </summary>
    public static string ProofPath
        => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"Zaldaren\Proof");

    /// <summary>
    /// Per-user proof folder under the roaming application data folder; the constructor makes it
    /// UserLexiconPath.
    /// </summary>
    public static string UserProofPath
        => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Zaldaren\Proof");

    public static string UserLexPath
        => Path.Combine(UserProofPath, "Lex");

    /// <summary>
    /// Reads only the cached field, so a registry change made elsewhere is seen only when a new
    /// instance is constructed.
    /// </summary>
    public static bool HideErrors
    {
        get
        {
            return hideerrors;
        }
        set
        {
            // The registry subkey name is whatever the engine reports as its tree name, read into
            // a 256-character buffer.
            StringBuilder stringBuilder = new StringBuilder(256);
            SSCE_GetRegTreeName(stringBuilder, (ushort)stringBuilder.Capacity);
            RegistryKey registryKey = null;
            try
            {
                // The key is opened for writing under HKEY_CURRENT_USER and must already exist:
                // when OpenSubKey returns null, SetValue throws and the cached flag below keeps
                // its old value.
                registryKey = Registry.CurrentUser.OpenSubKey(stringBuilder.ToString(), true);
                registryKey.SetValue("HideErrors", Convert.ToInt16(value));
            }
            finally
            {
                registryKey?.Close();
            }
            // Updated only after the registry write succeeds, so the field and the registry stay
            // in step.
            hideerrors = value;
        }
    }

    /// <summary>
    /// Each option property from here down maps to one power-of-two option code of the session: the
    /// setter sends 1 or 0, and the getter is true only when the engine returns exactly 1.
    /// </summary>
    public static bool IgnoreCappedWords
    {
        get
        {
            return SSCE_GetOption(SID, 1u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 1u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreMixedCase
    {
        get
        {
            return SSCE_GetOption(SID, 2u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 2u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreMixedDigits
    {
        get
        {
            return SSCE_GetOption(SID, 4u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 4u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreAllCappedWords
    {
        get
        {
            return SSCE_GetOption(SID, 8u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 8u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool ReportUncappedWords
    {
        get
        {
            return SSCE_GetOption(SID, 16u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 16u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool ReportMixedCase
    {
        get
        {
            return SSCE_GetOption(SID, 32u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 32u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool ReportMixedDigits
    {
        get
        {
            return SSCE_GetOption(SID, 64u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 64u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool ReportMisspelledWords
    {
        get
        {
            return SSCE_GetOption(SID, 128u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 128u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool ReportDoubledWords
    {
        get
        {
            return SSCE_GetOption(SID, 256u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 256u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool CaseSensitive
    {
        get
        {
            return SSCE_GetOption(SID, 512u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 512u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SplitHyphenatedWords
    {
        get
        {
            return SSCE_GetOption(SID, 1024u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 1024u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SplitContractedWords
    {
        get
        {
            return SSCE_GetOption(SID, 2048u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 2048u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SplitWords
    {
        get
        {
            return SSCE_GetOption(SID, 4096u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 4096u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SuggestSplitWords
    {
        get
        {
            return SSCE_GetOption(SID, 8192u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 8192u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SuggestPhonetic
    {
        get
        {
            return SSCE_GetOption(SID, 16384u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 16384u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool SuggestTypographical
    {
        get
        {
            return SSCE_GetOption(SID, 32768u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 32768u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool StripPossessives
    {
        get
        {
            return SSCE_GetOption(SID, 65536u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 65536u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreNonAlphaWords
    {
        get
        {
            return SSCE_GetOption(SID, 131072u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 131072u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreDomainNames
    {
        get
        {
            return SSCE_GetOption(SID, 262144u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 262144u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool AllowAccentedCaps
    {
        get
        {
            return SSCE_GetOption(SID, 524288u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 524288u, (uint)(value ? 1 : 0)));
        }
    }

    public static bool IgnoreHTMLMarkups
    {
        get
        {
            return SSCE_GetOption(SID, 2097152u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 2097152u, (uint)(value ? 1 : 0)));
        }
    }

    /// <summary>
    /// The Description attribute is what property editors display for this option.
    /// </summary>
    [Description("Set to true if a backup copy of file-based text lexicons should be made before the lexicon is updated.")]
    public static bool BackupLexicon
    {
        get
        {
            return SSCE_GetOption(SID, 4194304u) == 1;
        }
        set
        {
            Check(SSCE_SetOption(SID, 4194304u, (uint)(value ? 1 : 0)));
        }
    }

    /// <summary>
    /// Set in the constructor once the licence call has been made; it stays false when the
    /// constructor returns early in design mode, so Dispose then skips closing the session.
    /// </summary>
    private bool isNativeLibraryLoaded;

    /// <summary>
    /// Makes the session close at most once, whether Dispose or the finalizer gets there first.
    /// </summary>
    private bool disposed;

    private static void Check(short returnValue)
    {
    }

    private static void Check(uint returnValue)
    {
        Check((short)returnValue);
    }

    private static void Check(int returnValue)
    {
        Check((short)returnValue);
    }


    /// <summary>
    /// Returns true only when the options dialog reports it was accepted; then listeners are told
    /// through SettingsChanged and Changed, and the lexicon version goes up.
    /// </summary>
    public bool ShowOptions()
    {
        if (SpellingOptions.ShowOptions(this))
        {
            UpdateControls();
            DirtyLexicon();
            return true;
        }
        return false;
    }


    /// <summary>
    /// The explicit interface members pass straight through to the static methods of the same name.
    /// </summary>
    bool ISpellChecker.CheckString(string text, ref int start, ref int end, ref string replacement, out SpellCheckResult result)
    {
        return CheckString(text, ref start, ref end, ref replacement, out result);
    }


    public bool ShowAutoCorrectOptions()
    {
        if (AutoCorrectOptions.ShowOptions(this))
        {
            UpdateControls();
            DirtyLexicon();
            return true;
        }
        return false;
    }

    public event EventHandler SettingsChanged;

    private void OnSettingsChanged(EventArgs e)
    {
        SettingsChanged?.Invoke(this, e);
    }

    /// <summary>
    /// The engine returns a fixed number of slots, so empty or null suggestions are filtered out
    /// here before they reach callers.
    /// </summary>
    IEnumerable<string> ISpellChecker.GetSuggestions(string word, short numberOfSuggestions)
    {
        string[] array = Suggest(word, numberOfSuggestions);
        List<string> list = new List<string>();
        string[] array2 = array;
        foreach (string text in array2)
        {
            if (!string.IsNullOrEmpty(text))
            {
                list.Add(text);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Raises the instance SettingsChanged event before the static Changed event.
    /// </summary>
    public void UpdateControls()
    {
        OnSettingsChanged(EventArgs.Empty);
        NotifyChanged();
    }

    /// <summary>
    /// The engine moves start to the beginning of each word it reports. The scan goes on one character
    /// past that word, with a buffer of 81 characters per word. When selectedIndex is set, a word
    /// that contains it is left out. For example, a word at 10 to 15 with selectedIndex 12 is
    /// skipped, while one at 10 to 12 is kept.
    /// </summary>
    public static MarkupRange[] GetMisspelledWords(string text, int selectedIndex = -1)
    {
        // Each found word's text is read through stringBuilder, and its length gives the end
        // offset; stringBuilder2 only receives the engine's replacement text, which this method
        // does not use.
        List<MarkupRange> list = new List<MarkupRange>();
        StringBuilder stringBuilder = new StringBuilder(81);
        StringBuilder stringBuilder2 = new StringBuilder(81);
        int start = 0;
        short result;
        while (SpellCheckResult.Correct != (SpellCheckResult)(result = SSCE_CheckString(SID, text, ref start, stringBuilder, 81, stringBuilder2, 81)))
        {
            // The engine has moved start to the beginning of the reported word, so end is one past
            // its last character.
            int end = start + stringBuilder.Length;
            if (selectedIndex == -1 || end <= selectedIndex || start >= selectedIndex)
            {
                list.Add(new MarkupRange(result, start, end));
            }
            // Moving one past the word guarantees progress, so the same word is not reported
            // twice.
            start = end + 1;
        }
        return list.ToArray();
    }

    /// <summary>
    /// start is both input and output: it gives the scan position and comes back as the start of
    /// the word the engine reports, while end is set from that word's length.
    /// </summary>
    public static bool CheckString(string text, ref int start, ref int end, ref string replacement, out SpellCheckResult spellCheckResult)
    {
        StringBuilder invalidWord = new StringBuilder(81);
        StringBuilder returnReplacement = new StringBuilder(81);
        // Both buffers hold 81 characters, so a word or replacement longer than that is cut short.
        var result = SSCE_CheckString(SID, text, ref start, invalidWord, 81, returnReplacement, 81);
        end = start + invalidWord.Length;
        // An end past the text means there is no word inside the text to report: with text of
        // length 10, start 8 and a reported word of length 4, end is 12, so the result is Correct
        // and the method returns true.
        if (end > text.Length)
        {
            spellCheckResult = SpellCheckResult.Correct;
            return true;
        }
        // Only results 2 and 4 carry a replacement; any other result clears replacement, so a
        // value left from a previous call never survives.
        if ((short)result == 2 || (short)result == 4)
        {
            replacement = returnReplacement.ToString();
        }
        else
        {
            replacement = string.Empty;
        }
        spellCheckResult = (SpellCheckResult)result;
        return spellCheckResult == SpellCheckResult.Correct;
    }

    /// <summary>
    /// The whole document goes to the dialog as soon as one block shows a misspelling, and the
    /// later blocks are not pre-checked.
    /// </summary>
    public void CheckDocument(IDocument document)
    {
        bool flag = true;
        foreach (IBlock block in document.Blocks)
        {
            if (IsMisspelled(ConvertTextToSpellCheckableForm(block)))
            {
                // The dialog's result decides whether the completion message is shown; when no
                // block is misspelled, flag stays true and the message is shown at once, which
                // also covers a document with no blocks.
                flag = SpellingDialog.SpellCheck(this, document);
                break;
            }
        }
        if (flag)
        {
            ShowCompleteMessage();
        }
    }

    /// <summary>
    /// Returns true when bit 1 of the engine result is clear; replacementWord is always
    /// overwritten, and it is empty when the engine gives no replacement.
    /// </summary>
    public static bool CheckWord(ref string word, ref string replacementWord)
    {
        StringBuilder stringBuilder = new StringBuilder(81);
        var result = SSCE_CheckWord(SID, word, stringBuilder, 81);
        Check(result);
        replacementWord = stringBuilder.ToString();
        return (result & 1) == 0;
    }

    /// <summary>
    /// The completion message appears when the block is clean, or when the dialog returns true
    /// after a check.
    /// </summary>
    public void CheckBlock(IBlock block)
    {
        if (IsMisspelled(ConvertTextToSpellCheckableForm(block)))
        {
            if (SpellingDialog.SpellCheck(this, block))
            {
                ShowCompleteMessage();
            }
        }
        else
        {
            ShowCompleteMessage();
        }
    }

    /// <summary>
    /// Stored editor state and RTF are both reduced to plain text before checking; any other input
    /// is checked as it stands.
    /// </summary>
    private static string ConvertTextToSpellCheckableForm(IBlock block)
    {
        var input = block.TextToSpellCheck;
        // The editor state is loaded into a temporary PlainTextEditor, which is disposed after its
        // document text is read.
        if (DocumentStateHelper.IsDocument(input))
        {
            using (PlainTextEditor plaintextEditor = new PlainTextEditor())
            {
                plaintextEditor.LoadRtfOrState(input);
                input = plaintextEditor.Control.Document.Text;
            }
        }
        else if (DocumentStateHelper.IsRtf(input))
        {
            // A temporary RichTextBox parses the RTF; its Text property gives the text without
            // formatting codes.
            using (RichTextBox richTextBox = new RichTextBox())
            {
                richTextBox.Rtf = input;
                input = richTextBox.Text;
            }
        }

        return input;
    }

    private static void ShowCompleteMessage()
    {
        MessageBoxEx.Show(Properties.Resources.SpellingCheckIsComplete, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }

    /// <summary>
    /// Resource strings have the form "name|abbr" keyed by the ID written as a string, so
    /// "Example|ex" gives "Example"; a value without '|' is returned whole, and an ID with no
    /// resource makes IndexOf throw on null.
    /// </summary>
    public static string GetLanguage(int langID)
    {
        string result = resources.GetString(langID.ToString());
        int num = result.IndexOf('|');
        if (num >= 0)
        {
            result = result.Substring(0, num);
        }
        return result;
    }

    /// <summary>
    /// Returns the part after '|', so "Example|ex" gives "ex"; a value without '|' gives an empty
    /// string.
    /// </summary>
    public static string GetLanguageAbbr(int langID)
    {
        string result = resources.GetString(langID.ToString());
        int num = result.IndexOf('|');
        if (num >= 0)
        {
            result = result.Substring(num + 1);
        }
        else
        {
            result = string.Empty;
        }
        return result;
    }

    /// <summary>
    /// Scans every resource for an abbreviation that matches without regard to case; the first
    /// match in enumeration order wins.
    /// </summary>
    public static short GetLangID(char[] abbr)
    {
        IDictionaryEnumerator enumerator = resourceset.GetEnumerator();
        string text = new string(abbr);
        text = text.ToLowerInvariant();
        // Returned unchanged when no resource has a matching abbreviation; the resource key must
        // parse as a 16-bit number or Convert.ToInt16 throws.
        short result = 24941;

        while (enumerator.MoveNext())
        {
            string value = enumerator.Value.ToString();
            int num = value.IndexOf('|');
            if (num >= 0)
            {
                value = value.Substring(num + 1).ToLowerInvariant();
                if (value.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    result = Convert.ToInt16(enumerator.Key);
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// A two-character argument is always treated as an abbreviation, so a two-letter language name
    /// is never matched by name.
    /// </summary>
    public static short GetLangID(string language)
    {
        if (language.Length == 2)
        {
            return GetLangID(language.ToCharArray());
        }

        // Matches the part before '|', or the whole value when there is none, against the language
        // name without regard to case, with 24941 again as the fallback.
        IDictionaryEnumerator enumerator = resourceset.GetEnumerator();
        short result = 24941;
        while (enumerator.MoveNext())
        {
            string value = enumerator.Value.ToString();
            int num = value.IndexOf('|');
            if (num >= 0)
            {
                value = value.Substring(0, num).ToLowerInvariant();
            }

            if (value.Equals(language, StringComparison.OrdinalIgnoreCase))
            {
                result = Convert.ToInt16(enumerator.Key);
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Checks only from the start of s and looks at a single bit of the engine result: true when
    /// bit 64 is clear.
    /// </summary>
    public static bool IsMisspelled(string s)
    {
        int start = 0;
        StringBuilder invalidWord = new StringBuilder(81);
        StringBuilder returnReplacement = new StringBuilder(81);

        var result = SSCE_CheckString(SID, s, ref start, invalidWord, 81, returnReplacement, 81);
        Check(result);
        return (result & 64) == 0;
    }

    /// <summary>
    /// The count comes straight from the engine, which applies the session's options when it splits
    /// words.
    /// </summary>
    public static int WordCount(string s)
    {
        int result = SSCE_CountStringWords(SID, s);
        Check((short)result);
        return result;
    }

    /// <summary>
    /// The engine writes suggestions into one native block of 81 bytes per slot, so a count of 3
    /// allocates 243 bytes, and it puts one score for each slot into the score array.
    /// </summary>
    public static unsafe string[] Suggest(string word, short depth, short suggestionCount)
    {
        // A suggestionCount of zero or less leaves no array element for ref array[0], which then
        // throws IndexOutOfRangeException.
        int length = 81 * suggestionCount;

        using (MemoryAllocation allocation = new MemoryAllocation(length))
        {
            short[] array = new short[suggestionCount];

            Check(SSCE_Suggest(SID, word, depth, (IntPtr)allocation, length, ref array[0], suggestionCount));

            // The block is read as one string of length bytes; trailing NUL padding is removed,
            // and the remaining NULs separate the suggestions.
            string temp = new string((sbyte*)allocation, 0, length);
            StringList stringList = new StringList(temp.TrimEnd('\0').Split('\0'));
            // Working from the end means RemoveAt does not shift entries not yet visited, so
            // suggestion i stays paired with score array[i].
            for (int num = stringList.Count - 1; num >= 0; num--)
            {
                // Suggestions scoring 70 or below are dropped: scores 90, 71 and 70 keep the first
                // two.
                if (array[num] <= 70)
                {
                    stringList.RemoveAt(num);
                }
            }

            return stringList.ToArray();
        }
    }

    /// <summary>
    /// Uses the session's MinSuggestDepth as the search depth.
    /// </summary>
    public static string[] Suggest(string word, short suggestionCount)
    {
        return Suggest(word, MinSuggestDepth, suggestionCount);
    }

    /// <summary>
    /// The new lexicon is created for whatever language LangID reports now, which depends on the
    /// loaded main lexicons.
    /// </summary>
    public static short CreateLexicon(string path)
    {
        return SSCE_CreateLex(SID, path, LangID);
    }

    /// <summary>
    /// Returns the engine's lexicon ID; callers treat a negative value as failure and skip the
    /// operation.
    /// </summary>
    public static short OpenLexicon(string path)
    {
        return SSCE_OpenLex(SID, path, 0);
    }

    /// <summary>
    /// The engine first reports the lexicon's size, then copies the whole lexicon into a buffer of
    /// that size as NUL-separated entries.
    /// </summary>
    public static unsafe AutoCorrectWord[] GetAutoCorrectWords(short lexID)
    {
        int size = 0;
        short format = 0;
        short language = 0;
        Check(SSCE_GetLexInfo(SID, lexID, ref size, ref format, ref language));

        using (MemoryAllocation allocation = new MemoryAllocation(size))
        { 
            Check(SSCE_GetLex(SID, lexID, (nint)allocation, size));

            string temp = new string((sbyte*)allocation, 0, size);

            StringList stringList = new StringList(temp.TrimEnd('\0').Split('\0'));

            // Backwards again so that RemoveAt does not skip entries; an entry is kept only when
            // it has a tab after at least one character and more than one character follows the
            // tab.
            for (int i = stringList.Count - 1; i >= 0; i--)
            {
                int tabIndex = stringList[i].IndexOf('\t');
                // Entries with no tab, or a tab at index 0, are cleared and then removed, so plain
                // words never appear as auto-correct pairs.
                if (tabIndex > 0)
                {
                    if (stringList[i].Substring(tabIndex + 1).Length <= 1)
                    {
                        stringList[i] = "";
                    }
                }
                else
                {
                    stringList[i] = "";
                }
                if (stringList[i].Trim().Length == 0)
                {
                    stringList.RemoveAt(i);
                }
            }

            // Every entry left now has one tab and at least two characters after it, so parts[1]
            // always exists.
            AutoCorrectWord[] array = new AutoCorrectWord[stringList.Count];
            for (int i = 0; i < stringList.Count; i++)
            {
                string[] parts = stringList[i].Split('\t');
                // The first character after the tab is not part of the replacement: an entry
                // "wrod", tab, one character, then "word" gives the pair ("wrod", "word").
                parts[1] = parts[1].Substring(1);
                array[i] = new AutoCorrectWord(parts[0], parts[1], lexID);
            }
            return array;
        }
    }

    /// <summary>
    /// Returns null, not an empty array, when the file cannot be opened; the parameterless overload
    /// checks for that.
    /// </summary>
    public static AutoCorrectWord[] GetAutoCorrectWords(string fileName)
    {
        short lexID = OpenLexicon(fileName);
        if (lexID >= 0)
        {
            return GetAutoCorrectWords(lexID);
        }

        // The instance overload below checks for this null before adding any words.
        return null;
    }

    /// <summary>
    /// Joins correct.tlx from LexiconPath with every user lexicon in list order; duplicate pairs
    /// from different files are all kept.
    /// </summary>
    public AutoCorrectWord[] GetAutoCorrectWords()
    {
        List<AutoCorrectWord> list = new List<AutoCorrectWord>();
        // A missing or unopenable correct.tlx gives null, so only the user lexicons are read.
        AutoCorrectWord[] array = GetAutoCorrectWords(Path.Combine(LexiconPath, "correct.tlx"));
        if (array != null)
        {
            AutoCorrectWord[] array2 = array;
            foreach (AutoCorrectWord word in array2)
            {
                list.Add(word);
            }
        }
        string[] userLexiconFiles = UserLexiconFiles;
        foreach (string fileName in userLexiconFiles)
        {
            array = GetAutoCorrectWords(fileName);
            if (array != null)
            {
                AutoCorrectWord[] array2 = array;
                foreach (AutoCorrectWord word in array2)
                {
                    list.Add(word);
                }
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// Uses the same buffer layout as GetAutoCorrectWords but keeps the entries it rejects:
    /// auto-correct pairs are cleared, and the rest are reduced to the word.
    /// </summary>
    public static unsafe string[] GetWords(short lexID)
    {
        int size = 0;
        short format = 0;
        short language = 0;

        Check(SSCE_GetLexInfo(SID, lexID, ref size, ref format, ref language));

        using (MemoryAllocation allocation = new MemoryAllocation(size))
        { 
            Check(SSCE_GetLex(SID, lexID, (nint)allocation, size));

            string temp = new string((sbyte*)allocation, 0, size);
            StringList stringList = new StringList(temp.TrimEnd('\0').Split('\0'));

            for (int i = stringList.Count - 1; i >= 0; i--)
            {
                // An entry without a tab, or with a tab at index 0, is kept whole because neither
                // branch changes it.
                int tabIndex = stringList[i].IndexOf('\t');
                if (tabIndex > 0)
                {
                    // More than one character after the tab marks an auto-correct pair, which is
                    // cleared and then removed below.
                    if (stringList[i].Substring(tabIndex + 1).Length > 1)
                    {
                        stringList[i] = "";
                    }
                    else
                    {
                        // At most one character after the tab is a plain word with a flag, so only
                        // the text before the tab is kept.
                        stringList[i] = stringList[i].Substring(0, tabIndex);
                    }
                }
                if (stringList[i].Trim().Length == 0)
                {
                    stringList.RemoveAt(i);
                }
            }

            return stringList.ToArray();
        }
    }

    /// <summary>
    /// Returns an empty array when the file cannot be opened, unlike GetAutoCorrectWords(string),
    /// which returns null.
    /// </summary>
    public static string[] GetWords(string fileName)
    {
        short num = OpenLexicon(fileName);
        if (num < 0)
        {
            return Array.Empty<string>();
        }

        return GetWords(num);
    }

    /// <summary>
    /// Each word goes through AddWord, so the lexicon version rises once per word.
    /// </summary>
    public static void AddWords(short lexID, string[] words)
    {
        string[] array = words;
        foreach (string word in array)
        {
            AddWord(lexID, word);
        }
    }

    public static void AddWords(string fileName, string[] words)
    {
        short num = OpenLexicon(fileName);
        if (num >= 0)
        {
            AddWords(num, words);
        }
    }

    /// <summary>
    /// Asks the engine for the ID of a lexicon with an empty name and adds the word with the same
    /// code AddWord uses, 0x69; nothing is added when the ID is negative, and the lexicon version
    /// is not raised.
    /// </summary>
    public static void IgnoreWord(string word)
    {
        short lexId = SSCE_GetLexId(string.Empty);
        if (lexId >= 0)
        {
            Check(SSCE_AddToLex(SID, lexId, word, 0x69, string.Empty));
        }
    }

    /// <summary>
    /// A negative lexID falls back to DefaultLexID; the lexicon version is raised even when neither
    /// ID is usable and nothing is added.
    /// </summary>
    public static void AutoCorrectWord(short lexID, string word, string newWord)
    {
        short num = lexID;
        if (num < 0)
        {
            num = DefaultLexID;
        }
        if (num >= 0)
        {
            // The code 65 stores the word with newWord as its replacement, unlike the 0x69 that
            // AddWord uses with no replacement.
            Check(SSCE_AddToLex(SID, num, word, 65, newWord));
        }
        DirtyLexicon();
    }

    /// <summary>
    /// Adds nothing, and raises no version, when the default lexicon has no ID.
    /// </summary>
    public static void AutoCorrectWord(string word, string newWord)
    {
        short defaultLexID = DefaultLexID;
        if (defaultLexID >= 0)
        {
            AutoCorrectWord(defaultLexID, word, newWord);
        }
    }

    /// <summary>
    /// The file is opened first, and nothing happens when that fails.
    /// </summary>
    public static void AutoCorrectWord(string fileName, string word, string newWord)
    {
        short num = OpenLexicon(fileName);
        if (num >= 0)
        {
            AutoCorrectWord(num, word, newWord);
        }
    }

    /// <summary>
    /// Resolves DefaultLexicon to a full path and opens it, then adds the word there.
    /// </summary>
    public static void AddWord(string word)
    {
        AddWord(DefaultLexicon, word);
    }

    /// <summary>
    /// Adds with code 0x69 and an empty replacement, then raises the lexicon version.
    /// </summary>
    public static void AddWord(short lexID, string word)
    {
        Check(SSCE_AddToLex(SID, lexID, word, 0x69, string.Empty));
        DirtyLexicon();
    }

    public static void AddWord(string fileName, string word)
    {
        short num = OpenLexicon(fileName);
        if (num >= 0)
        {
            AddWord(num, word);
        }
    }

    /// <summary>
    /// The version rises once per word inside DeleteWord and once more here after the loop.
    /// </summary>
    public static void DeleteWords(short lexID, string[] words)
    {
        string[] array = words;
        foreach (string word in array)
        {
            DeleteWord(lexID, word);
        }
        DirtyLexicon();
    }

    public static void DeleteWords(string fileName, string[] words)
    {
        short num = OpenLexicon(fileName);
        if (num >= 0)
        {
            DeleteWords(num, words);
        }
    }

    public static void DeleteWord(short lexID, string word)
    {
        Check(SSCE_DelFromLex(SID, lexID, word));
        DirtyLexicon();
    }

    public static void DeleteWord(string fileName, string word)
    {
        short num = OpenLexicon(fileName);
        if (num >= 0)
        {
            DeleteWord(num, word);
        }
    }

    /// <summary>
    /// Adds path to the user lexicon list unless its full path is already there; an empty path
    /// changes nothing, but the version still rises.
    /// </summary>
    public void AddLexicon(string path)
    {
        StringList stringList = new StringList(UserLexiconFiles);
        string text = path;
        if (text.Length > 0)
        {
            // A bare name is resolved against UserLexiconPath, so it compares equal to the full
            // paths that UserLexiconFiles returns.
            if (Path.GetDirectoryName(text).Length == 0)
            {
                text = Path.Combine(UserLexiconPath, text);
            }
            text = Path.GetFullPath(text);

            // The comparison uses the normalized path, but the path as given is what gets stored;
            // the engine resolves a bare name the same way when it is read back.
            if (!stringList.Contains(text))
            {
                stringList.Add(path);
                // Setting the list also reopens every lexicon through OpenLexicons.
                UserLexiconFiles = stringList.ToArray();
            }
        }
        DirtyLexicon();
    }

    /// <summary>
    /// Looks up the path the same way as AddLexicon and removes only the first matching entry.
    /// </summary>
    public void RemoveLexicon(string path)
    {
        StringList stringList = new StringList(UserLexiconFiles);
        string text = path;
        if (text.Length > 0)
        {
            if (Path.GetDirectoryName(text).Length == 0)
            {
                text = Path.Combine(UserLexiconPath, text);
            }
            text = Path.GetFullPath(text);

            // The user list always comes back as full paths, so a bare name matches only after it
            // has been resolved above.
            int num = stringList.IndexOf(text);
            if (num > -1)
            {
                stringList.RemoveAt(num);
                UserLexiconFiles = stringList.ToArray();
            }
        }
        DirtyLexicon();
    }

    /// <summary>
    /// The lexicon IDs are discarded, and failures to open are not reported.
    /// </summary>
    private void OpenUserLexicons()
    {
        string[] userLexiconFiles = UserLexiconFiles;
        foreach (string path in userLexiconFiles)
        {
            OpenLexicon(path);
        }
    }

    private static void OpenMainLexicons()
    {
        string[] lexiconFiles = LexiconFiles;
        foreach (string path in lexiconFiles)
        {
            OpenLexicon(path);
        }
    }

    /// <summary>
    /// The main lexicons are opened before the user lexicons.
    /// </summary>
    private void OpenLexicons()
    {
        OpenMainLexicons();
        OpenUserLexicons();
    }

    public static string StripHiddenText(string s)
    {
        return s;
    }

    /// <summary>
    /// Static, so it is raised for changes made through any instance, always with a null sender.
    /// </summary>
    public static event EventHandler Changed;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static void OnChanged(EventArgs e)
    {
        if (Changed != null)
        {
            Changed(null, e);
        }
    }

    /// <summary>
    /// Called from UpdateControls after the instance SettingsChanged event has been raised.
    /// </summary>
    private static void NotifyChanged()
    {
        OnChanged(EventArgs.Empty);
    }

    /// <summary>
    /// Closes the resource set and releases the manager, then sets both fields to null so a second
    /// call does nothing.
    /// </summary>
    private static void OnShutdown(object sender, EventArgs e)
    {
        if (resourceset != null)
        {
            resourceset.Close();
            resourceset.Dispose();
            resourceset = null;
        }
        if (resources != null)
        {
            resources.ReleaseAllResources();
            resources = null;
        }
    }

    /// <summary>
    /// Every instance runs this setup again on the shared engine session, so creating a second
    /// instance repeats the file copies, the option writes and the opening of every lexicon.
    /// </summary>
    public SpellChecker()
    {
        // In design mode no engine call is made, and isNativeLibraryLoaded stays false.
        if (IDE.DesignMode)
            return;

        // The library flag is set before the result is checked, so Dispose still closes the
        // session if the licence call fails.
        short num = SSCE_SetKey(LicenseKey);
        isNativeLibraryLoaded = true;
        Check(num);
        // flag records whether the engine returned 1 when given the registry tree name; when it
        // did not, the full default configuration below is written.
        bool flag = SSCE_SetRegTreeName(RegistryHelper.CommonRegistryPath + "\\SSCE") == 1;
        string proofPath = ProofPath;
        string userProofPath = UserProofPath;
        string userLexPath = UserLexPath;

        string sharedCustomDic = Path.Combine(proofPath, "custom.dic");
        string userCustomDic = Path.Combine(userProofPath, "custom.dic");

        // The user gets a copy of the shared custom.dic only when they have none, so an existing
        // user dictionary is never replaced.
        if (!File.Exists(userCustomDic) && File.Exists(sharedCustomDic))
        {
            if (!Directory.Exists(userProofPath))
            {
                Directory.CreateDirectory(userProofPath);
            }
            File.Copy(sharedCustomDic, userCustomDic, overwrite: true);
        }

        // Created before the copy loop, because File.Copy needs the target folder to exist.
        if (!Directory.Exists(userLexPath))
        {
            Directory.CreateDirectory(userLexPath);
        }

        // Every file in the shared proof folder (where it is installed) is copied into the user's
        // Lex folder unless a file of that name is already there. Files the user already has are
        // kept, so changed shared files do not reach existing users.
        string[] files = Directory.Exists(proofPath) ? Directory.GetFiles(proofPath) : Array.Empty<string>();
        // File.Copy without overwrite would throw if a file appeared between the Exists check and
        // the copy.
        foreach (string sharedFile in files)
        {
            string userFile = Path.Combine(userLexPath, Path.GetFileName(sharedFile));
            if (!File.Exists(userFile))
            {
                File.Copy(sharedFile, userFile);
            }
        }

        // Main lexicons are read from the per-user copies, and bare user lexicon names such as
        // CUSTOM.DIC resolve to the per-user proof folder that holds custom.dic.
        LexiconPath = userLexPath;
        // Set before any user lexicon names are written below, so they resolve against this
        // folder.
        UserLexiconPath = userProofPath;

        if (!flag)
        {
            // Bare names, resolved later against the LexiconPath set just above.
            LexiconFiles = new string[10]
            {
                "ssceam.tlx",
                "ssceam2.clx",
                "medicala.tlx",
                "medicala2.clx",
                "legala.tlx",
                "legala2.clx",
                "accent.tlx",
                "tech.tlx",
                "userdic.tlx",
                "correct.tlx"
            };
            // The UserLexiconFiles setter opens every lexicon at this point, before the remaining
            // options are written.
            UserLexiconFiles = new string[1]
            {
                "CUSTOM.DIC"
            };
            // Makes the user dictionary the lexicon that AddWord(string) writes to.
            DefaultLexicon = "CUSTOM.DIC";
            MinSuggestDepth = 60;
            HideErrors = false;
            IgnoreAllCappedWords = true;
            IgnoreMixedDigits = true;
            IgnoreDomainNames = true;
            IgnoreCappedWords = false;
            IgnoreMixedCase = false;
            ReportDoubledWords = true;
            CaseSensitive = true;
            SuggestPhonetic = false;
            SuggestTypographical = true;
            AutoCorrect = true;
            SuggestSplitWords = false;
            AllowAccentedCaps = true;
            IgnoreHTMLMarkups = true;
            BackupLexicon = false;
            IgnoreNonAlphaWords = true;
            ReportMixedDigits = false;
            ReportUncappedWords = false;
            SplitContractedWords = false;
            SplitHyphenatedWords = true;
            SplitWords = false;
            StripPossessives = true;
        }
        else
        {
            // A stored configuration is kept, and only missing companion files are added; the
            // names are compared as bare, case-sensitive file names.
            List<string> lexiconNames = new List<string>(LexiconFiles);
            List<string> missingLexicons = new List<string>();
            lexiconNames = lexiconNames.ConvertAll(Path.GetFileName);
            // The companion files depend on which language lexicon is present; if ssceam.tlx
            // exists, sscebr.tlx is not looked at.
            if (lexiconNames.Contains("ssceam.tlx"))
            {
                if (!lexiconNames.Contains("medicala.tlx"))
                {
                    missingLexicons.Add("medicala.tlx");
                }
                if (!lexiconNames.Contains("medicala2.clx"))
                {
                    missingLexicons.Add("medicala2.clx");
                }
                if (!lexiconNames.Contains("legala.tlx"))
                {
                    missingLexicons.Add("legala.tlx");
                }
                if (!lexiconNames.Contains("legala2.clx"))
                {
                    missingLexicons.Add("legala2.clx");
                }
            }
            else if (lexiconNames.Contains("sscebr.tlx"))
            {
                if (!lexiconNames.Contains("medicalb.tlx"))
                {
                    missingLexicons.Add("medicalb.tlx");
                }
                if (!lexiconNames.Contains("medicalb2.clx"))
                {
                    missingLexicons.Add("medicalb2.clx");
                }
                if (!lexiconNames.Contains("legalb.tlx"))
                {
                    missingLexicons.Add("legalb.tlx");
                }
                if (!lexiconNames.Contains("legalb2.clx"))
                {
                    missingLexicons.Add("legalb2.clx");
                }
            }
            // These four shared lexicons are checked for every configuration. For example, a list
            // of ssceam.tlx, ssceam2.clx and tech.tlx gains medicala.tlx, medicala2.clx,
            // legala.tlx, legala2.clx, accent.tlx, userdic.tlx and correct.tlx, in that order.
            if (!lexiconNames.Contains("accent.tlx"))
            {
                missingLexicons.Add("accent.tlx");
            }
            if (!lexiconNames.Contains("tech.tlx"))
            {
                missingLexicons.Add("tech.tlx");
            }
            if (!lexiconNames.Contains("userdic.tlx"))
            {
                missingLexicons.Add("userdic.tlx");
            }
            if (!lexiconNames.Contains("correct.tlx"))
            {
                missingLexicons.Add("correct.tlx");
            }
            // The list is written back only when something was added, and it then holds bare names
            // even for entries that were full paths before.
            if (missingLexicons.Count > 0)
            {
                lexiconNames.AddRange(missingLexicons);
                LexiconFiles = lexiconNames.ToArray();
            }
            // An empty user list is given CUSTOM.DIC, and setting it opens every lexicon.
            if (UserLexiconFiles.Length < 1)
            {
                UserLexiconFiles = new string[1]
                {
                    "CUSTOM.DIC"
                };
            }
        }
        // The cached HideErrors flag is loaded straight into the field, so the registry is read
        // here but not written.
        StringBuilder stringBuilder = new StringBuilder(256);
        SSCE_GetRegTreeName(stringBuilder, (ushort)stringBuilder.Capacity);
        RegistryKey registryKey = null;
        try
        {
            // Opened read-only; the key must exist, since GetValue is called on the result without
            // a null check.
            registryKey = Registry.CurrentUser.OpenSubKey(stringBuilder.ToString(), false);
            object value = registryKey.GetValue("HideErrors");
            if (value != null)
            {
                // Only a stored 1 counts as true; a missing value leaves the field as it was.
                hideerrors = Convert.ToInt16(value) == 1;
            }
        }
        finally
        {
            registryKey?.Close();
        }
        // Opens every main and user lexicon so the engine is ready to check.
        OpenLexicons();
    }

    /// <summary>
    /// Finalization is suppressed once the session is closed, so the finalizer does not run Dispose
    /// again.
    /// </summary>
    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// disposing is not used; both paths do the same work and set disposed even when no session was
    /// opened.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (!disposed && isNativeLibraryLoaded)
        {
            CloseSession();
        }
        disposed = true;
    }

    /// <summary>
    /// Reached only when Dispose was never called; it closes the session the same way.
    /// </summary>
    ~SpellChecker()
    {
        Dispose(disposing: false);
    }

    /// <summary>
    /// Static, so it affects the one session shared by every instance: it writes back to the engine
    /// the main lexicon path it already reports.
    /// </summary>
    private static void CloseSession()
    {
        LexiconPath = LexiconPath;
    }
}
