// Stand-in for GitHub Scientist (Scientist.Science, IExperiment<T>, IResultPublisher and the
// published Result), which no registry here serves. Only the members the program calls. An
// experiment runs its control path alone and returns the control's value (or throws its exception);
// candidates are recorded but not run, so nothing is compared and no result is published.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GitHub.Internals
{
    /// <summary>The step of an experiment in which an exception was thrown.</summary>
    public enum Operation
    {
        Compare,
        Enabled,
        Ignore,
        Publish,
        RunIf,
        Clean
    }
}

namespace GitHub
{
    using GitHub.Internals;

    /// <summary>The set-up of one experiment: the control (Use), candidates (Try) and the checks.</summary>
    public interface IExperiment<T>
    {
        bool ThrowOnMismatches { get; set; }

        void Use(Func<T> control);

        void Try(Func<T> candidate);

        void Try(string name, Func<T> candidate);

        void Compare(Func<T, T, bool> comparison);

        void Ignore(Func<T, T, bool> block);

        void Thrown(Action<Operation, Exception> block);
    }

    /// <summary>Receives the results of experiments that ran their candidates.</summary>
    public interface IResultPublisher
    {
        Task Publish<T, TClean>(Result<T, TClean> result);
    }

    /// <summary>The outcome of one path of an experiment.</summary>
    public sealed class Observation<T, TClean>
    {
        public Observation(string name, T value, TimeSpan duration, Exception exception)
        {
            Name = name;
            Value = value;
            Duration = duration;
            Exception = exception;
        }

        public string Name { get; }

        public T Value { get; }

        public TimeSpan Duration { get; }

        public Exception Exception { get; }

        public bool Thrown => Exception != null;
    }

    /// <summary>The control and candidate observations of one experiment run.</summary>
    public sealed class Result<T, TClean>
    {
        public Result(string experimentName, Observation<T, TClean> control, IReadOnlyList<Observation<T, TClean>> candidates, bool matched)
        {
            ExperimentName = experimentName;
            Control = control;
            Candidates = candidates;
            Matched = matched;
        }

        public string ExperimentName { get; }

        public Observation<T, TClean> Control { get; }

        public IReadOnlyList<Observation<T, TClean>> Candidates { get; }

        public bool Matched { get; }

        public bool Mismatched => !Matched;

        public IReadOnlyDictionary<string, object> Contexts { get; } = new Dictionary<string, object>();
    }

    /// <summary>Runs experiments: here the control path only.</summary>
    public static class Scientist
    {
        public static IResultPublisher ResultPublisher { get; set; }

        public static T Science<T>(string name, Action<IExperiment<T>> experiment)
        {
            var setup = new ControlOnlyExperiment<T>();
            experiment(setup);
            if (setup.Control == null)
            {
                throw new InvalidOperationException($"The experiment '{name}' has no control (Use) to run.");
            }
            return setup.Control();
        }

        private sealed class ControlOnlyExperiment<T> : IExperiment<T>
        {
            public Func<T> Control { get; private set; }

            public bool ThrowOnMismatches { get; set; }

            public void Use(Func<T> control) => Control = control;

            public void Try(Func<T> candidate)
            {
            }

            public void Try(string name, Func<T> candidate)
            {
            }

            public void Compare(Func<T, T, bool> comparison)
            {
            }

            public void Ignore(Func<T, T, bool> block)
            {
            }

            public void Thrown(Action<Operation, Exception> block)
            {
            }
        }
    }
}
