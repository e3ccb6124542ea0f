/*
 * Presents two gradient stop collections, Control and Candidate, as one IGradientStops list.
 * Queries such as Count, Contains, IndexOf and Remove go through RunExperiment with Control as the
 * Use side and Candidate as the Try side. Plain mutations are applied to Control and then
 * Candidate with identical arguments. Reads that hand out stops wrap the pair found at the same
 * index in a new GradientStopExperiment, so both lists are expected to keep the same order and
 * length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    internal sealed class GradientStopsExperiment : Experiment<IGradientStops>, IGradientStops
    {
        public GradientStopsExperiment(IGradient gradient, Func<IGradientStops> oldGradientStops, Func<IGradientStops> newGradientStops) : base(oldGradientStops, newGradientStops)
        {
            // Gradient is set only here and has no setter; it is not forwarded to either wrapped
            // collection.
            this.Gradient = gradient;
        }

        public IEnumerator<IGradientStop> GetEnumerator()
        {
            // Enumerates a list built at call time, so an Add or Remove made during a loop does
            // not disturb that loop.
            return AsReadOnly().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(IGradientStop item)
        {
            Control.Add(item);
            Candidate.Add(item);
        }

        public void Clear()
        {
            Control.Clear();
            Candidate.Clear();
        }

        public bool Contains(IGradientStop item)
        {
            return RunExperiment(experiment =>
            {
                experiment.Use(() => Control.Contains(item));
                experiment.Try(() => Candidate.Contains(item));
            }
            );
        }

        public void CopyTo(IGradientStop[] array, int arrayIndex)
        {
            AsReadOnly().ToList().CopyTo(array, arrayIndex);
        }

        public bool Remove(IGradientStop item)
        {
            return RunExperiment(experiment =>
            {
                // The removal happens inside the delegates, so each list changes only when
                // RunExperiment invokes that list's delegate.
                experiment.Use(() => Control.Remove(item));
                experiment.Try(() => Candidate.Remove(item));
            }
            );
        }

        public int Count
        {
            get
            {
                return RunExperiment(experiment =>
                {
                    experiment.Use(() => Control.Count);
                    experiment.Try(() => Candidate.Count);
                }
                );
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return RunExperiment(experiment =>
                {
                    experiment.Use(() => Control.IsReadOnly);
                    experiment.Try(() => Candidate.IsReadOnly);
                }
                );
            }
        }

        public int IndexOf(IGradientStop item)
        {
            return RunExperiment(experiment =>
            {
                experiment.Use(() => Control.IndexOf(item));
                experiment.Try(() => Candidate.IndexOf(item));
            }
            );
        }

        public void Insert(int index, IGradientStop item)
        {
            Control.Insert(index, item);
            Candidate.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            Control.RemoveAt(index);
            Candidate.RemoveAt(index);
        }

        public IGradientStop this[int index]
        {
            get
            {
                // Each read builds a fresh wrapper, so two reads of one index give different
                // objects; Equals still compares them by their wrapped stops.
                return new GradientStopExperiment(Control[index], Candidate[index]);
            }
            set
            {
                Control[index] = value;
                Candidate[index] = value;
            }
        }

        public IGradient Gradient { get;  }

        public IReadOnlyList<IGradientStop> AsReadOnly()
        {
            var all = Control.AsReadOnly();
            var candidateStops = Candidate.AsReadOnly();
            // Control decides the length: with 3 Control stops the result has 3 wrappers, each
            // pairing item i of both lists, and any extra Candidate stops are ignored. ToList
            // makes the result a snapshot.
            return all.Select((t,i) => new GradientStopExperiment(t, candidateStops[i])).Cast<IGradientStop>().ToList();
        }

        public void Add(int position, ThemeColor color)
        {
            Control.Add(position, color);
            Candidate.Add(position, color);
        }

        public IGradientStop Insert(int index, int position, ThemeColor color)
        {
            // Inserts into each list and wraps the two stops they return, in the same way as the
            // indexer.
            return new GradientStopExperiment(Control.Insert(index, position, color), Candidate.Insert(index, position, color));
        }

        public void Change(bool restore = false)
        {
            Control.Change(restore);
            Candidate.Change(restore);
        }
    }
}
