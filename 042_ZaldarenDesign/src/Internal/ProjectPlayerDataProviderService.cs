/*
 * Reads and writes player data on whatever project ProjectProvider.Current holds at the moment of
 * access.
 */
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Internal;

internal sealed class ProjectPlayerDataProviderService : IPlayerDataProvider
{
	public IPlayerData? PlayerData
	{
		get => ProjectProvider.Current.PlayerData;
		set => ProjectProvider.Current.PlayerData = value;
	}
}
