/*
 * Publish target contract that combines a control with validation, progress text, language and
 * percent, audio settings XML and state persistence. State is written out through an XML writer
 * but restored from a string.
 */
using Zaldaren.Doubles.Windows.Forms;
using System;
using Zaldaren.Doubles.Xml;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IBaseTarget : IControl, IDisposable
    {
        bool IsValid { get; }
        string AudioSettingsXml { get; set; }
        IPublishTarget Target { get; }
        string LegacyAudioCompressionPrefix { get;}
        bool NotifyValidating();
        void SetProgressText(string message);
        void SetProgressLanguage(ILanguage language);
        void ShowProgress(bool show);
        void SetProgressPercent(float percent);
        void UpdateParts();
        string PublishAudioSettingsXml();
        void GetState(IXmlTextWriter writer);
        void SetState(string state);
    }
}
