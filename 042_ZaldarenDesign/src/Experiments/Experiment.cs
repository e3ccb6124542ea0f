/*
 * Runs two implementations of the same interface side by side through the GitHub Scientist
 * library, always returning the control's result while checking that the candidate agrees.
 * Properties and methods in subclasses go through RunExperiment, serialization goes through
 * CreateXElement or Run, and undo history is split across both objects by Save, Restore and
 * GetObjectData. The Upgraded flag, set by subclasses' deserialization constructors, turns XML
 * mismatches into ignored results. Comparisons are skipped entirely when CanRunExperiments is
 * false, and RemoveKnownDifferences lets subclasses strip XML that is expected to differ before
 * elements are compared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Animations;
using Zaldaren.Configuration;
using Zaldaren.Design.Document;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Autofac;
using GitHub;
using GitHub.Internals;

namespace Zaldaren.Design.Experiments
{
    [Serializable]
    public class Experiment<T> : IXElementCreator, IHistoryData, ISerializable where T : IXElementCreator
    {
        /// <summary>
        /// Held as factories rather than objects, so each access to Control or Candidate calls the
        /// delegate again and can return a different instance.
        /// </summary>
        private readonly Func<T> getControl;
        private readonly Func<T> getCandidate;

        public T Control => getControl();
        public T Candidate => getCandidate();

        public IUndoManager UndoManager =>
            ContainerFactoryBase.Container.Resolve<IUndoManagerProvider>().UndoManager;

        protected bool Upgraded { get; set; }

        protected Experiment()
        {
        }

        protected Experiment(Func<T> controlFunc, Func<T> candidateFunc)
        {
            getControl = controlFunc;
            getCandidate = candidateFunc;
        }

        protected Experiment(T control, T candidate)
        {
            // The instance overload wraps fixed objects in closures so both constructors share the
            // same factory-based storage.
            getControl = () => control;
            getCandidate = () => candidate;
        }

        /// <summary>
        /// Combines the runtime type name with the calling member and lowercases it, so
        /// CreateXElement on Format3DExperiment gives "format3dexperiment-createxelement" and the
        /// static RunExperiment gives "experiment`1-run".
        /// </summary>
        protected string ExperimentName(
            [System.Runtime.CompilerServices.CallerMemberName] string callerName = null) =>
            (GetType().Name + "-" + callerName).ToLower();

        public virtual void RemoveKnownDifferences(XElement element1)
        {
        }

        /// <summary>
        /// Applies the single-element cleanup to each side, so subclasses only need to override the
        /// one-argument overload.
        /// </summary>
        public virtual void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            RemoveKnownDifferences(element1);
            RemoveKnownDifferences(element2);
        }

        /// <summary>
        /// Reports a match without comparing anything when experiments are disabled.
        /// </summary>
        protected bool CompareXElements(XElement oldElement, XElement newElement) =>
            !CanRunExperiments || oldElement.CompareTo(newElement, RemoveKnownDifferences);

        public XElement CreateXElement(IXWriter writer, XName name = null) =>
            GitHub.Scientist.Science<XElement>(ExperimentName(),
                experiment =>
                {
                    // After deserialization the two sides are expected to differ, so mismatches
                    // are ignored rather than reported.
                    experiment.Ignore((a, b) => Upgraded);
                    experiment.Compare((a, b) => Upgraded || CompareXElements(a, b));
                    // Both sides write through the same writer, so it receives output from the
                    // control and the candidate.
                    experiment.Use(() => Control.CreateXElement(writer, name));
                    experiment.Try(() => Candidate.CreateXElement(writer, name));
                });

        public virtual bool CanRunExperiments => ProjectFile.CanRunExperiments;

        public virtual TResult RunExperiment<TResult>(
            Action<IExperiment<TResult>> experimentFunc,
            [System.Runtime.CompilerServices.CallerMemberName]
            string callerName = null)
        {
            // Uses the caller's member name directly, so a property getter such as BevelTop
            // becomes the experiment name "BevelTop".
            return GitHub.Scientist.Science<TResult>(callerName,
                experiment =>
                {
                    // With this set, a mismatch that is not ignored is raised to whoever read the
                    // property.
                    experiment.ThrowOnMismatches = true;
                    // The empty handler swallows exceptions raised by the experiment's own
                    // callbacks instead of passing them on.
                    experiment.Thrown((o, e) => { });
                    experiment.Ignore((a, b) => !CanRunExperiments);
                    // Called last so the caller's Use, Try and Compare registrations are added
                    // after the default ignore rule.
                    experimentFunc(experiment);
                });
        }

        public bool Compare()
        {
            return CompareXElementCreators(Control, Candidate);
        }

        protected bool CompareXElementCreators(IXElementCreator creator1, IXElementCreator creator2)
        {
            if (!CanRunExperiments)
            {
                return true;
            }

            return creator1.CompareTo(creator2, RemoveKnownDifferences);
        }

        /// <summary>
        /// Only checked when the ModelChangeThemes feature is available as well as experiments
        /// being enabled.
        /// </summary>
        private bool CompareManifestNames(EmptyWriter controlWriter, EmptyWriter candidateWriter)
        {
            if (!CanRunExperiments || !Features.ModelChangeThemes.IsAvailable())
            {
                return true;
            }

            var result =
                controlWriter.ManifestFeatureNames.SetEquals(candidateWriter.ManifestFeatureNames);
            if (!result)
            {
                // On a mismatch the control writer's set is reduced to the names found on only one
                // side; {a,b} against {b,c} leaves {a,c}.
                controlWriter.ManifestFeatureNames.SymmetricExceptWith(
                    candidateWriter.ManifestFeatureNames);
            }

            return result;
        }

        private bool CompareMediaReferences(EmptyWriter controlWriter, EmptyWriter candidateWriter)
        {
            if (!CanRunExperiments)
            {
                return true;
            }

            var result = controlWriter.MediaReferences.SetEquals(candidateWriter.MediaReferences);
            if (!result)
            {
                controlWriter.MediaReferences.SymmetricExceptWith(candidateWriter.MediaReferences);
            }

            return result;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The control writes into its own container first, and its type and assembly names are
            // copied so the stream records whatever type the control chose.
            var controlInfo = new SerializationInfo(info.ObjectType, new FormatterConverter());
            ((ISerializable) (Control as IHistoryData))?.GetObjectData(controlInfo, context);
            info.FullTypeName = controlInfo.FullTypeName;
            info.AssemblyName = controlInfo.AssemblyName;
            ((ISerializable) (Candidate as IHistoryData))?.GetObjectData(info, context);
            var candidateNames = new HashSet<string>();
            foreach (SerializationEntry entry in info)
            {
                candidateNames.Add(entry.Name);
            }

            // Adds only control entries the candidate did not write, avoiding duplicate-name
            // errors from AddValue.
            foreach (SerializationEntry entry in controlInfo)
            {
                if (!candidateNames.Contains(entry.Name))
                {
                    info.AddValue(entry.Name, entry.Value, entry.ObjectType);
                }
            }
        }

        public void Restore(IHistoryState state)
        {
            (Control as IHistoryData)?.Restore(state);
            (Candidate as IHistoryData)?.Restore(state);
        }

        /// <summary>
        /// Returns the control's state with the candidate's state added as a child; nothing is
        /// saved, not even the candidate, when the control has no history data.
        /// </summary>
        public IHistoryState Save()
        {
            if (Control is IHistoryData controlHistoryData)
            {
                var result = controlHistoryData.Save();
                if (Candidate is IHistoryData candidateHistoryData)
                {
                    result.ChildStates.Add(candidateHistoryData.Save());
                }

                return result;
            }

            return null;
        }

        public XElement Run(XElement xelement) =>
            GitHub.Scientist.Science<XElement>(ExperimentName(),
                experiment =>
                {
                    // Shared by the candidate's Try and the comparer, so the comparer can read
                    // what the candidate wrote.
                    var candidateWriter = new EmptyWriter(false);
                    experiment.Compare((element1, element2) =>
                    {
                        // The cheaper XML check runs first; the writer sets are only compared when
                        // the elements already match.
                        if (!CompareXElements(element1, element2))
                        {
                            return false;
                        }

                        // The control's result is the supplied element, so the control is
                        // serialized again here only to collect its manifest names and media
                        // references.
                        var controlWriter = new EmptyWriter(false);
                        Control.CreateXElement(controlWriter, element1.Name);
                        return CompareManifestNames(controlWriter, candidateWriter) &&
                               CompareMediaReferences(controlWriter, candidateWriter);
                    });
                    // The element passed in is returned unchanged; the candidate's output is used
                    // only for comparison.
                    experiment.Use(() => xelement);
                    experiment.Try(() => Candidate.CreateXElement(candidateWriter, xelement.Name));
                });

        /// <summary>
        /// Builds a plain Experiment&lt;T&gt;, whose RemoveKnownDifferences does nothing, so the
        /// whole element is compared.
        /// </summary>
        public static XElement RunExperiment(T control, T candidate, XElement xelement) =>
            new Experiment<T>(control, candidate).Run(xelement);
    }
}
