using Zaldaren.Design.Results;
using Zaldaren.Design.Triggers.Actions;
using Zaldaren.Design.Triggers.Conditions;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Provide a theme dependant colorset.
/// </summary>
public delegate void ThemeColorsEventHandler(object sender, ThemeColorsEventArgs e);
