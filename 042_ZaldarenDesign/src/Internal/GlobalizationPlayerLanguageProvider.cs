/*
 * Reports the player's culture. It uses the string table's language when player data exists and
 * that table is master, and otherwise the current thread's culture.
 */
using Zaldaren.Globalization.Internal;
using Zaldaren.Translation;

namespace Zaldaren.Design.Internal;

internal sealed class GlobalizationPlayerLanguageProvider : IGlobalizationPlayerLanguageProvider
{
	private readonly IPlayerDataProvider playerDataProvider;

	public GlobalizationPlayerLanguageProvider(IPlayerDataProvider playerDataProvider)
	{
		this.playerDataProvider = playerDataProvider;
	}

	public System.Globalization.CultureInfo CurrentPlayerLanguage
	{
		get
		{
			// Player data is read on each get, so a later change is picked up without caching.
			if (playerDataProvider.PlayerData != null && playerDataProvider.PlayerData.StringTable.IsMaster)
			{
				return CultureInfoFactory.GetCultureInfo(playerDataProvider.PlayerData.StringTable.LanguageCode, true);
			}

			return System.Threading.Thread.CurrentThread.CurrentCulture;
		}
	}
}
