/*
 * Counts localizable translation units per media category across a project's shapes and returns
 * them, with the publish and project identifiers, as a keyed dictionary. One accumulator is
 * created and handed to every shape, which writes its own counts into it. The attachment
 * category's untranslatable count is then set from the project's file resources. Each category
 * holds translatable and untranslatable counts plus a localizable flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Publish.Player;
using Newtonsoft.Json;

namespace Zaldaren.Design.Localization.Analytics;

public sealed class LocalizationAnalytics
{
    public Dictionary<string, object> GetLocalizableTranslationUnits(IProject project, Guid publishInstanceId)
    {
        var localizableTranslationUnits = new LocalizableTranslationUnits();
        // Every shape mutates the same shared accumulator, so counts from all shapes end up in one
        // set of categories.
        foreach (var shape in project.GetAllShapes())
        {
            shape.SetLocalizableTranslationUnits(localizableTranslationUnits);
        }

        // This assigns rather than adds, replacing any attachment value written by shapes; for
        // example, three file resources give 3.
        localizableTranslationUnits.Attachment.Untranslatable = project.PlayerData.Resources.Items.Count(item => item.IsFileResource);

        // The publish instance id stays a Guid, while the project id is converted to a string.
        return new Dictionary<string, object>
        {
            ["publish_instance_id"] = publishInstanceId,
            ["project_id"] = project.Guid.ToString(),
            ["courseText"] = localizableTranslationUnits.CourseText,
            ["audio"] = localizableTranslationUnits.Audio,
            ["video"] = localizableTranslationUnits.Video,
            ["image"] = localizableTranslationUnits.Image,
            ["attachment"] = localizableTranslationUnits.Attachment
        };
    }

    /// <summary>
    /// With true, MessagePack keys members by their property names instead of by numeric indexes.
    /// </summary>
    [MessagePack.MessagePackObject(true)]
    public sealed record LocalizableTranslationUnits
    {
        public LocalizableTranslationUnitCategory CourseText { get; }

        public LocalizableTranslationUnitCategory Audio { get; }

        public LocalizableTranslationUnitCategory Video { get; }

        public LocalizableTranslationUnitCategory Image { get; }

        public LocalizableTranslationUnitCategory Attachment { get; }

        /// <summary>
        /// Every category starts at zero counts, flagged localizable.
        /// </summary>
        public LocalizableTranslationUnits()
        {
            CourseText = new LocalizableTranslationUnitCategory(true);
            Audio = new LocalizableTranslationUnitCategory(true);
            Video = new LocalizableTranslationUnitCategory(true);
            Image = new LocalizableTranslationUnitCategory(true);
            Attachment = new LocalizableTranslationUnitCategory(true);
        }
    }

    [MessagePack.MessagePackObject(true)]
    public sealed record LocalizableTranslationUnitCategory
    {
        [JsonProperty("translatable")]
        public int Translatable { get; set; }

        [JsonProperty("untranslatable")]
        public int Untranslatable { get; set; }

        [JsonProperty("localizable")]
        public bool Localizable { get; set; }

        public LocalizableTranslationUnitCategory(bool localizable) => Localizable = localizable;

        public override string ToString() => $"Translatable: {Translatable}, Untranslatable: {Untranslatable}, Localizable: {Localizable}";
    }
}
