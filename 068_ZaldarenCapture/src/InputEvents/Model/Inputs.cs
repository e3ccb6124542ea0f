using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Capture.InputEvents.Interfaces;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.InputEvents.Model;

/// <summary>
/// The recorded events of a recording, oldest first.
/// </summary>
[Serializable]
public sealed class Inputs : IInputs
{
    private readonly object sync = new();
    private List<IInputEvent> items = new();

    public Inputs()
    {
    }

    public Inputs(Inputs other, CopyOptions copyOptions)
    {
        lock (other.sync)
        {
            items = other.items.Select(item => (IInputEvent)item.Clone()).ToList();
        }
    }

    public Inputs(XElement xelement)
    {
        items = xelement.Elements("ie").Select(element => (IInputEvent)new InputEvent(element)).ToList();
    }

    public XElement CreateXElement(XName name)
    {
        lock (sync)
        {
            return new XElement(name, items.OfType<InputEvent>().Select(item => item.CreateXElement("ie")));
        }
    }

    public int Count
    {
        get
        {
            lock (sync)
            {
                return items.Count;
            }
        }
    }

    public IInputEvent CreateInputEvent() => new InputEvent();

    public void AddInput(IInputEvent input)
    {
        lock (sync)
        {
            items.Add(input);
        }
    }

    public IInputEvent Peek()
    {
        lock (sync)
        {
            return items.Count == 0 ? null : items[0];
        }
    }

    public IInputEvent Dequeue()
    {
        lock (sync)
        {
            var input = items[0];
            items.RemoveAt(0);
            return input;
        }
    }

    /// <summary>
    /// Puts the events in the order they were caught; the queue thread may have made them out of it.
    /// </summary>
    public void SortOnIndex()
    {
        lock (sync)
        {
            items = items.OrderBy(item => item.Index).ToList();
        }
    }

    public object Clone() => new Inputs(this, CopyOptions.None);

    internal IEnumerable<IInputEvent> Snapshot()
    {
        lock (sync)
        {
            return items.ToList();
        }
    }
}
