/*
 * Extends the running-translation interface with BeginTranslation, which returns an optional
 * disposable.
 */
using System;
using Zaldaren.Design.Localization;

namespace ElbeLia.Localization;

public interface ITranslationActivity : ITranslationRunning
{
    IDisposable? BeginTranslation();
}
