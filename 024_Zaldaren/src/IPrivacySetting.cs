/*
 * A settable opt-out flag with a Changed event for observers.
 */
using System;

namespace Zaldaren
{
    public interface IPrivacySetting
    {
        event EventHandler Changed;

        bool OptedOut { get; set; }
    }
}
