/*
 * Extends the base publish target with a folder, quality figures for video, audio and JPEG,
 * language selection and output type, streaming, progress, loading and wait-cursor controls.
 * Folder is declared with new, which hides any inherited Folder, so which member runs depends on
 * the reference type the caller holds.
 */
using System;
using Zaldaren.Doubles.Windows.Forms;
using System.Windows.Forms;
using System.Collections.Generic;
using Zaldaren.Translation;

namespace Zaldaren.Windows.Forms.Publishing
{
    public interface IPublishTargetBase : IBaseTarget, IControl, IDisposable
    {
        bool NormalizeAudio { get;}
        new string Folder { get; set; }
        PublishPropertiesBase Properties { get; }
        int VideoQuality { get;  }
        int AudioBitrate { get;  }
        int JpegQuality { get; }
        IList<ILanguage> Languages { get; set; }
        LanguageOutputType LanguageOutputType { get; set; }
        bool MustPublishPrimaryLanguage { get; }
        bool SupportsCombiningLanguagesIntoSinglePackage { get; }
        bool ShouldStreamVideo { get; }
        bool IsProgressShown { get; }
        Form ParentForm { get; }
        void ResetProgress();
        void ShowWaitCursor();
        void Activate();
        void UpdateTitle(string value);
        void HideProgress();
        void ShowLoading();
        void HideLoading();
        void DisableUi();
    }
}
