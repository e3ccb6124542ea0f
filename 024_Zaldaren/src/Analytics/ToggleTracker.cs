using System.Collections.Generic;
using System.Diagnostics;

namespace Zaldaren.Analytics
{
    /// <summary>
    /// Keeps, per control and property, when it last changed; ToggleTimeMs is the time since then.
    /// </summary>
    public sealed class ToggleTracker : IToggleTracker
    {
        private readonly object gate = new object();
        private readonly Dictionary<(string, string), Stopwatch> toggles = new Dictionary<(string, string), Stopwatch>();

        public void Add(string controlName, string propertyName, bool value)
        {
            lock (gate)
            {
                toggles[(controlName, propertyName)] = Stopwatch.StartNew();
            }
        }

        public double ToggleTimeMs(string controlName, string propertyName)
        {
            lock (gate)
            {
                return toggles.TryGetValue((controlName, propertyName), out Stopwatch stopwatch) ? stopwatch.Elapsed.TotalMilliseconds : 0;
            }
        }
    }
}
