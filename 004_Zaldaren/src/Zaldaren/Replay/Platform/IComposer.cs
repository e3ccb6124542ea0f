/*
 * Defines a playback and encoding surface for a project. Load supplies the project. Play and Pause
 * drive playback, Position seeks, Resize adapts the output to a new size, and encoder jobs come
 * from CreateEncoderJob. Four events report presentation, position, rendered-frame and play-state
 * changes to listeners.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Media.Encoder;
using Zaldaren.Replay.Model.Project;
using Zaldaren.Replay.Model.Threading;
using IEncoderParameters = Zaldaren.Replay.Model.Media.Encoder.IEncoderParameters;

namespace Zaldaren.Replay.Platform
{
	public interface IComposer : IProjectEncoder, IDisposable
	{
		RationalTime FrameDuration { get; }
		TimeSpan Duration { get; }
		Zaldaren.Drawing.AspectRatio AspectRatio { get; }
		/// <summary>
		/// Settable, so assigning a value seeks playback to that time.
		/// </summary>
		TimeSpan Position { get; set; }
		double AudioGain { get; set; }

		void Play();
		void Pause();
		/// <summary>
		/// U1 marshals the flag as a single byte across the native boundary.
		/// </summary>
		bool	IsPlaying { [return: MarshalAs(UnmanagedType.U1)] get; }
		void	Refresh();
		void	Resize(System.Drawing.Size newSize);

		void	Load(IProject project);

		IJob	CreateEncoderJob(IEncoderParameters parameters);

		event EventHandler<ComposerPresentationEventArgs> PresentationChanged;
		event EventHandler<ComposerStateEventArgs> PositionChanged;
		event EventHandler<ComposerStateEventArgs> FrameRendered;
		event EventHandler<ComposerStateEventArgs> PlayStateChanged;
    }
}
