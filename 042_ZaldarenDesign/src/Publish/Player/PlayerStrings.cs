/*
 * Holds a named table of player strings for one language, read and written as `<frame_strings>`
 * XML through XmlSerializer. LanguageCode is normalized on every read: it derives a code from the
 * lang attribute when code is empty, falls back to the workspace culture, applies the update, and
 * stores the result back into the field. Loading returns null when the file is missing, the root
 * is unrecognized or parsing fails, and it logs the failures. Only a null file name or stream
 * throws. Saving creates the folder first and writes unindented UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Publish.Player;

[XmlRoot("frame_strings")]
[Serializable]
public sealed class PlayerStrings : IPlayerStrings
{
    private string languageCode = string.Empty;
    private string language = string.Empty;

    public PlayerStrings()
    {
        Strings = new List<PlayerString>();
    }

    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("code")]
    public string LanguageCode
    {
        // Reading this property changes the field, so serializing after a read writes the
        // normalized code, not the code that was loaded.
        get
        {
            if (String.IsNullOrEmpty(languageCode) && !String.IsNullOrEmpty(language))
            {
                languageCode = FrameCultureCodeUpdater.V1StringToV2String(language);
            }

            if (String.IsNullOrEmpty(languageCode))
            {
                languageCode = ZaldarenCultureCodeInfo.GetCode(Workspace.ZaldarenCulture);
            }

            // The update runs on every read, so a value passed to the setter comes back
            // normalized.
            languageCode = FrameCultureCodeUpdater.UpdateV2String(languageCode);

            return languageCode;
        }
        set { languageCode = value; }
    }

    [XmlAttribute("lang")]
    public string Language
    {
        get { return language; }
        set { language = value; }
    }

    [XmlArray("strings")]
    [XmlArrayItem(typeof(PlayerString), ElementName = "string")]
    public List<PlayerString> Strings { get; set; }

    public bool SaveToFile(string fileName)
    {
        string dir = Path.GetDirectoryName(fileName);
        // A bare file name has an empty directory part, so no folder is created for it.
        if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            Directory.CreateDirectory(dir);

        XmlSerializerFactory sFactory = new XmlSerializerFactory();
        XmlSerializer serializer = sFactory.CreateSerializer(typeof(PlayerStrings));
        using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.UTF8))
        {
            // The output is compact, with no indentation.
            writer.Formatting = Formatting.None;
            serializer.Serialize(writer, this);
        }
        return File.Exists(fileName);
    }

    public static PlayerStrings LoadFromFile(string fileName)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException("fileName");
        }

        if (!File.Exists(fileName))
        {
            return null;
        }

        PlayerStrings playerStrings = null;
        try
        {
            // FileShare.Read lets other readers open the file while it loads.
            using (FileStream file = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                playerStrings = LoadFromStream(file);
            }
        }
        catch (Exception ex)
        {
            // The handler catches open failures and anything LoadFromStream throws outside its own
            // handler, such as malformed XML met by CanDeserialize.
            Loggers.Player.LogCritical(ex, "Failed to load player strings from file {FileName}: {ExceptionMessage}", fileName, ex.Message ?? string.Empty);
            playerStrings = null;
        }
        return playerStrings;
    }

    internal static PlayerStrings LoadFromStream(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }

        XmlSerializerFactory sFactory = new XmlSerializerFactory();
        XmlSerializer serializer = sFactory.CreateSerializer(typeof(PlayerStrings));
        using (XmlTextReader reader = new XmlTextReader(stream))
        {
            // CanDeserialize checks that the root element is `<frame_strings>`.
            if (serializer.CanDeserialize(reader))
            {
                try
                {
                    PlayerStrings playerStrings = (PlayerStrings)serializer.Deserialize(reader);
                    // file was successfully parsed
                    return playerStrings;
                }
                catch (Exception ex)
                {
                    Loggers.Player.LogCritical(ex, "Failed to load player strings from stream: {ExceptionMessage}", ex.Message ?? string.Empty);
                    // this intentionally returns null if it cannot read the file if it fails still on the stream version
                    return null;
                }
            }
        }
        // something went wrong parsing
        return null;
    }

    #region IPlayerStrings members

    string IPlayerStrings.LanguageCode
    {
        get { return LanguageCode; }
        set { LanguageCode = value; }
    }

    bool IPlayerStrings.SaveToFile(string fileName)
    {
        return SaveToFile(fileName);
    }

    /// <summary>
    /// Each call builds a new list, so adding to or removing from the returned list does not change
    /// Strings.
    /// </summary>
    IList<IPlayerString> IPlayerStrings.Strings
    {
        get { return Strings.Cast<IPlayerString>().ToList(); }
    }

    #endregion  IPlayerStrings members
}
