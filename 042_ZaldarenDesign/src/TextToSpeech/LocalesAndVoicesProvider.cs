/*
 * Loads the full text-to-speech voice catalogue page by page, filters it, and groups it by locale,
 * with a default voice for each locale. Load must return true before Locales, the indexer or the
 * default-voice methods are used, because the dictionaries are null until then. A failure on any
 * page aborts the whole load: it logs an error, shows an offline warning, and leaves the fields
 * from any earlier successful Load unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.ThreeSixty.Model;
using System;
using Newtonsoft.Json;
using Serilog;
using System.Threading;
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using Serilog.Context;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using IMessageBox = Zaldaren.Windows.Forms.IMessageBox;

namespace Zaldaren.Design.TextToSpeech;

internal sealed class LocalesAndVoicesProvider : ILocalesAndVoicesProvider
{
    private readonly ITextToSpeech textToSpeech;
    private readonly IVoicesSorter voicesSorter;
    private readonly IVoicesFilter voicesFilter;
    private readonly IMessageBox messageBox;
    private readonly ILogger logger;
    private readonly JoinableTaskFactory jtf;

    private IReadOnlyDictionary<Locale, IEnumerable<IVoice>> localeToVoices;
    private IDictionary<Locale, IVoice> localeToDefaultVoice;

    public IEnumerable<Locale> Locales { get; private set; }

    public IEnumerable<IVoice> this[Locale locale] => localeToVoices[locale];

    public LocalesAndVoicesProvider(ITextToSpeech textToSpeech, IVoicesSorter voicesSorter, IVoicesFilter voicesFilter,
        IMessageBox messageBox, ILogger logger, JoinableTaskFactory jtf)
    {
        this.textToSpeech = textToSpeech;
        this.voicesSorter = voicesSorter;
        this.voicesFilter = voicesFilter;
        this.messageBox = messageBox;
        this.logger = logger;
        this.jtf = jtf;
    }

    public IVoice GetDefaultVoice(Locale locale) => localeToDefaultVoice[locale];

    /// <summary>
    /// Adds or overwrites the entry; the change lasts only until the next successful Load replaces
    /// the dictionary.
    /// </summary>
    public void SetDefaultVoice(Locale locale, IVoice voice) => localeToDefaultVoice[locale] = voice;

    #region ILocalesAndVoicesProvider Members

    public bool Load()
    {
        // A null token requests the first page. The loop continues while a response carries a
        // non-empty token.
        string nextToken = null;
        List<IVoice> voices = [];
        do
        {
            try
            {
                // jtf.Run blocks this thread until the async call completes. The returned JSON
                // text is then deserialized into a DescribeVoicesResponse.
                IDescribeVoicesResponse response = JsonConvert.DeserializeObject<DescribeVoicesResponse>(jtf.Run(() => textToSpeech.DescribeAllVoicesAsync(null, nextToken, CancellationToken.None)));
                nextToken = response.NextToken;
                foreach (IVoice voice in response.Voices)
                {
                    voices.Add(voice);
                }
            }
            catch (Exception exception)
            {
                // Voices already collected are discarded; the log records how many there were and
                // the token of the page that failed.
                logger.Error(exception, "Failed to load text-to-speech voices after collecting {VoiceCount} voices (NextToken: {nextToken})", voices.Count, nextToken);
                messageBox.ShowWarning(Properties.Resources.InternetDisconnectedWarning, MessageBoxButtons.OK);
                return false;
            }
        } while (!string.IsNullOrEmpty(nextToken));

        // Filtered once into an array so both sorter calls below see the same voices.
        IVoice[] filteredVoices = voicesFilter.Filter(voices).ToArray();
        localeToVoices = voicesSorter.Sort(filteredVoices);
        localeToDefaultVoice = voicesSorter.GetDefaultVoice(filteredVoices);
        Locales = voicesSorter.Sort(localeToVoices.Keys);
        return true;
    }

    #endregion
}
