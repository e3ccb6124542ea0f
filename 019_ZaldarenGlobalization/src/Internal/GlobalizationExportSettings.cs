/*
 * Exposes export settings mostly by forwarding to the project settings object and the
 * player-language provider. The exception is the default XLIFF conformance level, which is kept as
 * a per-file workspace setting stored as the version's description text. The constructor builds a
 * lookup from each XliffVersion description back to its value so the stored text can be turned
 * back into an enum.
 */
using Zaldaren.Globalization.Internal.Xliff;
using Zaldaren.Model;
using Zaldaren.Translation;
using Microsoft.VisualStudio.Threading;
using System;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Zaldaren.Globalization.Internal
{
    internal sealed class GlobalizationExportSettings : IGlobalizationExportSettings
	{
		private readonly IWorkspace workspace;
		private readonly IGlobalizationProjectSettings globalizationProjectSettings;
		private readonly IGlobalizationPlayerLanguageProvider globalizationPlayerLanguageProvider;
		/// <summary>
		/// A lookup rather than a dictionary, so duplicate descriptions do not throw and an unknown
		/// key yields an empty group instead of an exception.
		/// </summary>
		private readonly ILookup<string, XliffVersion> xliffVersionLookup;

		public CultureInfo CurrentPlayerLanguage => globalizationPlayerLanguageProvider.CurrentPlayerLanguage;

		public XliffVersion DefaultConformanceLevel
		{
			get
			{
				var xliffVersion = xliffVersionLookup[workspace.GetFileSetting(XliffGlobalizationExportConstants.DefaultXliffConformanceLevel, XliffVersion.V1_2.GetDescriptionAttribute())].ToArray();

				// An unrecognised stored string gives an empty group and falls back to V1_2. If
				// two versions share a description, the first in Enum.GetValues order wins.
				return !xliffVersion.Any() ? XliffVersion.V1_2 : xliffVersion.First();
			}
			// Stores the description text, not the enum name or number, so the value round-trips
			// through the lookup in the getter.
			set => workspace.SetFileSetting(
				XliffGlobalizationExportConstants.DefaultXliffConformanceLevel, value.GetDescriptionAttribute()
			);
		}

		public string LastImportFileName
		{
			set => globalizationProjectSettings.LastImportFileName = value;
		}

		public TranslationType LastImportTranslationType
		{
			set => globalizationProjectSettings.LastImportTranslationType = value;
		}

		public bool WordIncludeOriginalTextColumn
		{
			get => globalizationProjectSettings.WordIncludeOriginalTextColumn;
			set => globalizationProjectSettings.WordIncludeOriginalTextColumn = value;
		}
		public bool WordExportSingleTable
		{
			get => globalizationProjectSettings.WordExportSingleTable;
			set => globalizationProjectSettings.WordExportSingleTable = value;
		}

		public string LastXliffTranslationExportFileName
        {
			get => globalizationProjectSettings.LastXliffExportFileName;
			set => globalizationProjectSettings.LastXliffExportFileName = value;
        }

		public string LastWordTranslationExportFileName
		{
			get => globalizationProjectSettings.LastWordExportFileName;
			set => globalizationProjectSettings.LastWordExportFileName = value;
		}


		public ILanguages Languages => globalizationProjectSettings.Languages;

        public GlobalizationExportSettings(IWorkspace workspace, IGlobalizationProjectSettings globalizationProjectSettings, IGlobalizationPlayerLanguageProvider globalizationPlayerLanguageProvider)
		{
			this.workspace = workspace;
			this.globalizationProjectSettings = globalizationProjectSettings;
			this.globalizationPlayerLanguageProvider = globalizationPlayerLanguageProvider;
			xliffVersionLookup = Enum.GetValues(typeof(XliffVersion))
				.OfType<XliffVersion>()
				.ToLookup(xliffVersion => xliffVersion.GetDescriptionAttribute());
		}

		/// <summary>
		/// The key is the constant's own name via nameof. Renaming the constant changes the stored
		/// key, and earlier saved values would then read back as V1_2.
		/// </summary>
		private static class XliffGlobalizationExportConstants
		{
			public const string DefaultXliffConformanceLevel = nameof(DefaultXliffConformanceLevel);
		}
	}
}
