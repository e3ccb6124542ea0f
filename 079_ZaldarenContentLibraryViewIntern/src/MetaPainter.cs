/*
 * Paints the download-status indicators for meta items: locked, downloadable, queued, progress,
 * completed and error. It keeps a per-item state with the time that state was entered, and uses
 * those times to drive short animations. Calls from the paint methods advance the state as frames
 * are drawn: queued, then downloading, then completing, then removed once the completed indicator
 * has faded out. While any item is in an animating state, a 16 ms UI timer keeps calling the
 * invalidate action so frames continue without mouse input.
 */
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Zaldaren.ContentLibrary.View.Internal
{
	internal sealed class MetaPainter<T> : IMetaItemPainter<T>
	{
		private enum PaintState
		{
			Errored,
			Queued,
			Downloading,
			Completing
		}

		private sealed class PaintStateTransition
		{
			public PaintState State { get; }

			public DateTime Time { get; private set; }

			public PaintStateTransition( PaintState state )
			{
				State = state;
				Time = DateTime.Now;
			}

			/// <summary>
			/// Returns the same instance when the state is unchanged, so Time keeps the moment the
			/// state was first entered. A real change creates a new instance with the current time.
			/// </summary>
			public PaintStateTransition SetState( PaintState newState )
			{
				if ( State != newState )
				{
					return new PaintStateTransition( newState );
				}

				return this;
			}

			public static PaintStateTransition StaticErroredState()
			{
				// MinValue makes the error look infinitely old. It therefore never counts as
				// animating, and the error indicator shows at once instead of the short queued
				// phase.
				return new PaintStateTransition( PaintState.Errored ) { Time = DateTime.MinValue };
			}
		}

		private sealed class PaintStateTransitions
		{
			private const int AnimationTickRate = 16;

			private Timer animationTimer;

			private readonly Action invalidateAction;

			private bool IsAnimating
			{
				// An item keeps the timer running while queued, downloading or completing, or for
				// 0.5 s after it entered the errored state.
				get { return metaStates.Any( metaState => animatingStates.Contains( metaState.Value.State ) || ( metaState.Value.State == PaintState.Errored && DateTime.Now - metaState.Value.Time < TimeSpan.FromSeconds( 0.5 ))); }
			}

			private readonly Dictionary<IMetaItem<T>, PaintStateTransition> metaStates = new Dictionary<IMetaItem<T>, PaintStateTransition>();

			private readonly List<PaintState> animatingStates = new List<PaintState>
			{
				PaintState.Queued,
				PaintState.Downloading,
				PaintState.Completing
			};

			public PaintStateTransitions( Action invalidateAction )
			{
				this.invalidateAction = invalidateAction;
			}

			public DateTime SetQueued( IMetaItem<T> meta )
			{
				return SetState( meta, PaintState.Queued );
			}

			public DateTime SetDownloading( IMetaItem<T> meta )
			{
				return SetState( meta, PaintState.Downloading );
			}

			public DateTime SetCompleting( IMetaItem<T> meta )
			{
				return SetState( meta, PaintState.Completing );
			}

			public DateTime SetErrored( IMetaItem<T> meta )
			{
				return SetState( meta, PaintState.Errored );
			}

			public void SetStaticErrored( IMetaItem<T> meta )
			{
				// Overwrites any earlier state unconditionally, unlike SetState, so the MinValue
				// time always takes effect.
				metaStates[meta] = PaintStateTransition.StaticErroredState();

				ToggleAnimationTimer();
			}

			public void SetCompleted( IMetaItem<T> metaItem )
			{
				// Removing the entry returns the item to having no state, so later available-item
				// paints draw nothing for it.
				metaStates.Remove( metaItem );

				ToggleAnimationTimer();
			}

			public DateTime? GetQueuedTime( IMetaItem<T> meta )
			{
				return GetTime( meta, PaintState.Queued );
			}

			public DateTime? GetDownloadingTime( IMetaItem<T> meta )
			{
				return GetTime( meta, PaintState.Downloading );
			}

			public DateTime? GetCompletingTime( IMetaItem<T> meta )
			{
				return GetTime( meta, PaintState.Completing );
			}

			public DateTime? GetErroredTime( IMetaItem<T> meta )
			{
				return GetTime( meta, PaintState.Errored );
			}

			private DateTime SetState( IMetaItem<T> meta, PaintState state )
			{
				if ( !metaStates.ContainsKey( meta ) )
				{
					metaStates[meta] = new PaintStateTransition( state );
				}
				else
				{
					metaStates[meta] = metaStates[meta].SetState( state );
				}

				ToggleAnimationTimer();

				// Returns the entry time of the current state, not the time of this call, unless
				// the state just changed.
				return metaStates[meta].Time;
			}

			private DateTime? GetTime( IMetaItem<T> meta, PaintState state )
			{
				if ( !metaStates.ContainsKey( meta ) || metaStates[meta].State != state )
				{
					return null;
				}
				return metaStates[meta].Time;
			}

			private void ToggleAnimationTimer()
			{
				// Called after every state change, so the timer exists exactly while IsAnimating
				// was true at the last change. 1000 / 16 gives about 62 ticks per second.
				if ( animationTimer == null && IsAnimating )
				{
					StartAnimationTimer( AnimationTickRate );
				}
				else if ( animationTimer != null && !IsAnimating )
				{
					StopAnimationTimer();
				}
			}

			private void StartAnimationTimer( int intervalMs )
			{
				if ( animationTimer != null )
				{
					return;
				}

				animationTimer = new Timer { Interval = intervalMs };
				animationTimer.Tick += ( sender, args ) => invalidateAction();
				animationTimer.Start();
			}

			private void StopAnimationTimer()
			{
				if ( animationTimer == null )
				{
					return;
				}

				animationTimer.Stop();
				// The timer is disposed and cleared, so a later start creates a fresh one.
				animationTimer.Dispose();
				animationTimer = null;
			}
		}

		/// <summary>
		/// All times are in seconds. The completed indicator stays fully opaque until about 0.9 s,
		/// then fades out by 1.5 s.
		/// </summary>
		private const float AnimationTimeSpan = 1.5f;
		private const float AnimationFadeBeginTime = 0.90000004f;
		private const float MinimumQueuedDisplayTime = 0.5f;

		private readonly IMetroColorTable colorTable;
		
		private readonly PaintStateTransitions paintStateTransitions;

		public MetaPainter( IMetroColorTable colorTable, Action invalidateAction )
		{
			this.colorTable = colorTable;

			paintStateTransitions = new PaintStateTransitions( invalidateAction );
		}

		public void PaintAvailable( Graphics graphics, RectangleF bounds, IMetaItem<T> metaItem )
		{
			// An item that was downloading moves to completing on its first available paint. An
			// item already available with no recorded download gets no indicator at all.
			var completingTime = paintStateTransitions.GetCompletingTime( metaItem );
			if ( completingTime == null )
			{
				var downloadingTime = paintStateTransitions.GetDownloadingTime( metaItem );
				if ( downloadingTime != null )
				{
					completingTime = paintStateTransitions.SetCompleting( metaItem );

					PaintCompleted( graphics, bounds, metaItem, completingTime );
					return;
				}
			}

			if ( completingTime == null )
			{
				return;
			}

			PaintCompleted( graphics, bounds, metaItem, completingTime );
		}

		public void PaintUnavailable( Graphics graphics, RectangleF bounds, Point mousePosition, Rectangle indicatorBounds )
		{
			if ( bounds.Contains( mousePosition ) )
			{
				Indicator.PaintDownloadHover( graphics, bounds, colorTable, IsMouseOverDownloadIndicator( mousePosition, bounds ) );
			}
			else
			{
				Indicator.PaintDownload( graphics, indicatorBounds, colorTable );
			}
		}

		public void PaintDownloading( Graphics graphics, RectangleF bounds, int progressPercent, IMetaItem<T> metaItem )
		{
			var queuedTime = paintStateTransitions.GetQueuedTime( metaItem );
			// Any positive progress moves the item from queued to downloading, and that state's
			// time is kept on later frames. Zero progress shows the queued animation from its
			// first recorded time.
			if ( progressPercent > 0 )
			{
				paintStateTransitions.SetDownloading( metaItem );

				Indicator.PaintProgress( graphics, bounds, colorTable, progressPercent );
			}
			else
			{
				if ( queuedTime == null )
				{
					queuedTime = paintStateTransitions.SetQueued( metaItem );
					Indicator.PaintQueued( graphics, bounds, colorTable, queuedTime );
				}
				else
				{
					Indicator.PaintQueued( graphics, bounds, colorTable, queuedTime );
				}
			}
		}

		public void PaintLocked( Graphics graphics, RectangleF bounds, Point mousePosition, Rectangle indicatorBounds )
		{
			// Only the indicator rectangle and the two colours are used; the hover arguments play
			// no part.
			Indicator.PaintLocked( graphics, indicatorBounds, colorTable.BaseColor, colorTable.PadlockColor );
		}

		public void PaintError( Graphics graphics, RectangleF bounds, Point mousePosition, IMetaItem<T> metaItem )
		{
			var erroredTime = paintStateTransitions.GetErroredTime( metaItem );
			// On the first error paint, an item that was downloading shows the error right away
			// through the static state. Any other item only has its error time recorded, with
			// nothing drawn this frame; the next frames under 0.5 s show the queued animation, and
			// later frames show the error.
			if ( erroredTime == null)
			{
				var downloadingTime = paintStateTransitions.GetDownloadingTime( metaItem );
				if ( downloadingTime != null )
				{
					paintStateTransitions.SetStaticErrored( metaItem );

					PaintError( graphics, bounds, mousePosition );
				}
				else
				{
					paintStateTransitions.SetErrored( metaItem );
				}

			}
			else if ( ( DateTime.Now - erroredTime.Value ).TotalSeconds < MinimumQueuedDisplayTime )
			{
				Indicator.PaintQueued( graphics, bounds, colorTable, erroredTime );
			}
			else
			{
				PaintError( graphics, bounds, mousePosition );
			}
		}

		public bool IsHover( Point mousePosition, RectangleF bounds )
		{
			return bounds.Contains( mousePosition );
		}

		public bool IsMouseOverDownloadIndicator( Point mousePosition, RectangleF bounds )
		{
			return Indicator.IsMouseOverDownloadIndicator( mousePosition, bounds );
		}

		private void PaintCompleted( Graphics graphics, RectangleF bounds, IMetaItem<T> metaItem, DateTime? completingTime )
		{
			float alpha = 1;

			// For example, at 1.2 s the alpha is 1 - (1.2 - 0.9) / (1.5 - 0.9) = 0.5. Math.Min
			// caps the fraction at 1, so the alpha never goes below 0.
			var secondsElapsed = ( DateTime.Now - completingTime.Value ).TotalSeconds;
			if ( secondsElapsed >= AnimationFadeBeginTime )
			{
				alpha = (float) ( 1 - Math.Min( 1, ( secondsElapsed - AnimationFadeBeginTime ) / ( AnimationTimeSpan - AnimationFadeBeginTime ) ) );

				if ( alpha <= 0f )
				{
					// Reaching zero alpha ends the item's state, and the timer stops if nothing
					// else is animating.
					paintStateTransitions.SetCompleted( metaItem );
				}
			}

			Indicator.PaintCompleted( graphics, bounds, colorTable, alpha );
		}

		private void PaintError( Graphics graphics, RectangleF bounds, Point mousePosition )
		{
			var isHover = IsHover( mousePosition, bounds );
			var isMouseOverErrorIndicator = isHover && IsMouseOverErrorIndicator( mousePosition, bounds );
			// The hover look replaces the error mark only while the mouse is inside the error
			// indicator's circle. Anywhere else in the bounds, the error indicator is drawn.
			if ( isHover && isMouseOverErrorIndicator )
			{
				Indicator.PaintDownloadHover( graphics, bounds, colorTable, IsMouseOverDownloadIndicator( mousePosition, bounds ) );
			}
			else
			{
				Indicator.PaintDownloadError( graphics, bounds, colorTable );
			}
		}

		private static bool IsMouseOverErrorIndicator( Point mousePosition, RectangleF bounds )
		{
			return IsInsideCircle( mousePosition, Indicator.CalculateFailureIndicatorRectangle( bounds ).Item1 );
		}

		private static bool IsInsideCircle( Point mousePosition, Rectangle indicatorRectangle )
		{
			var indicatorCenter = indicatorRectangle.Center();
			// Compares squared distances, so no square root is needed. For a 20 px indicator
			// centred at (10,10), the point (16,18) gives 36 + 64 = 100, which is at most 10², so
			// it counts as inside.
			return Math.Pow( mousePosition.X - indicatorCenter.X, 2 ) + Math.Pow( mousePosition.Y - indicatorCenter.Y, 2 ) <= Math.Pow( indicatorRectangle.Width / 2f, 2 );
		}
	}
}
