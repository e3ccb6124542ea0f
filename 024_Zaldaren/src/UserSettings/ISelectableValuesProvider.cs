/*
 * Declares a source of object-to-label pairs, either side nullable, for selectable values.
 */
using System.Collections.Generic;

namespace Zaldaren.UserSettings;

public interface ISelectableValuesProvider
{
    IEnumerable<KeyValuePair<object?, string?>> GetValues();
}
