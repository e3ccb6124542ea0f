/*
 * Writes project text units into a single-file XLIFF 1.2 document and reads such documents back to
 * apply their translations. Save builds one trans-unit per exportable unit through
 * TranslationUnitFactory and serializes the result with XmlSerializer. ReadAndApply deserializes
 * through ReadSourceDocument and XliffReader, and matches each trans-unit to a project unit by id.
 * Failures are collected into the translation loader rather than stopping the import. The language
 * getters read only the first file element.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Globalization.Internal.Xliff.V1_2.ObjectModel;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Globalization.Internal.Xliff.V1_2
{
    internal sealed class XliffBuilder : IXliffBuilder
    {
        private const string XliffFileDataType = "xml";

        public string GetSourceLanguage(string filename)
        {
            var source = ReadSourceDocument(filename);

            // The whole document is deserialized just to read this one attribute from the first
            // file element.
            return source.file[0].sourcelanguage;
        }

        public string GetTargetLanguage(string filename)
        {
            var source = ReadSourceDocument(filename);

            return source.file[0].targetlanguage;
        }

        public bool Save(string fileName, string projectName, CultureInfo sourceCultureInfo, IEnumerable<ITranslationTextUnit> translationUnits, Threading.IProgress progress, out long charCount)
        {
            charCount = 0;

            // Materialized so that Count is known for progress reporting and for sizing the output
            // list.
            IList<ITranslationTextUnit> items = translationUnits as IList<ITranslationTextUnit> ?? translationUnits.ToList();
            
            List<object> items1 = new List<object>(items.Count);
            for (var i = 0; i < items.Count; i++)
            {
                var translationUnit = items[i];


                // Cancelling returns false before the file is created, so nothing is written.
                if (progress != null && progress.Cancelled)
                {
                    return false;
                }

                if(progress != null)
                {
                    // The divisor is Count + 1, so the loop stops short of 100 and the final step
                    // is reported after the write. With 3 units, progress goes 25, 50, 75 and then
                    // 100.
                    progress.UpdateProgress((int)Math.Floor(100.0 * (i + 1) / (items.Count + 1)));
                }

                var translatedTransUnit = TranslationUnitFactory.Build(translationUnit);
                if (translatedTransUnit != null)
                {
                    items1.Add(translatedTransUnit);
                    // charCount counts source characters only for units that actually produced a
                    // trans-unit, so skipped Captions units add nothing.
                    charCount += translationUnit.SourceText.Length;
                }
            }

            // All units go into one file element, with the project name as its original attribute
            // and the source culture name as its source language.
            xliff xliff1 = new xliff()
            {
                version = AttrType_Version.Item12,
                file = new[] {
                    new @file
                    {
                        original = projectName,
                        sourcelanguage = sourceCultureInfo.Name,
                        datatype = XliffFileDataType,
                        body = items1.ToArray(),
                    }
                }
            };

            // Indentation is off so that no whitespace text is added around inline elements.
            // Entitizing newlines writes them as character references, so carriage returns survive
            // the line-ending normalization applied when the XML is read back.
            var xmlWriterSettings = new XmlWriterSettings
            {
                Indent = false,
                NewLineHandling = NewLineHandling.Entitize,
                Encoding = Encoding.UTF8,
            };

            

            using (XmlWriter writer = XmlWriter.Create(fileName, xmlWriterSettings))
            {
                try
                {
                    new XmlSerializer(typeof(xliff)).Serialize(writer, xliff1);
                }
                catch (IOException ioException)
                {
                    // Only IOException raised during serialization is wrapped in a
                    // TranslationException that carries the file name.
                    throw new TranslationException(string.Format(Zaldaren.Resources.Properties.Resources.CantCreateFileErrorX, fileName), ioException);
                }
            }

            if (progress != null)
            {
                progress.UpdateProgress(100);
            }

            System.Threading.Thread.Sleep(100);

            // True only when at least one trans-unit was written. A file containing no units still
            // results in false.
            return items1.Any();
        }

        public XliffImportResult ReadAndApply(string projectId, string fileName, ITranslationLoader translationLoader, IEnumerable<ITranslationTextUnit> units)
        {
            var source = ReadSourceDocument(fileName);
            // Only trans-units directly in the first file's body are applied. Other body items are
            // ignored.
            var targetTransUnits = source.file[0].body.OfType<transunit>();
            
            // Units are de-duplicated by Id before building the dictionary, which would otherwise
            // throw on a repeated key. Distinct keeps the first unit seen for each Id.
            IDictionary<string, ITranslationTextUnit> sourceItemDictionary = 
                    units.Distinct(new KeyEqualityComparer<ITranslationTextUnit>(
                           unit => unit.Id)).ToDictionary(unit => unit.Id);

            // Unknown ids map to null, which TranslationUnitFactory.Apply treats as nothing to
            // apply.
            Func<string, ITranslationTextUnit> getSourceTranslationUnit = (id) =>
            {
                if (sourceItemDictionary.TryGetValue(id, out ITranslationTextUnit result))
                {
                    return result;
                }

                return null;
            };

            bool didApply = true;
            foreach (transunit targetTransUnit in targetTransUnits)
            {
                ITranslationTextUnit sourceTranslationUnit = null;
                try
                {
                    sourceTranslationUnit = getSourceTranslationUnit(targetTransUnit.id);
                    // The &= keeps a single failure sticky while the loop goes on applying the
                    // remaining units.
                    didApply &= TranslationUnitFactory.Apply(targetTransUnit, translationLoader, sourceTranslationUnit);
                }
                catch (Exception e)
                {
                    // An exception from one unit is logged, reported in the background without
                    // waiting, and added to the loader's errors with its message. Processing then
                    // moves to the next trans-unit.
                    didApply = false;
                    Loggers.Translation.LogCritical(e, "V1_2.XliffBuilder: Failed to apply translation unit for Project : {ProjectId} with Exception: {ExceptionMessage}", projectId??string.Empty, e.Message??string.Empty);

                    var ex = new Exception("V1_2.XliffBuilder: Failed to apply translation unit for Project", e)
                    {
                        Data = {
                            { "projectId", projectId }
                        }
                    };
                    Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
                    string unitName = sourceTranslationUnit?.DisplayName;
                    if (string.IsNullOrEmpty(unitName))
                    {
                        unitName = Properties.Resources.UnknownTranslationUnit;
                    }

                    translationLoader.AddError(string.Format(
                        Properties.Resources.FailedToApplyTranslationToX,
                        unitName)
                        + Environment.NewLine + e.Message
                    );
                }
            }

            // The languages come from the first file element whose attribute is not blank, and are
            // null when no file element has one.
            return new XliffImportResult(
                "1.2",
                source.file.FirstOrDefault(f => !string.IsNullOrWhiteSpace(f.sourcelanguage))?.sourcelanguage,
                source.file.FirstOrDefault(f => !string.IsNullOrWhiteSpace(f.targetlanguage))?.targetlanguage,
                didApply);
        }

        private static xliff ReadSourceDocument(string filename)
        {
            xliff source;
            try
            {
                using (var reader = new XliffReader(filename))
                {
                    // XliffReader changes how whitespace inside g elements is read, so it has to
                    // be the reader passed to the serializer here.
                    source = (xliff)new XmlSerializer(typeof(xliff)).Deserialize(reader);
                }
            }
            catch(InvalidOperationException e)
            {
                // XmlSerializer reports malformed or unexpected XML as InvalidOperationException,
                // which is rethrown here as a TranslationException.
                throw new TranslationException("", e);
            }
            return source;
        }

    }
}
