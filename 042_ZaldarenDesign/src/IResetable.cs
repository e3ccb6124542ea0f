using Zaldaren.Model;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    /// <summary>
    /// For objects with a reset mode.
    /// </summary>
    public interface IResetable
    {
        /// <summary>
        /// Gets or sets the reset mode.
        /// </summary>
        ResetMode ResetMode { get; set; }
    }
}
