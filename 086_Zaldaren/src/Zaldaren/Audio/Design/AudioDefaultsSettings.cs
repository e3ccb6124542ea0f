/*
 * Keeps audio recording and encoding settings as one small XML string and serves them through
 * static properties. Each getter parses the current XmlSettings, reads one attribute of the
 * recording or encoding element and checks it against an accepted set, falling back to a default.
 * Each setter loads the same string, overwrites an attribute that already exists and stores the
 * reserialized document back through XmlSettings. All instances and callers therefore share one
 * settings string. The class also builds LAME command lines from a bitrate and frequency pair, and
 * it exposes file filters and the path to lame.exe.
 */
using System;
using System.IO;
using System.Xml;

using Zaldaren.Audio.Design.Dialogs;

namespace Zaldaren.Audio.Design;

public sealed class AudioDefaultsSettings
{
    public static string cmdWeb = " --alt-preset cbr 24 -a --resample 22.05 --lowpass 7 -Z";
    public static string cmdCdRom = " --alt-preset cbr 128";
    /// <summary>
    /// Format strings that expect {0} as the input file and {1} as the output file, both already
    /// quoted.
    /// </summary>
    public static string cmdDecode = " --decode -m m -a \"{0}\" \"{1}\"";
    public static string cmdDownMix = " -a \"{0}\" \"{1}\"";
    public static string cmdDownMixMax192 = " -a --resample 44 -b 192 \"{0}\" \"{1}\"";

    /// <summary>
    /// Public fields that back XmlSettings and XmlSettingsDefault. Assigning them directly skips
    /// the properties' empty-string guard.
    /// </summary>
    public static string xmlsettings = string.Empty;
    public static string xmldefaultsettings = string.Empty;

    private const string AudioSettingsNode = "audiosettings";
    private const string AudioRecordingNode = "recording";
    private const string AudioEncodingNode = "encoding";
    private const string AudioBitsAttributeName = "bits";
    private const string AudioFrequencyAttributeName = "frequency";
    private const string AudioBitrateAttributeName = "bitrate";
    /// <summary>
    /// Fallback document used while no settings are stored. It carries every attribute the setters
    /// write, so a setter never fails for lack of an attribute.
    /// </summary>
    private const string DefaultXml = "<audiosettings><recording bits=\"16\" frequency=\"44100\"/><encoding bitrate=\"48\" frequency=\"44100\"/></audiosettings>";

    /// <summary>
    /// Only 8 or 16 are accepted. A missing attribute or any other value gives 16. A value that
    /// isn't a whole number in UInt16 range makes Convert.ToUInt16 throw, and nothing in this
    /// getter catches it.
    /// </summary>
    public static ushort RecordingBitsPerSample
    {
        get
        {
            ushort rf = 16;

            if (string.IsNullOrEmpty(XmlSettings))
            {
                return rf;
            }

            string bits = GetAttribValue(
                XmlSettings,
                AudioSettingsNode,
                AudioRecordingNode,
                AudioBitsAttributeName);

            if (bits.Length != 0)
            {
                ushort bitsNum = Convert.ToUInt16(bits);
                if (bitsNum == 8 || bitsNum == 16)
                {
                    rf = bitsNum;
                }
            }

            return rf;
        }

        // Writes only when the recording element already has the attribute. Otherwise the call
        // does nothing. While no settings are stored, XmlSettings returns DefaultXml, so the first
        // write saves a full copy of the defaults with this one value changed.
        set => SetAttribValue(
                   XmlSettings,
                   AudioRecordingNode,
                   AudioBitsAttributeName,
                   value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Accepts 11025, 22050 or 44100 and returns 44100 for anything else. Non-numeric text throws
    /// from Convert.ToUInt32.
    /// </summary>
    public static uint RecordingSampleRate
    {
        get
        {
            uint rf = 44100;

            string bits = GetAttribValue(
                XmlSettings,
                AudioSettingsNode,
                AudioRecordingNode,
                AudioFrequencyAttributeName);

            if (bits.Length != 0)
            {
                uint bitsNum = Convert.ToUInt32(bits);
                switch (bitsNum)
                {
                    case 11025:
                    case 22050:
                    case 44100:
                        rf = bitsNum;
                        break;
                }
            }

            return rf;
        }

        set => SetAttribValue(
                   XmlSettings,
                   AudioRecordingNode,
                   AudioFrequencyAttributeName,
                   value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Compares attribute names one by one, exactly and case-sensitively. A null node, an empty
    /// name or a node without an attribute collection all give false.
    /// </summary>
    public static bool HasAttributeNode(XmlNode node, string attribname)
    {
        if (node != null && attribname.Length != 0 && node.Attributes != null)
        {
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].Name == attribname)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Serializes the whole document into a string and stores it through the XmlSettings setter,
    /// which ignores an empty result.
    /// </summary>
    public static void SaveXml(XmlDocument xd)
    {
        using var sw = new StringWriter();
        var xmltw = new XmlTextWriter(sw)
        {
            Formatting = Formatting.Indented
        };

        xd.Save(sw);
        XmlSettings = sw.ToString();
    }

    /// <summary>
    /// Any exception, for example from malformed XML, is swallowed and leaves the stored settings
    /// unchanged. The document is saved only when the edit succeeded.
    /// </summary>
    private static void SetAttribValue(string xml, string subNodeName, string attributeName, string value)
    {
        var xd = new XmlDocument();
        try
        {
            xd.LoadXml(xml);
            if (SetAttribValue(xd, subNodeName, attributeName, value))
            {
                SaveXml(xd);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// SelectSingleNode on the document with "audiosettings" finds the root element by name. The
    /// method never creates elements or attributes. It returns false when the root, the sub-element
    /// or the attribute is missing, and callers use that to skip saving.
    /// </summary>
    private static bool SetAttribValue(XmlDocument xmlDocument, string subNodeName, string attributeName, string value)
    {
        XmlNode xmlNode = xmlDocument.SelectSingleNode(AudioSettingsNode);
        if (xmlNode == null)
        {
            return false;
        }

        XmlNode subnode = xmlNode.SelectSingleNode(subNodeName);
        if (!HasAttributeNode(subnode, attributeName))
        {
            return false;
        }
        subnode.Attributes[attributeName].Value = value;
        return true;
    }

    /// <summary>
    /// Returns an empty string whenever the XML can't be parsed or the root, sub-element or
    /// attribute is missing. Callers treat an empty string as "use the default".
    /// </summary>
    private static string GetAttribValue(string xml, string rootnodename, string subnodename, string attribname)
    {
        string result = string.Empty;
        var xd = new XmlDocument();
        try
        {
            xd.LoadXml(xml);
            XmlNode xroot = xd.SelectSingleNode(rootnodename);
            if (xroot != null)
            {
                XmlNode subnode = xroot.SelectSingleNode(subnodename);
                if (HasAttributeNode(subnode, attribname))
                {
                    result = subnode.Attributes[attribname].Value;
                }
            }
        }
        catch
        {
        }

        xd = null;
        return result;
    }

    /// <summary>
    /// Defaults to Br24Kbps. For example, the default XML holds bitrate="48", so the result is the
    /// member whose hash code equals 48. If no member has that hash code, the result stays
    /// Br24Kbps. Text outside UInt16 range throws.
    /// </summary>
    private static EncodingBitrates GetEncodingBitrate(string xml)
    {
        var result = EncodingBitrates.Br24Kbps;
        string val = GetAttribValue(xml, AudioSettingsNode, AudioEncodingNode, AudioBitrateAttributeName);

        if (val.Length != 0)
        {
            int valint = Convert.ToUInt16(val);
            foreach (EncodingBitrates rfd in Enum.GetValues(typeof(EncodingBitrates)))
            {
                if (rfd.GetHashCode() == valint)
                {
                    result = rfd;
                    break;
                }
            }
        }

        return result;
    }

    public static EncodingBitrates EncodingBitrate
    {
        get => GetEncodingBitrate(XmlSettings);
        // Stores the member's hash code, written with invariant culture so GetEncodingBitrate can
        // match it back to the same member.
        set => SetAttribValue(
                   XmlSettings,
                   AudioEncodingNode,
                   AudioBitrateAttributeName,
                   value.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Works like GetEncodingBitrate but defaults to Fq44KHz. Because the value goes through
    /// Convert.ToUInt16, a rate such as 44100 fits, while anything above 65535 throws
    /// OverflowException.
    /// </summary>
    private static Frequencies GetEncodingFrequency(string xml)
    {
        var result = Frequencies.Fq44KHz;
        string val = GetAttribValue(xml, AudioSettingsNode, AudioEncodingNode, AudioFrequencyAttributeName);

        if (val.Length != 0)
        {
            int valint = Convert.ToUInt16(val);
            foreach (Frequencies rfd in Enum.GetValues(typeof(Frequencies)))
            {
                if (rfd.GetHashCode() == valint)
                {
                    result = rfd;
                    break;
                }
            }
        }

        return result;
    }

    public static Frequencies EncodingFrequency
    {
        get => GetEncodingFrequency(XmlSettings);
        set => SetAttribValue(
                   XmlSettings,
                   AudioEncodingNode,
                   AudioFrequencyAttributeName,
                   value.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));
    }



    /// <summary>
    /// Both paths are first replaced with GetShortPathName results. The frequency picks a group and
    /// the bitrate picks a template inside that group. Any pair a group doesn't list falls out of
    /// the switch to the plain "-b" form, which has no resampling. Bitrate and frequency go in as
    /// their hash codes. For example, Fq44KHz with Br128Kbps gives " --alt-preset cbr &lt;hash of
    /// Br128Kbps&gt; -a --resample &lt;hash of Fq44KHz&gt; "wav"  "mp3"".
    /// </summary>
    public static string GetLameCommandLine(
        EncodingBitrates bitrates,
        Frequencies fr,
        string wavfilename,
        string mp3Filename)
    {
        mp3Filename = Zaldaren.Runtime.InteropServices.kernel32.GetShortPathName(mp3Filename, false);
        wavfilename = Zaldaren.Runtime.InteropServices.kernel32.GetShortPathName(wavfilename, false);

        // The first group lists Fq32KHz, Fq44KHz and Fq48KHz. Br32Kbps there adds --lowpass 7 -Z.
        // Br16Kbps and Br24Kbps aren't listed in this group, so they reach the fallback.
        switch (fr)
        {
            case Frequencies.Fq32KHz:
            case Frequencies.Fq44KHz:
            case Frequencies.Fq48KHz:
                switch (bitrates)
                {
                    case EncodingBitrates.Br32Kbps:
                        return string.Format(
                            " --alt-preset cbr {0} -a --resample {1} --lowpass 7 -Z \"{2}\"  \"{3}\"",
                            bitrates.GetHashCode(),
                            fr.GetHashCode(),
                            wavfilename,
                            mp3Filename);

                    case EncodingBitrates.Br40Kbps:
                    case EncodingBitrates.Br48Kbps:
                    case EncodingBitrates.Br56Kbps:
                    case EncodingBitrates.Br64Kbps:
                    case EncodingBitrates.Br80Kbps:
                    case EncodingBitrates.Br96Kbps:
                    case EncodingBitrates.Br112Kbps:
                    case EncodingBitrates.Br128Kbps:
                    case EncodingBitrates.Br160Kbps:
                    case EncodingBitrates.Br192Kbps:
                        return string.Format(
                            " --alt-preset cbr {0} -a --resample {1} \"{2}\"  \"{3}\"",
                            bitrates.GetHashCode(),
                            fr.GetHashCode(),
                            wavfilename,
                            mp3Filename);
                }
                break;
            // The second group lists Fq11KHz through Fq24KHz. Here Br16Kbps uses "-b" with
            // --lowpass 5 -X3, and Br192Kbps isn't listed, so it reaches the fallback.
            case Frequencies.Fq11KHz:
            case Frequencies.Fq12KHz:
            case Frequencies.Fq16KHz:
            case Frequencies.Fq22KHz:
            case Frequencies.Fq24KHz:
                switch (bitrates)
                {
                    case EncodingBitrates.Br16Kbps:
                        return string.Format(
                            " -b {0} -a --resample {1} --lowpass 5 -X3 \"{2}\"  \"{3}\"",
                            bitrates.GetHashCode(),
                            fr.GetHashCode(),
                            wavfilename,
                            mp3Filename);

                    case EncodingBitrates.Br24Kbps:
                    case EncodingBitrates.Br32Kbps:
                        return string.Format(
                            " --alt-preset cbr {0} -a --resample {1} --lowpass 7 -Z \"{2}\"  \"{3}\"",
                            bitrates.GetHashCode(),
                            fr.GetHashCode(),
                            wavfilename,
                            mp3Filename);

                    case EncodingBitrates.Br40Kbps:
                    case EncodingBitrates.Br48Kbps:
                    case EncodingBitrates.Br56Kbps:
                    case EncodingBitrates.Br64Kbps:
                    case EncodingBitrates.Br80Kbps:
                    case EncodingBitrates.Br96Kbps:
                    case EncodingBitrates.Br112Kbps:
                    case EncodingBitrates.Br128Kbps:
                    case EncodingBitrates.Br160Kbps:
                        return string.Format(
                            " --alt-preset cbr {0} -a --resample {1} \"{2}\"  \"{3}\"",
                            bitrates.GetHashCode(),
                            fr.GetHashCode(),
                            wavfilename,
                            mp3Filename);
                }
                break;
        }

        // Used for every unlisted frequency and for unlisted bitrates in either group. The input
        // file comes before the output file, as in the other templates.
        return string.Format(
            " -b {0} -a \"{1}\"  \"{2}\"",
            bitrates.GetHashCode(),
            wavfilename,
            mp3Filename);
    }


    /// <summary>
    /// Returns fixed switches without file names, so callers append the paths themselves. The
    /// strings for Br48Kbps and for Br96Kbps upward don't include -a. Bitrates not listed give an
    /// empty string.
    /// </summary>
    public static string GetLameResampleCommandLine(EncodingBitrates bitrates)
    {
        switch (bitrates)
        {
            case EncodingBitrates.Br16Kbps:
                return " -b 16 -a --resample 11 --lowpass 5 --athtype 2 -X3";

            case EncodingBitrates.Br24Kbps:
                return " --alt-preset cbr 24 -a --resample 22 --lowpass 7 -Z";

            case EncodingBitrates.Br32Kbps:
                return " --alt-preset cbr 32 -a --resample 22 --lowpass 7 -Z";

            case EncodingBitrates.Br40Kbps:
                return " --alt-preset cbr 40 -a --resample 22";

            case EncodingBitrates.Br48Kbps:
                return " --alt-preset cbr 48 --resample 22";

            case EncodingBitrates.Br56Kbps:
                return " --alt-preset cbr 56 -a --resample 22";

            case EncodingBitrates.Br64Kbps:
                return " --alt-preset cbr 64 -a --resample 22";

            case EncodingBitrates.Br80Kbps:
                return " --alt-preset cbr 80 -a --resample 22";

            case EncodingBitrates.Br96Kbps:
                return " --alt-preset cbr 96 --resample 44";

            case EncodingBitrates.Br112Kbps:
                return " --alt-preset cbr 112 --resample 44";

            case EncodingBitrates.Br128Kbps:
                return " --alt-preset cbr 128 --resample 44";

            case EncodingBitrates.Br160Kbps:
                return " --alt-preset cbr 160 --resample 44";

            case EncodingBitrates.Br192Kbps:
                return " --alt-preset cbr 192 --resample 44";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Points to lame.exe in the application's base directory, passed through GetShortPathName on
    /// every read.
    /// </summary>
    public static string LameExeNameAndPath =>
        Zaldaren.Runtime.InteropServices.kernel32.GetShortPathName(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lame.exe"), false);

    /// <summary>
    /// Semicolon-separated wildcard patterns for opening audio files.
    /// </summary>
    public static string AudioOpenFilter => "*.mp3;*.wav;*.m4a;*.wma;*.aac;*.aiff;*.aif;*.ogg";

    public static string FilterCombined => FilterAllAudio;

    public static string FilterAllAudio => Properties.Resources.FilterAllAudio;

    public static string FilterWav => Properties.Resources.FilterWav;

    public static string FilterMp3 => Properties.Resources.FilterMp3;

    public static string FilterMp3AndWav => Properties.Resources.FilterMp3AndWav;

    public static string FileExtentionWav => ".wav";

    public static string FileExtentionMp3 => ".mp3";

    /// <summary>
    /// Gets the encoding bitrate and frequency from the xml settings
    /// </summary>
    public static void GetEncodingSettings(string xml, ref Frequencies fre, ref EncodingBitrates br)
    {
        if (xml.Length == 0)
        {
            xml = XmlSettings;
        }

        br = GetEncodingBitrate(xml);
        fre = GetEncodingFrequency(xml);
    }


    /// <summary>
    /// Reading never returns an empty string, because it falls back to DefaultXml. The setter
    /// ignores empty input, so this property can't clear stored settings.
    /// </summary>
    public static string XmlSettings
    {
        get
        {
            return xmlsettings.Length != 0
                ? xmlsettings
                : DefaultXml;
        }

        set
        {
            if (value.Length == 0)
            {
                return;
            }

            xmlsettings = value;
        }
    }

    /// <summary>
    /// Works like XmlSettings with its own backing field and the same DefaultXml fallback.
    /// </summary>
    public static string XmlSettingsDefault
    {
        get
        {
            return xmldefaultsettings.Length != 0
                ? xmldefaultsettings
                : DefaultXml;
        }

        set
        {
            if (value.Length == 0)
            {
                return;
            }

            xmldefaultsettings = value;
        }
    }

    /// <summary>
    /// Builds a new string from DefaultXml without touching XmlSettings. The recording values
    /// therefore stay as they are in DefaultXml. Both encoding attributes exist there, so both
    /// writes succeed.
    /// </summary>
    public static string GetAudioSettingsXml(
        Frequencies encodingFrequency,
        EncodingBitrates encodingBitrate
        )
    {
        var xd = new XmlDocument();
        xd.LoadXml(DefaultXml);

        SetAttribValue(xd, AudioEncodingNode, AudioFrequencyAttributeName, encodingFrequency.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));
        SetAttribValue(xd, AudioEncodingNode, AudioBitrateAttributeName, encodingBitrate.GetHashCode().ToString(System.Globalization.CultureInfo.InvariantCulture));

        return xd.OuterXml;
    }

    /// <summary>
    /// Passes a null owner form. The dialog receives both strings by reference, so any changes it
    /// makes come back to the caller.
    /// </summary>
    public static bool ShowAudioSettings(ref string settings, ref string defaultsettings)
    {
        return AudioRecordingSettings.ShowAudioRecordingSettings((System.Windows.Forms.Form)null, ref settings, ref defaultsettings, true);
    }
}
