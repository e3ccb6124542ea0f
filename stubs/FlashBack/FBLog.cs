// Stand-in for the FlashBack SDK's logger (FBLog, a COM server that can't be had here): the stand-in
// recorder, editor and player write their messages to it, and it raises them to its handlers while
// it is enabled.
using System;
using System.Collections.Generic;

namespace ValnoNo
{
    public class FBLog
    {
        static readonly List<WeakReference<FBLog>> logs = new List<WeakReference<FBLog>>();

        public FBLog()
        {
            lock (logs)
            {
                logs.Add(new WeakReference<FBLog>(this));
            }
        }

        public bool Enabled { get; set; }

        public event Action<string> LogInfo;
        public event Action<string> LogWarning;
        public event Action<string> LogError;

        internal enum Level
        {
            Info,
            Warning,
            Error
        }

        internal static void Write(Level level, string message)
        {
            var targets = new List<FBLog>();
            lock (logs)
            {
                logs.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in logs)
                {
                    if (reference.TryGetTarget(out var log) && log.Enabled)
                    {
                        targets.Add(log);
                    }
                }
            }
            foreach (var log in targets)
            {
                switch (level)
                {
                    case Level.Info:
                        log.LogInfo?.Invoke(message);
                        break;
                    case Level.Warning:
                        log.LogWarning?.Invoke(message);
                        break;
                    default:
                        log.LogError?.Invoke(message);
                        break;
                }
            }
        }
    }
}
