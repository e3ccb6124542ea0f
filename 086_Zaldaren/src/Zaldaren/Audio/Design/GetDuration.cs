/*
 * Delegate type that returns a duration as a TimeSpan.
 */
using System;

namespace Zaldaren.Audio.Design
{
    public delegate TimeSpan GetDuration();
}
