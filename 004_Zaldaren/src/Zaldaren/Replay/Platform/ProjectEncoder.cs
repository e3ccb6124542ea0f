/*
 * Starts project encoding asynchronously. Each request builds a Job from the encoder's device
 * options, composition factory and project plus the caller's parameters, queues the job's Invoke
 * on a worker thread, and returns the job at once so the caller can observe it while it runs.
 * Disposing the encoder disposes that worker, so calls that queue work should happen before
 * Dispose.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Encoder;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Threading;
using IEncoderParameters = Zaldaren.Replay.Model.Media.Encoder.IEncoderParameters;

namespace Zaldaren.Replay.Platform
{
    internal class ProjectEncoder : IProjectEncoder
    {
        private readonly DeviceOptions deviceOptions;
        private readonly ICompositionFactory compositionFactory;
        private readonly IProject project;
        private readonly WorkerThread asyncWorker;

        /// <summary>
        /// The job is returned before it runs; its progress and result must be read from the
        /// returned IJob, not from this call.
        /// </summary>
        public virtual IJob CreateEncoderJob(IEncoderParameters parameters)
        {
            Job job = new Job(deviceOptions, compositionFactory, project, parameters);

            asyncWorker.Enqueue(new MethodInvoker(job.Invoke));

            return job;
        }

        /// <summary>
        /// Only the disposing path touches the worker; a finalizer call with false leaves it alone.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
	            asyncWorker.Dispose();
            }
        }

	    public void Dispose()
	    {
		    Dispose(true);
		    System.GC.SuppressFinalize(this);
	    }

	    #region Job class

	    /// <summary>
	    /// Captures the inputs an encode needs at creation time, so a queued job keeps the project
	    /// it was created with.
	    /// </summary>
	    private class Job : EncoderJobBase
	    {
		    private readonly DeviceOptions deviceOptions;
		    private readonly ICompositionFactory compositionFactory;
		    private readonly IProject project;

		    public Job(DeviceOptions deviceOptions, ICompositionFactory compositionFactory, IProject project, IEncoderParameters parameters)
			    : base(parameters)
		    {
			    this.deviceOptions = deviceOptions;
			    this.compositionFactory = compositionFactory;
			    this.project = project;
		    }

		    /// <summary>
		    /// Both branches forward the flag unchanged to EncoderJobBase, which owns all cleanup.
		    /// </summary>
		    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		    {
			    if (disposing)
			    {
				    base.Dispose(true);
			    }
			    else
			    {
				    base.Dispose(false);
			    }
		    }
	    }

	    #endregion
    }
}
