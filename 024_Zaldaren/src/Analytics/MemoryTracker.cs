/*
 * Takes analytics, timer-factory and feature-service dependencies in its constructor but keeps
 * none of them, and disposing it does nothing.
 */
using System;
using System.Management;
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.Model;

namespace Zaldaren.Analytics
{
    public class MemoryTracker : IDisposable
    {
        public MemoryTracker(IAnalytics analytics, ITimerFactory resolve, IFeatureService featureService)
        {
        }

        public void Dispose()
        {
        }
    }
}
