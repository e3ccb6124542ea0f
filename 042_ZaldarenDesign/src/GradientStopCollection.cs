/*
 * Keeps a history-tracked list of two to ten gradient stops, reports edits to its owning gradient
 * and records undo entries. OnChange records history only while the gradient's appearance has a
 * callback. OnChangeComplete forwards a change to the gradient unless an update is in progress. A
 * copy counter silences gradient notifications and history during the bulk replacements in
 * CopyFrom and ResetToDefaultStops. A list left with fewer than two stops after copying or binary
 * deserialization is refilled with a three-stop default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;

using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Commands;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design;

[Serializable]
public sealed class GradientStopCollection : HistoryCollectionBase<IGradientStop>, IGradientStops
{
	/// <summary>A gradient has from two to ten stops.</summary>
	private const int MinLength = 2;
	private const int MaxLength = 10;

	public GradientStopCollection()
	{ }

	public GradientStopCollection(IGradient gradient)
	{
		this.gradient = gradient;
	}

	public GradientStopCollection(GradientStopCollection other, CopyOptions copyOptions)
		: base(other, copyOptions)
	{
	}

	public GradientStopCollection(XElement xelement, IXContext context)
		: base(xelement, context)
	{
	}

	private IGradient gradient;
	public IGradient Gradient
	{
		get
		{
			return gradient;
		}
		set
		{
			gradient = value;
		}
	}

	public void Change(bool restore = false)
	{
		// Nothing is forwarded during BeginUpdate, during a copy, or while no gradient is
		// attached; Restore passes true after rolling back history.
		if (!IsUpdating && !IsCopying && Gradient != null)
		{
			Gradient.Change(restore);
		}
	}

	protected override void OnChangeComplete(CollectionChangeReason reason, IGradientStop value)
	{
		base.OnChangeComplete(reason, value);
		if (!IsUpdating)
			Change();
	}

	protected override bool CanAdd(IGradientStop item)
	{
		// Adds are refused once ten stops are present, and removals are refused at two.
		return base.CanAdd(item) && Count < MaxLength;
	}

	protected override bool CanRemove(IGradientStop item)
	{
		return base.CanRemove(item) && Count > MinLength;
	}

	public override string UndoActionName
	{
		get
		{
			if (Gradient.EffectType != EffectType.Line)
			{
				return Properties.Resources.FillEffects;
			}
			return Properties.Resources.LineStyle;
		}
	}

	private void AddHistory()
	{
		// Each change is registered as its own undo group, named for the fill or line context.
		using (IUndoGroup undoGroup = UndoManager.BeginUndoGrouping(UndoActionName))
		{
			undoGroup.Add(this);
		}
	}

	protected override void OnChange(CollectionChangeReason reason, IGradientStop value)
	{
		//if gradient.appearance does not have a callback, it is not attached
		if (Gradient?.Appearance?.Callback != null)
		{
			base.OnChange(reason, value);
			if (Gradient != null && !IsCopying)
				AddHistory();
		}
	}

	protected override IGradientStop CreateChildItem(XElement xelement, IXContext context)
	{
		return new GradientStop(xelement, context);
	}

	#region Methods

	public void Add(int position, ThemeColor color)
	{
		Add(new GradientStop(position, color));
	}

	public IGradientStop InsertAfter(IGradientStop anchor, int position, ThemeColor color)
	{
		GradientStop gradientStop = new GradientStop(position, color);
		base.InsertAfter(anchor, gradientStop);
		return gradientStop;
	}
	#endregion

	int _copycount = 0;
	public void BeginCopy()
	{
		Interlocked.Increment(ref _copycount);
	}

	public void EndCopy()
	{
		// An unbalanced EndCopy would drive the counter negative, so it is clamped back to zero.
		if (Interlocked.Decrement(ref _copycount) < 0)
		{
			_copycount = 0;
			return;
		}
	}

	private bool IsCopying => _copycount > 0;

	internal void CopyFrom(IGradientStops stops)
	{
		BeginCopy();
		try
		{
			this.BeginUpdate();
			try
			{
				// Clearing and refilling happen under one write lock. Each source stop is rebuilt
				// from its position and color, and stops past the tenth are dropped by CanAdd.
				using (this.WriteLock)
				{
					ClearFromWriteLock();
					foreach (IGradientStop stop in stops.AsReadOnly())
					{
						GradientStop item = new GradientStop(stop);
						if (CanAdd(item))
						{
							AddFromWriteLock(item);
							item.SetOwnerInternal(this);
							item.NotifyAdded();
						}
					}
				}
				// Runs after the lock is released, so a source with fewer than two stops ends up
				// replaced by the default set.
				EnsureMinimumStops();
			}
			finally
			{
				this.EndUpdate();
			}
		}
		finally
		{
			EndCopy();
		}
	}

	public void EnsureMinimumStops()
	{
		if (Count < MinLength)
		{
			ResetToDefaultStops();
		}
	}

	public void ResetToDefaultStops()
	{
		// Undo registration is switched off, and the copy counter suppresses gradient
		// notifications and history, so restoring defaults leaves no history entry.
		using (UndoManager?.DisableUndoRegistration())
		{
			BeginCopy();
			try
			{
				this.BeginUpdate();
				try
				{
					this.Clear();

					// Builds three Light1-based stops at 0, 50 and 100 percent that differ only in
					// their tint values.
					ThemeColor clr1 = ThemeColor.FromTheme(Zaldaren.Enums.ThemeColorType.Light1);
					clr1.AddElementWithValue("tint", 66000);
					clr1.AddElementWithValue("satMod", 160000);
					Add(new GradientStop(0, clr1));

					ThemeColor clr2 = ThemeColor.FromTheme(Zaldaren.Enums.ThemeColorType.Light1);
					clr2.AddElementWithValue("tint", 44500);
					clr2.AddElementWithValue("satMod", 160000);
					Add(new GradientStop(50, clr2));

					ThemeColor clr5 = ThemeColor.FromTheme(Zaldaren.Enums.ThemeColorType.Light1);
					clr5.AddElementWithValue("tint", 23500);
					clr5.AddElementWithValue("satMod", 160000);
					Add(new GradientStop(100, clr5));
				}
				finally
				{
					this.EndUpdate();
				}
			}
			finally
			{
				EndCopy();
			}
		}
	}

	public override void OnDeserialization(object sender)
	{
		base.OnDeserialization(sender);

		EnsureMinimumStops();
	}

	public override bool Equals(object obj)
	{
		IGradientStops gs = obj as IGradientStops;

		if (gs != null)
		{
			if (ReferenceEquals(this, obj))
				return true;

			// The comparison is ordered, so the same stops in a different order are unequal. The
			// hash XORs the count and each stop's hash, so equal collections still hash alike.
			var stopsR1 = gs.AsReadOnly();
			var stopsR2 = AsReadOnly();

			if (stopsR1.Count == stopsR2.Count)
			{
				for (int i = 0; i < stopsR2.Count; i++)
				{
					if (!stopsR1[i].Equals(stopsR2[i]))
					{
						return false;
					}
				}

				return true;
			}
		}

		return false;
	}

	public override int GetHashCode()
	{
		var stops = AsReadOnly();
		var hashcode = stops.Count.GetHashCode();
		return stops.Aggregate(hashcode, (current, stop) => current ^ stop.GetHashCode());
	}


	#region .Net 3.5-2.0
	[Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
	internal GradientStopCollection(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}

	public override IHistoryState Save()
	{
		// When the gradient's appearance is not the one on the parent slide, the slide's whole
		// appearance is saved instead of just this list.
		ISlideBase parent = Gradient?.Appearance?.Callback as ISlideBase;
		if (parent?.Appearance != null)
		{
			//don't want to store the appearance attached to player if it hasn't changed
			if (!parent.Appearance.Equals(Gradient?.Appearance))
			{
				return ((IHistoryData)parent.Appearance).Save();
			}
		}
		return base.Save();
	}

	[Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
	public override void Restore(IHistoryState state)
	{
		ISlideBase parent = Gradient?.Appearance?.Callback as ISlideBase;
		// Mirrors Save: state taken from the slide's appearance is restored there, and the
		// gradient is then notified with restore set to true.
		if (parent?.Appearance != null)
		{
			if (!parent.Appearance.Equals(Gradient?.Appearance))
			{
				((IHistoryData)parent.Appearance).Restore(state);
				Change(true);
				return;
			}
		}
		base.Restore(state);

		Change(true);
	}
	#endregion
}
