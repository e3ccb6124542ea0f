using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Text;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design;

/// <summary>
/// Stateless helpers that scramble slide, caption and player text with random dictionary words
/// while keeping whitespace, variable references and punctuation around each word.
/// </summary>
public static class RandomWordGenerator
{
    /// <summary>
    /// Lazy so the lexicon files are read once, on first replacement; if loading throws, the Lazy
    /// caches that exception and every later access rethrows it.
    /// </summary>
    private static readonly Lazy<string[]> EnglishWords = new(LoadEnglishWords);
    /// <summary>
    /// One shared Random instance; System.Random is not thread-safe, so concurrent callers can
    /// corrupt its state.
    /// </summary>
    private static readonly Random Random = new();
    private static readonly Regex VariableReferenceRegex = new(Variables.VarRefRegex, RegexOptions.Compiled);

    private static string[] LoadEnglishWords()
    {
        var words = new List<string>();

        try
        {
            // Get the spell checker lexicon files
            _ = ZaldarenApplication.SpellChecker;
            var lexiconFiles = Zaldaren.Windows.Forms.Spelling.SpellChecker.LexiconFiles;

            if (lexiconFiles != null)
            {
                foreach (var lexiconFile in lexiconFiles)
                {
                    var fileName = Path.GetFileName(lexiconFile);
                    // Only lexicon files whose names start with these two prefixes are used; any
                    // other lexicon file is ignored.
                    if (fileName.StartsWith("ssceam", StringComparison.OrdinalIgnoreCase) ||
                        fileName.StartsWith("sscebr", StringComparison.OrdinalIgnoreCase))
                    {
                        if (File.Exists(lexiconFile))
                        {
                            try
                            {
                                // A file that fails to read is skipped so that one bad lexicon
                                // does not lose the words from the others.
                                var fileWords = Zaldaren.Windows.Forms.Spelling.SpellChecker.GetWords(lexiconFile);
                                if (fileWords is { Length: > 0 })
                                    words.AddRange(fileWords);
                            }
                            catch (Exception)
                            {
                                // If we can't read a file, skip it
                            }
                        }
                    }
                }
            }

            // If no words found from lexicon files, the dictionary cannot be used
            if (words.Count == 0)
            {
                // Thrown inside the outer try, so callers see it wrapped in the outer
                // InvalidOperationException as the inner exception.
                throw new InvalidOperationException("No words could be loaded from spell checker lexicon files. Dictionary initialization failed.");
            }

            // Filter to English words: at least 3 letters, only alphabetic
            return words.Where(word =>
                    !string.IsNullOrWhiteSpace(word) &&
                    word.Length >= 3 &&
                    word.All(char.IsLetter))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .OrderBy(word => word)
                .ToArray();
        }
        catch (Exception ex)
        {
            // Throw exception instead of silently failing
            throw new InvalidOperationException("Failed to load English words from spell checker dictionary.", ex);
        }
    }

    /// <summary>
    /// Replaces words in the input string with random English words from the dictionary.
    /// Variables (strings beginning and ending with %) are not replaced.
    /// Parts without letters that contain digits have their digits replaced with a random number of the same length,
    /// preserving leading and trailing non-numeric characters.
    /// Words are identified as sequences of alphabetic characters, with leading/trailing non-letter characters preserved.
    /// </summary>
    /// <param name="input">The input string to process.</param>
    /// <returns>The string with words replaced by random dictionary words.</returns>
    public static string ReplaceWordsWithRandom(string input)
    {
        // Null, empty and whitespace-only input is returned unchanged, so null in gives null out.
        if (string.IsNullOrWhiteSpace(input))
            return input;

        // The capturing group keeps the whitespace runs in the split result, so appending every
        // part back in order rebuilds the original spacing exactly.
        var parts = Regex.Split(input, @"([ \t\r\n]+)");
        var result = new StringBuilder(input.Length);

        for (int i = 0; i < parts.Length; i++)
        {
            var part = parts[i];
            if (part.Length == 0)
                continue;

            // Check if this is whitespace
            if (Regex.IsMatch(part, @"^[ \t\r\n]+$"))
            {
                result.Append(part);
                continue;
            }

            // Check if this is a variable reference (starts and ends with %)
            if (IsVariableReference(part))
            {
                // Preserve variable references unchanged
                result.Append(part);
                continue;
            }

            // Extract leading and trailing non-letter characters
            var wordParts = ExtractWordParts(part);
            // For "(hello)," this gives leading "(", word "hello", trailing "),"; only the middle
            // is swapped.
            var leadingChars = wordParts.Item1;
            var word = wordParts.Item2;
            var trailingChars = wordParts.Item3;

            // If there's no word (only non-letter characters), check if it's a number
            if (string.IsNullOrEmpty(word))
            {
                // Check if this is a number using same extraction pattern
                if (IsNumber(part, out var hasNumberLeading, out var core, out var hasNumberTrailing))
                {
                    // Replace the numeral core with a random number of the same length
                    // Keep the leading and trailing characters unchanged
                    var randomNumber = GenerateRandomNumber(core.Length);
                    // For "$1,250." the digits span "1,250", which is not all digits, so IsNumber
                    // fails and the part is copied as is; "$125." becomes "$" plus three random
                    // digits plus ".".
                    result.Append(hasNumberLeading);
                    result.Append(randomNumber);
                    result.Append(hasNumberTrailing);
                }
                else
                {
                    // Not a word or number, preserve as is
                    result.Append(part);
                }
                continue;
            }

            // Replace the word with a random dictionary word, preserving leading/trailing chars
            var words = EnglishWords.Value;
            if (words.Length == 0)
                throw new InvalidOperationException("No dictionary words available for replacement.");
            // The replacement word is chosen without regard to the original word's length or case.
            var randomWord = words[Random.Next(words.Length)];
            result.Append(leadingChars);
            result.Append(randomWord);
            result.Append(trailingChars);
        }

        return result.ToString();
    }

    /// <summary>
    /// Replaces words in the JSON text of a Player document (Draft.json or Published.json).
    /// Traverses the JSON structure and replaces words in all text spans with random dictionary words.
    /// </summary>
    /// <param name="playerJson">The JSON string from a Player document.</param>
    /// <returns>The JSON string with words replaced by random dictionary words.</returns>
    public static string ReplaceWordsInPlayerJson(string playerJson)
    {
        if (string.IsNullOrWhiteSpace(playerJson))
            return playerJson;

        try
        {
            // JObject.Parse throws if the root is not a JSON object; the catch below rethrows
            // rather than returning the input.
            var json = JObject.Parse(playerJson);

            // Navigate the JSON structure: blocks -> [block] -> spans -> [span] -> text
            if (json["blocks"] is JArray blocks)
            {
                foreach (var block in blocks)
                {
                    if (block["spans"] is JArray spans)
                    {
                        foreach (var span in spans)
                        {
                            if (span["text"] is { } textToken)
                            {
                                var text = textToken.Value<string>();
                                // Only string text is rewritten; empty or whitespace-only spans
                                // keep their original value.
                                if (text != null && !string.IsNullOrWhiteSpace(text))
                                {
                                    var randomized = ReplaceWordsWithRandom(text);
                                    span["text"] = randomized;
                                }
                            }
                        }
                    }
                }
            }

            // Re-serialized with JToken.ToString's indented formatting, so layout can differ from
            // the input even where no text changed.
            return json.ToString();
        }
        catch (Exception ex)
        {
            // When reporting an error, include the playerJson passed
            ex.Data["playerJson"] = playerJson;
            throw;
        }
    }

    /// <summary>
    /// Determines if a word is a variable reference (starts and ends with %).
    /// </summary>
    /// <param name="word">The word to check.</param>
    /// <returns>True if the word is a variable reference, false otherwise.</returns>
    private static bool IsVariableReference(string word)
    {
        // At least three characters: two percent signs and a non-empty name.
        if (string.IsNullOrEmpty(word) || word.Length < 3)
            return false;

        // Check if starts and ends with %
        if (!word.StartsWith("%", StringComparison.Ordinal) ||
            !word.EndsWith("%", StringComparison.Ordinal))
            return false;

        // Verify the entire word matches the variable reference pattern
        var match = VariableReferenceRegex.Match(word);
        // The name between the percent signs must be exactly what Variables.VarRefRegex matches in
        // the part, so "%a b%" or trailing junk inside the signs does not count.
        if (match.Success)
        {
            // Check if the match equals the name between the % signs
            var coreName = word.Substring(1, word.Length - 2);
            return match.Value == coreName;
        }

        return false;
    }

    /// <summary>
    /// Determines if a word is a number by extracting leading/trailing non-digit characters.
    /// </summary>
    /// <param name="word">The word to check.</param>
    /// <param name="leading">The leading non-digit characters.</param>
    /// <param name="core">The numeral characters.</param>
    /// <param name="trailing">The trailing non-digit characters.</param>
    /// <returns>True if the word is a number, false otherwise.</returns>
    private static bool IsNumber(string word, out string leading, out string core, out string trailing)
    {
        leading = string.Empty;
        core = string.Empty;
        trailing = string.Empty;

        if (string.IsNullOrEmpty(word))
            return false;

        // Find the start and end of numeric characters
        int start = 0;
        // Digits are found with char.IsDigit, which also accepts non-ASCII decimal digits; the
        // replacement always uses ASCII 0 to 9.
        while (start < word.Length && !char.IsDigit(word[start]))
            start++;

        if (start == word.Length)
            return false; // No digits found

        int end = word.Length - 1;
        while (end >= start && !char.IsDigit(word[end]))
            end--;

        // Cannot happen once start found a digit, since end stops at that digit at the latest.
        if (start > end)
            return false; // No digits found

        leading = start > 0 ? word.Substring(0, start) : string.Empty;
        core = word.Substring(start, end - start + 1);
        // Anything between the first and last digit must itself be a digit, so "1-2" or "3.5"
        // fails the check below and is kept unchanged.
        trailing = end < word.Length - 1 ? word.Substring(end + 1) : string.Empty;

        // Verify the core is all digits
        return core.All(char.IsDigit);
    }

    /// <summary>
    /// Generates a random number string of the specified length.
    /// </summary>
    /// <param name="length">The length of the number to generate.</param>
    /// <returns>A random number string of the specified length.</returns>
    private static string GenerateRandomNumber(int length)
    {
        if (length <= 0)
            return string.Empty;

        // Generate random digits with the same length
        var digits = new char[length];
        for (int i = 0; i < length; i++)
        {
            // Each digit is drawn on its own, so a leading zero can appear, for example "007" for
            // a three-digit core.
            digits[i] = (char)('0' + Random.Next(0, 10));
        }
        return new string(digits);
    }

    /// <summary>
    /// Extracts leading and trailing non-letter characters from a word.
    /// Returns the leading characters, word core (from the first to the last letter), and trailing characters.
    /// </summary>
    /// <param name="word">The word to extract from.</param>
    /// <returns>A tuple containing (leading chars, word core, trailing chars).</returns>
    private static (string Leading, string Word, string Trailing) ExtractWordParts(string word)
    {
        // Find the start of the alphabetic word (skip leading non-letters)
        int start = 0;
        // Letters are found with char.IsLetter, so accented and other Unicode letters count as
        // part of the word core.
        while (start < word.Length && !char.IsLetter(word[start]))
            start++;

        if (start == word.Length)
            return (word, string.Empty, string.Empty); // No letters found

        // Find the end of the alphabetic word (skip trailing non-letters)
        int end = word.Length - 1;
        // Everything from the first letter to the last is the core, so "don't" and "e-mail" are
        // replaced as single words.
        while (end >= start && !char.IsLetter(word[end]))
            end--;

        if (start > end)
            return (word, string.Empty, string.Empty); // No letters found

        var leading = start > 0 ? word.Substring(0, start) : string.Empty;
        var core = word.Substring(start, end - start + 1);
        var trailing = end < word.Length - 1 ? word.Substring(end + 1) : string.Empty;

        return (leading, core, trailing);
    }

    /// <summary>
    /// Replaces words in a DocumentState string (XML format) with random English words.
    /// Parses the XML, finds all Span elements, replaces words in Text attributes, and reconstructs the XML.
    /// </summary>
    /// <param name="documentState">The DocumentState XML string.</param>
    /// <returns>The DocumentState XML string with words replaced by random dictionary words.</returns>
    public static string ReplaceWordsInDocumentState(string documentState)
    {
        if (string.IsNullOrWhiteSpace(documentState))
            return documentState;

        try
        {
            // Parse the XML using the helper method
            var doc = DocumentStateHelper.ParseXDocument(documentState);
            if (doc == null)
                return documentState;

            // Find all Span elements and replace their Text attributes
            var spanElements = doc.Descendants()
                .Where(e => e.Name.LocalName == "Span")
                .ToList();

            foreach (var spanElement in spanElements)
            {
                var textAttribute = spanElement.Attribute("Text");
                if (textAttribute != null && !string.IsNullOrWhiteSpace(textAttribute.Value))
                {
                    // Replace words in the Text attribute
                    var randomized = ReplaceWordsWithRandom(textAttribute.Value);
                    textAttribute.Value = randomized;
                }
            }

            // Return the full updated XML document
            return doc.ToString();
        }
        catch (Exception ex) when (ex is not InvalidOperationException)
        {
            // If XML parsing fails, return the original DocumentState
            return documentState;
        }
    }

    /// <summary>
    /// Replaces words in a captions XML string (XElement format) with random English words.
    /// Parses the XML, finds all Span elements, replaces words in Text attributes, and reconstructs the XML.
    /// </summary>
    /// <param name="captionsXml">The captions XML string.</param>
    /// <returns>The captions XML string with words replaced by random dictionary words.</returns>
    public static string ReplaceWordsInCaptionsXml(string captionsXml)
    {
        if (string.IsNullOrWhiteSpace(captionsXml))
            return captionsXml;

        try
        {
            // Parse the XML
            System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Parse(captionsXml);

            // Find all Span elements and replace their Text attributes
            var spanElements = doc.Descendants()
                .Where(e => e.Name.LocalName == "Span")
                .ToList();

            foreach (var spanElement in spanElements)
            {
                var textAttribute = spanElement.Attribute("Text");
                if (textAttribute != null && !string.IsNullOrWhiteSpace(textAttribute.Value))
                {
                    // Replace words in the Text attribute
                    var randomized = ReplaceWordsWithRandom(textAttribute.Value);
                    textAttribute.Value = randomized;
                }
            }

            // Return the updated XML
            return doc.ToString();
        }
        catch (Exception ex) when (ex is not InvalidOperationException)
        {
            // If XML parsing fails, return the original captions XML
            return captionsXml;
        }
    }
}
