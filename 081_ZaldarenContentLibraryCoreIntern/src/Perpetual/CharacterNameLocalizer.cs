namespace Zaldaren.ContentLibrary.Core.Internal.Perpetual
{
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	using Zaldaren.ThreeSixty.Model;
	using Zaldaren.Translation;

	/// <summary>
	/// Names an installed character by its id: a character that had a name before it was given a
	/// package id (for example "Female 3" for "illustrated-female-00003") keeps that name.
	/// </summary>
	internal sealed class CharacterNameLocalizer : ILocalizer
	{
		private readonly CultureInfo cultureInfo;
		private readonly IEnumerable<CultureInfo> supportedCultures;
		private readonly CharacterMap characterMap = new CharacterMap();

		public bool IsValid => supportedCultures.Any(supportedCulture => supportedCulture.NeutralCulturesMatch(cultureInfo));

		public CharacterNameLocalizer(CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures)
		{
			this.cultureInfo = cultureInfo;
			this.supportedCultures = supportedCultures;
		}

		public bool HasLocalization(string name) => !characterMap.Map(name).Equals(name);

		public string GetLocalization(string name) => characterMap.Map(name);
	}
}
