/*
 * Collection of publish targets with an active target chosen by index, file actions, and
 * publish-wide settings such as title, folder, format, language output, project size and media
 * quality. Callers can view produced files, save state, take a restore point and get one target's
 * settings as an XML string.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Doubles.Windows.Forms;
using System.Drawing;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IPublishTargets
    {
        IList<IPublishTarget> Targets { get; }
        event EventHandler NovaCreditDecisionsChanged;
        bool ConsumesNovaCredits(IList<ILanguage> selectedLanguages);
        IPublishTarget ActiveTarget { get; }
        int ActiveTargetIndex { get; set; }
        IList<IFilePublishAction> Actions { get; }
        /// <summary>
        /// The language parameter is optional and is null when a caller omits it.
        /// </summary>
        void View(IList<string> files, ILanguage language = null);
        void SaveState();
        string Title { get; set; }
        LanguageOutputType LanguageOutputType { get; set; }
        string Description { get; }
        string DefaultFolder { get; set; }
        PublishFormat Format { get; set; }
        bool iOS { get; set; }
        bool Offline { get; set; }
        bool HonorNextButtonNavigation { get; set; }
        Size? ProjectSize { get; set; }
        IMediaQuality MediaQuality { get; set; }
        bool DebugHTML5Only { get; set; }
        IPublishRestorePoint CreateRestorePoint();
        string GetPublishSettingsXmlString(IPublishTarget publishTarget);
    }
}
