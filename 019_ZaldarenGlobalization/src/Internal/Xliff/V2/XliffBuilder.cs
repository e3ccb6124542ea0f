/*
 * Writes project translation units to XLIFF 2.0 files and reads translated files back into them.
 * Save places one unit per translation unit in a single file element and serializes the document
 * only if at least one unit exists. ReadAndApply deserializes the file and matches its units to
 * project units by id. It then parses each target with UnitParser and writes the result to
 * TargetDocument or TargetText. A failed unit is logged, reported and added to the loader's
 * errors. The loop then continues, and the result flag turns false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization.Properties;
using Zaldaren.Text;
using Zaldaren.Threading;
using Zaldaren.Threading.Tasks;

using Localization.Xliff.OM;
using Localization.Xliff.OM.Core;
using Localization.Xliff.OM.Exceptions;
using Localization.Xliff.OM.Serialization;

using Microsoft.Extensions.Logging;

using Range = Zaldaren.Text.Range;

namespace Zaldaren.Globalization.Internal.Xliff.V2
{
    using Segment = global::Localization.Xliff.OM.Core.Segment;

    internal class XliffBuilder : IXliffBuilder
    {
        /// <summary>
        /// Export settings held for derived builders. The code here does not read them.
        /// </summary>
        protected readonly IGlobalizationExportSettings GlobalizationExportSettings;

        public XliffBuilder(IGlobalizationExportSettings globalizationExportSettings)
        {
            GlobalizationExportSettings = globalizationExportSettings;
        }

        /// <summary>
        /// Gets the source language from an xliff file
        /// </summary>
        /// <returns></returns>
        public string GetSourceLanguage(string filename) => ReadSourceDocument(filename).SourceLanguage;

        /// <summary>
        /// Deserializes the whole file on every call. Read and format failures surface as
        /// TranslationException from ReadSourceDocument.
        /// </summary>
        public string GetTargetLanguage(string filename) => ReadSourceDocument(filename).TargetLanguage;

        /// <summary>
        /// Reads the xliff file and applies it to the <see cref="units"/>
        /// </summary>
        /// <returns>Flag telling whether all units were applied successfully</returns>
        /// <exception cref="TranslationException">In case the xliff file has something serialisation header-wise that we currently don't support.</exception>
        public XliffImportResult ReadAndApply(string projectId, string fileName,
            ITranslationLoader translationLoader, IEnumerable<ITranslationTextUnit> units)
        {
            var sourceDocument = ReadSourceDocument(fileName);

            var success = true;

            // Distinct keeps the first unit for each id, so ToDictionary cannot throw on duplicate
            // project units.
            var unitsById = units.Distinct(new KeyEqualityComparer<ITranslationTextUnit>(unit => unit.Id))
                .ToDictionary(unit => unit.Id, unit => unit);
            
            foreach (var unit in GetFileUnitContainers(sourceDocument))
            {
                ITranslationTextUnit? unitToApplyTo = null;
                string? translationContent = null;
                try
                {
                    // File units with no matching project unit are ignored and do not count as
                    // failures.
                    if (unitsById.TryGetValue(unit.Id, out unitToApplyTo) == false)
                    {
                        continue;
                    }

                    var target = GetTargetResource(unit);
                    // Units without a translated target in their first segment are skipped, and
                    // the project unit keeps its previous translation.
                    if (target is null)
                    {
                        continue;
                    }

                    translationContent = UnitParser.Parse(unit, target);

                    if (unitToApplyTo.TranslationUnitFormat == TranslationUnitFormat.Document)
                    {
                        unitToApplyTo.TargetDocument = translationContent;
                    }
                    else
                    {
                        unitToApplyTo.TargetText = translationContent;
                    }
                }
                catch (Exception ex)
                {
                    // translationContent stays null when the failure happens before parsing, so
                    // the log shows "(unknown)".
                    Loggers.Translation.LogCritical(ex, "V2.XliffBuilder: Failed to apply translation unit for Project : {ProjectId} Content : {TranslationContent} with Exception: {ExceptionMessage}",
                        projectId ?? string.Empty,
                        translationContent ?? "(unknown)",
                        ex.Message ?? string.Empty);
                    
                    var exception = new Exception("V2.XliffBuilder: Failed to apply translation unit for Project", ex);
                    exception.Data["projectId"] = projectId;
                    // The report is fire-and-forget, so import does not wait for it or fail
                    // because of it.
                    JoinableTaskExtensions.Forget(Instances.ErrorReporter.SendSilentlyAsync(exception));
                
                    var unitName = unitToApplyTo?.DisplayName;
                    if (string.IsNullOrEmpty(unitName))
                    {
                        unitName = global::Zaldaren.Globalization.Properties.Resources.UnknownTranslationUnit;
                    }
                    
                    translationLoader.AddError(string.Format(global::Zaldaren.Globalization.Properties.Resources
                        .FailedToApplyTranslationToX, unitName) +
                                               Environment.NewLine + ex.Message);
                    // Only this flag records the failure. The remaining units are still applied.
                    success = false;
                }
            }

            return new XliffImportResult(sourceDocument.Version, sourceDocument.SourceLanguage, sourceDocument.TargetLanguage, success);
        }

        /// <summary>
        /// IO errors become an open-failure message. Validation and format errors become an
        /// unsupported-file message. Any other exception propagates unchanged.
        /// </summary>
        private static XliffDocument ReadSourceDocument(string fileName)
        {
            XliffDocument sourceDocument;
            try
            {
                var fi = new FileInfo(fileName);
                using (FileStream stream = fi.OpenRead())
                {
                    sourceDocument = new XliffReader(new XliffReaderSettings { IncludeExtensions = false }).Deserialize(stream);
                }
            }
            catch (IOException e)
            {
                throw new TranslationException(string.Format(global::Zaldaren.Resources.Properties.Resources.OpenFailureFormat, fileName), e);
            }
            catch (Exception e) when (e is ValidationException or FormatException)
            {
                throw new TranslationException(string.Format(global::Zaldaren.Globalization.Properties.Resources.UnsupportedXliffFileX, e.Message), e);
            }
            return sourceDocument;
        }

        /// <summary>
        /// Sets the document's source language from the culture name, such as "en-US", and asks for
        /// whitespace to be preserved. Derived builders can override this to change document-level
        /// settings.
        /// </summary>
        protected virtual XliffDocument CreateDocument(CultureInfo sourceCultureInfo)
        {
            var document = new XliffDocument(sourceCultureInfo.Name) { Space = Preservation.Preserve };
            return document;
        }

        public virtual bool Save(string fileName, string projectName,
            CultureInfo sourceCultureInfo,
            IEnumerable<ITranslationTextUnit> translationUnits,
            IProgress progress,
            out long charCount)
        {
            charCount = 0;

            XliffDocument document = CreateDocument(sourceCultureInfo);

            // The project name without its extension is encoded as an XML name token, because it
            // becomes the file element's id.
            var file = new global::Localization.Xliff.OM.Core.File(XmlConvert.EncodeNmToken(Path.GetFileNameWithoutExtension(projectName))) { CanResegment = false };

            var translationUnitsArray = translationUnits.ToList();
            for (var i = 0; i < translationUnitsArray.Count; i++)
            {
                ITranslationTextUnit translationUnit = translationUnitsArray[i];

                // Cancellation returns false before anything is written, so an existing output
                // file is left untouched.
                if (progress != null && progress.Cancelled) return false;
                if (progress != null)
                {
                    // The total is divided by Count + 1, so progress stays below 100 until the
                    // write finishes. With 3 units it reports 25, 50 and 75, and the final 100
                    // comes after saving.
                    progress.UpdateProgress((int)Math.Floor((i + 1) * 100 / (double)(translationUnitsArray.Count + 1)));
                }

                // SourceText length is counted for every unit, including Document-format ones.
                charCount += translationUnit.SourceText.Length;
                file.Containers.Add(UnitFactory.Create(translationUnit, xliffVersion: XliffVersion.V2_0));
            }

            // With no units, no file is created or truncated, and the method returns false.
            if (file.Containers.Any())
            {
                document.Files.Add(file);

                try
                {
                    // FileMode.Create overwrites any existing file at that path.
                    using (var fileStream =
                        new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        new XliffWriter(new XliffWriterSettings { Detail = OutputDetail.Minimal, IncludeExtensions = false, Indent = false }).Serialize(fileStream, document);
                    }
                }
                catch (IOException e)
                {
                    // On a write failure the count is reset, so callers do not see characters for
                    // a file that was not written.
                    charCount = 0;
                    throw new TranslationException(string.Format(global::Zaldaren.Resources.Properties.Resources.CantCreateFileErrorX, fileName), e);
                }
            }

            if (progress != null)
            {
                progress.UpdateProgress(100);
            }
            Thread.Sleep(100);

            return file.Containers.Any();
        }

        /// <summary>
        /// Gets file Xliff element from the XliffDocument which contains file translation units
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerable<Unit> GetFileUnitContainers(XliffDocument sourceDocument)
        {
            //ensure there's a file
            if (sourceDocument == null || !sourceDocument.Files.Any())
            {
                throw new TranslationException(string.Format(global::Zaldaren.Globalization.Properties.Resources.UnsupportedXliffFileX, global::Zaldaren.Globalization.Properties.Resources.TheFileContainsNoTranslationUnits));
            }
            // Only the first file element is read, and only its direct Unit containers. Units
            // nested in groups and any further files are not returned.
            return sourceDocument.Files[0].Containers.OfType<Unit>();
        }

        private static global::Localization.Xliff.OM.Core.Target? GetTargetResource(Unit unit)
        {
            // Only the first segment's target is returned. Later segments are read only by the
            // caption branch of UnitParser. Null means the unit has no segment or no target.
            var resource = unit.Resources;
            var source = resource?.OfType<Segment>().FirstOrDefault();
            return source?.Target;
        }
    }
}
