namespace Zaldaren.Design.Triggers.Upgrade;

/// <summary>
/// Upgrades navigation triggers from the older format.
/// </summary>
internal interface ITriggerUpgrader
{
	/// <summary>
	/// Adds corresponding storyline 2 triggers for storyline 1.
	/// </summary>
    void UpgradeNavigation(ITriggerBase trigger);        
}
