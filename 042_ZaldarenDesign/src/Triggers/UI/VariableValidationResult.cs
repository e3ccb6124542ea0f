/*
 * Validation outcomes: Valid is 0, and Empty through Duplicate are numbered 1 to 4.
 */
using Zaldaren.Attributes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI;

internal enum VariableValidationResult
{
    Valid = 0,
    Empty,
    InvalidCharacter,
    StartsWithUnderscore,
    Duplicate
}
