/*
 * Writes translation units as an XLIFF 2.1 document, reusing the V2 builder's document setup and
 * only overriding the version. Save puts units into one XLIFF file per group, where the group id
 * is the part of each unit's ParentId before the first dot, and builds each unit with the V2
 * UnitFactory in 2.1 mode. It writes only non-empty files and returns whether anything was
 * written. On import, GetFileUnitContainers flattens the units of every file and rejects documents
 * that have no files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Text;
using Localization.Xliff.OM.Language;
using Localization.Xliff.OM.Serialization;
using Localization.Xliff.OM.Core;
using System.Collections.Generic;
using Zaldaren.Threading;
using System.Globalization;
using File = Localization.Xliff.OM.Core.File;

namespace Zaldaren.Globalization.Internal.Xliff.V2_1
{
    /// <summary>
    /// Build an xliff bundle from translation units using unit groupings and a No Translate dictionary
    /// </summary>
    internal sealed class XliffBuilder : Xliff.V2.XliffBuilder
    {
        public XliffBuilder(IGlobalizationExportSettings globalizationExportSettings) : base(globalizationExportSettings)
        {
        }

        /// <summary>
        /// Everything but the version string comes from the base document setup.
        /// </summary>
        protected override XliffDocument CreateDocument(CultureInfo sourceCultureInfo, CultureInfo targetCultureInfo)
        {
            XliffDocument document = base.CreateDocument(sourceCultureInfo, targetCultureInfo);
            document.Version = "2.1";
            return document;
        }

        /// <summary>
        /// Returns false without writing when cancelled or when no unit was added, and true once
        /// the file has been written.
        /// </summary>
        public override bool Save(
            string fileName,
            string projectName,
            CultureInfo sourceCultureInfo,
            CultureInfo targetCultureInfo,
            IEnumerable<ITranslationUnit> translationUnits, 
            IProgress? progress,
            out long charCount,
            bool generateTargets = false, 
            Func<string, IEnumerable<Text.Range>> doNotTranslate = null)
        {
            charCount = 0;
            var document = CreateDocument(sourceCultureInfo, targetCultureInfo);

            // Transform each translation unit into an xliff unit
            var units = translationUnits.ToList();
            var map = new Dictionary<string, File>();
            for (var i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                // "course1.lesson2" gives group "course1", and a ParentId with no dot uses the
                // whole string.
                var groupId = unit.ParentId.Split('.')[0];
                if (!map.TryGetValue(groupId, out var packageXliff))
                {
                    packageXliff = new File(groupId)
                    {
                        CanResegment = false
                    };
                    map.Add(groupId, packageXliff);
                }

                // Cancellation is checked before each unit is added, so a cancelled run leaves no
                // partial file on disk.
                if (progress != null && progress.Cancelled)
                {
                    return false;
                }
                if (progress != null)
                {
                    // Dividing by Count+1 keeps the loop below 100: three units report 25, 50 and
                    // 75, and 100 is reported after the write.
                    progress.UpdateProgress((int)Math.Floor(100.0 * (i + 1) / (units.Count + 1)));
                }
                charCount += unit.SourceText.Length;
                packageXliff.Containers.Add(Xliff.V2.UnitFactory.Create(unit, targetCultureInfo, generateTargets, doNotTranslate, XliffVersion.V2_1));
            }

            // Add non-empty files
            var packages = map.Values.Where(file => file.Containers.Any()).ToList();
            foreach (var package in packages)
            {
                document.Files.Add(package);
            }

            // Save the xliff file
            if (packages.Any())
            {
                try
                {
                    // FileMode.Create replaces an existing file of the same name.
                    using (var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    {
                        var writer = new XliffWriter
                            (new XliffWriterSettings()
                            {
                                Detail = OutputDetail.Minimal,
                                Indent = false,
                                // Avoid xliff schema problems with our custom schema definitions
                                IncludeExtensions = false
                            }
                        );
                        writer.Serialize(fileStream, document);
                    }
                }
                catch (IOException ex)
                {
                    // charCount is reset so that a failed write reports no characters.
                    charCount = 0;
                    throw new TranslationException(string.Format(Zaldaren.Resources.Properties.Resources.CantCreateFileErrorX, fileName), ex);
                }
            }

            if (progress != null)
            {
                progress.UpdateProgress(100);
            }
            Thread.Sleep(100);
            return packages.Any();
        }

        protected override IEnumerable<Unit> GetFileUnitContainers(XliffDocument sourceDocument)
        {
            if (sourceDocument == null || !sourceDocument.Files.Any())
            {
                throw new TranslationException(String.Format(Globalization.Properties.Resources.UnsupportedXliffFileX, Globalization.Properties.Resources.TheFileContainsNoTranslationUnits));
            }
            // Only Unit containers directly under each file are returned; other container types
            // are filtered out by OfType.
            return sourceDocument.Files.SelectMany(file => file.Containers).OfType<Unit>();
        }
    }
}
