/*
 * Exposes an editor form's encoding package, source video path and export format, and requires
 * disposal.
 */
using System;
using Zaldaren.Model;

namespace Zaldaren.Video.Design.Interfaces
{
    public interface IVideoEditorForm : IForm, IDisposable
    {
        IEncodingPackage EncodingPackage { get; }
        string SourceVideoFilePath { get; }
        Encoder.ExportVideoFormat VideoEncodingFormat { get; }
    }
}
