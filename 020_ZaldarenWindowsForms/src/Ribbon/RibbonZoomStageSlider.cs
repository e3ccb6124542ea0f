/*
 * Links a slider from 0 to 100 to a zoom target through a piecewise linear scale. Slider 0 to 50
 * spans the target's minimum to middle percent, and 50 to 100 spans middle to maximum. Zoom
 * changes from the target move the slider under the updatingvalue guard, so they are not sent
 * back. User moves are debounced by a worker thread that waits until no new value has arrived for
 * 50 ms. It then pushes the percent to the target, posting to the target's UI thread when the
 * target is a control that needs it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Ribbon;

public sealed class RibbonZoomStageSlider : RibbonSlider
{
    private IZoomControl? zoomstage;
    private bool updatingvalue;
    private readonly ZoomWorkerThread thread;

    public IZoomControl? ZoomStage
    {
        get => zoomstage;
        set
        {
            // A new target's min, mid and max percents are copied before the slider is positioned,
            // because GetValue depends on them.
            if (!ReferenceEquals(zoomstage, value))
            {
                if (zoomstage != null)
                {
                    zoomstage.ZoomChanged -= zoomstage_ZoomChanged;
                }
                zoomstage = value;
                if (zoomstage != null)
                {
                    min = zoomstage.MinZoomPercent;
                    mid = zoomstage.MidZoomPercent;
                    max = zoomstage.MaxZoomPercent;
                    SetValue(zoomstage.ZoomPercent);
                    zoomstage.ZoomChanged += zoomstage_ZoomChanged;
                }
            }
        }
    }

    int min = 20, mid = 50, max = 100;

    /// <summary>
    /// With the defaults 20, 50 and 100, a zoom of 35 lies below mid and maps to 50 × 15 / 30 = 25,
    /// while 75 maps to 50 + 50 × 25 / 50 = 75. Results are clamped to 0..Maximum.
    /// </summary>
    private int GetValue(float zoomPercent)
    {
        float start = min, end = mid;
        float baseVal = 0;
        if (zoomPercent >= mid)
        {
            start = mid;
            end = max;
            baseVal = 50;
        }

        zoomPercent -= start;

        float val = 50 * (zoomPercent / (end - start));

        if (baseVal + val < 0)
        {
            return 0;
        }
        else if (baseVal + val > Maximum)
        {
            return Maximum;
        }
        else
        {
            return (int)Math.Round(baseVal + val);
        }
    }

    /// <summary>
    /// Inverse of GetValue, without clamping: with the defaults, value 25 gives 20 + 30 × 0.5 = 35,
    /// and value 75 gives 50 + 50 × 0.5 = 75.
    /// </summary>
    private float GetPercent(int value)
    {
        float start = min, end = mid;
        int baseVal = 0;
        if (value >= 50)
        {
            start = mid;
            end = max;
            baseVal = 50;
        }

        value -= baseVal;

        float val = value / 50.0f;
        val = (end - start) * val;
        val += start;

        return val;
    }

    protected override void ZoomOut()
    {
        if (ZoomStage != null)
        {
            // Drops to the next lower multiple of ten: 75 gives ceiling(6.5) × 10 = 70, and 70
            // gives 60.
            ZoomStage.ZoomPercent = (int)Math.Ceiling((ZoomStage!.ZoomPercent - 10) / 10f) * 10;
        }
    }

    protected override void ZoomIn()
    {
        if (ZoomStage != null)
        {
            // Rises to the next higher multiple of ten by truncation: 75 gives 8 × 10 = 80, and 70
            // gives 80.
            ZoomStage.ZoomPercent = (int)((ZoomStage!.ZoomPercent + 10) / 10f) * 10;
        }
    }

    public RibbonZoomStageSlider()
    {
        thread = new ZoomWorkerThread(this);
        this.Minimum = 0;
        this.Maximum = 100;
        this.SmallChange = 0;
    }

    private void SetValue(float zoomPercent)
    {
        // Marks the change as coming from the target, so OnValueChanged neither snaps nor queues a
        // zoom update.
        updatingvalue = true;

        try
        {
            this.Value = GetValue(zoomPercent);
        }
        finally
        {
            updatingvalue = false;
        }
    }

    private void zoomstage_ZoomChanged(object? sender, EventArgs e)
    {
        SetValue(zoomstage!.ZoomPercent);
    }

    protected override void OnValueChanged(EventArgs e)
    {
        if (updatingvalue)
        {
            return;
        }
        //we force a jump at the middle
        if (draggingslider && 45 < this.Value && this.Value < 55)
        {
            // While dragging, values 46 through 54 snap to 50; the guard makes the nested
            // OnValueChanged from this assignment return at once.
            updatingvalue = true;
            try
            {
                this.Value = 50;
            }
            finally
            {
                updatingvalue = false;
            }
        }
        base.OnValueChanged(e);

        if (zoomstage != null && !updatingvalue)
        {
            thread.Invoke();
        }
    }

    internal sealed class ZoomWorkerThread
    {
        private Thread? thread;
        private volatile bool zoomupdated;
        // ReSharper disable once MemberHidesStaticFromOuterClass
        private readonly RibbonZoomStageSlider slider;

        public object SyncRoot
        {
            [SuppressMessage("Microsoft.Usage", "CA2302:FlagServiceProviders")]
            [SuppressMessage("Microsoft.Security", "CA2103:ReviewImperativeSecurity")]
            get
            {
                object syncRoot = _syncRoot;
                if (syncRoot != null)
                    return syncRoot;
                // When callers race, only the first one installs its object and the others read
                // that winner.
                Interlocked.CompareExchange(ref _syncRoot, new object(), (object)null);
                return _syncRoot;
            }
        }
        [NonSerialized]
        private object _syncRoot;

        public void Invoke()
        {
            lock (SyncRoot!)
            {
                // A missing or finished worker is replaced; a live worker only gets the flag,
                // which extends its wait.
                if (thread == null || !thread!.IsAlive)
                {
                    ThreadStart threadstart = Run;
                    thread = new Thread(threadstart);
                    thread!.Start();
                }
                else
                {
                    zoomupdated = true;
                }
            }
        }

        private delegate void SetZoomPercentDelegate(float zoomPercent);

        private void Run()
        {
            // Sleeps in 50 ms rounds until a round passes with no new flag, so a drag produces one
            // zoom update after it pauses.
            do
            {
                zoomupdated = false;
                Thread.Sleep(50);
            } while (zoomupdated);

            lock (SyncRoot)
            {
                if (slider.ZoomStage != null)
                {
                    this.SetZoomPercent(slider.GetPercent(slider.Value));
                }
                // Cleared under the same lock that Invoke takes, so any later change starts a
                // fresh worker.
                thread = null;
            }
        }

        private void SetZoomPercent(float zoomPercent)
        {
            if (slider != null && slider.ZoomStage != null)
            {
                Control? control = slider.ZoomStage as Control;
                // Off the UI thread the call is posted to the target's thread, and the posted call
                // reads the slider's current value again instead of the passed percent.
                if (control != null && control.InvokeRequired)
                {
                    control.BeginInvoke(
                        new SetZoomPercentDelegate(this.SetZoomPercent),
                        new object[] { zoomPercent });
                }
                else if (slider.ZoomStage != null)
                {
                    slider.ZoomStage.ZoomPercent = slider.GetPercent(slider.Value);
                }
            }
        }

        public ZoomWorkerThread(RibbonZoomStageSlider slider)
        {
            this.slider = slider;
            this.zoomupdated = false;
        }
    }
}
