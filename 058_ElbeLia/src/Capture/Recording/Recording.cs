using System.Windows.Forms;
using Zaldaren.History;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.XPath;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Capture.Actions.Interfaces;
using ElbeLia.Capture.Interfaces;
using Zaldaren.Threading;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Forms;
using GitHub.Internals;
using IRecordingBase = Zaldaren.Capture.Recording.IRecordingBase;
using IFlashbackEditor = Zaldaren.Capture.Recording.IFlashbackEditor;
using ProgressCancelEventHandler = Zaldaren.Capture.Recording.ProgressCancelEventHandler;
using ScreenRecorder = Zaldaren.Capture.Recording.ScreenRecorder;
using NewRecording = ElbeLia.DataModel.Capture.Recording.Recording;

namespace ElbeLia.Capture.Recording
{
        // ReSharper disable once InheritdocConsiderUsage
    /// <summary>
    ///     Represents a screen recording, this object holds all the mouse and keyboard
    ///     <see cref="global::ElbeLia.Capture.InputEvents.Interfaces.IInputEvent">inputs</see> that occured during the screen recording
    /// </summary>
    [Serializable]
    public sealed class Recording : 
        Experiment<IRecording>,
        global::ElbeLia.Capture.Interfaces.IRecording
    {
        #region ICloneable Members

        /// <summary>
        /// Creates a copy of the recording.
        /// </summary>
        public object Clone()
        {
            // Clones are compared through their serialized XML, not by reference.
            return this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Compare((a, b) => CompareXElementCreators((IXElementCreator)a, (IXElementCreator)b));
                                              experiment.Use(() => ((ICloneable)Control).Clone());
                                              experiment.Try(() => ((ICloneable)Candidate).Clone());
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Clone");

        }

        #endregion

        #region IXSerializable Members

        /// <summary>
        ///     This method is called at design time when the object is being deserialized from 
        ///     xml and allows the object a chance to perform additional custom deserialization after
        ///     the built in design time deserialization has taken place.
        /// </summary>
        /// <param name="element">The <see cref="XElement"/> to read information from.</param>
        /// <param name="context">The <see cref="IXContext"/> to use when reading data from the <see cref="XElement"/>.</param>
        public void ReadXElement(XElement element, IXContext context)
        {
            ((IXSerializable)Control).ReadXElement(element, context);
            ((IXSerializable)Candidate).ReadXElement(element, context);
        }
        #endregion

        #region IDeserializationCallback Members
        /// <summary>
        ///     Runs just after the object is binary deserialized.
        /// </summary>
        /// <param name="sender"></param>
        public void OnDeserialization(object sender)
        {
            ((IDeserializationCallback)Control).OnDeserialization(sender);
            ((IDeserializationCallback)Candidate).OnDeserialization(sender);

            // Objects built by the binary deserialization constructor set Upgraded, so only the
            // others are compared after deserialization.
            if (!Upgraded)
            {
                CompareRecordings();
            }
        }


        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting 
        /// unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)Control).Dispose();
            ((IDisposable)Candidate).Dispose();
        }

        #endregion

        #region ICollectionItem Members

        /// <summary>
        /// A reproducible globally unique identifier used to equate 2 <see cref="ICollectionItem"/>'s.
        /// </summary>
        /// <value>The GUID.</value>
        public Guid Guid
        {
            // The getter reads only the established implementation; the setter writes to both so
            // they keep the same identity.
            get => ((ICollectionItem)Control).Guid;
            set
            {
                ((ICollectionItem)Control).Guid = value;
                ((ICollectionItem)Candidate).Guid = value;
            }
        }

        /// <summary>
        /// Index of the <see cref="ICollectionItem"/> in its owner collection.
        /// </summary>
        /// <value></value>
        public int Index
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => ((ICollectionItem)Control).Index);
                                              experiment.Try(() => ((ICollectionItem)Candidate).Index);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Index");
            set
            {
                ((ICollectionItem)Control).Index = value;
                ((ICollectionItem)Candidate).Index = value;
            }
        }

        /// <summary>
        /// Owner of the <see cref="ICollectionItem"/>.
        /// </summary>
        /// <value></value>
        public IThreadSafeList Owner
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => ((ICollectionItem)Control).Owner);
                                              experiment.Try(() => ((ICollectionItem)Candidate).Owner);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Owner");
            set
            {
                ((ICollectionItem)Control).SetOwnerInternal(value);
                ((ICollectionItem)Candidate).SetOwnerInternal(value);
            }
        }

        /// <summary>
        /// Gets the unique key for common items.
        /// </summary>
        /// <value>The unique key.</value>
        public string UniqueKey => ((ICollectionItem)Control).UniqueKey;

        /// <summary>
        /// Gets the item GUID.
        /// </summary>
        /// <value>The version ID.</value>
        public Guid VersionGuid => ((ICollectionItem)Control).VersionGuid;

        /// <summary>
        /// Gets the version of the item.
        /// </summary>
        /// <value>The version.</value>
        public int Version => ((ICollectionItem) Control).Version;

        /// <summary>
        /// Gets a value indicating whether this instance is currently disposing.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/>if this instance is currently disposing; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsDisposing
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => ((ICollectionItem)Control).IsDisposing);
                                              experiment.Try(() => ((ICollectionItem)Candidate).IsDisposing);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "IsDisposing");
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// 	<see langword="true"/>if this instance is disposed; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsDisposed => this.RunExperiment(experiment =>
                                                         {
                                                             // ReSharper disable PossibleMultipleEnumeration
                                                             experiment.Use(() => ((ICollectionItem)Control).IsDisposed);
                                                             experiment.Try(() => ((ICollectionItem)Candidate).IsDisposed);
                                                             // ReSharper restore PossibleMultipleEnumeration
                                                         }, "IsDisposed");

        /// <summary>
        /// Gets an object that can be used to synchronize access to the item.
        /// </summary>
        /// <value></value>
        public object SyncRoot => ((ICollectionItem)Control).SyncRoot;

        /// <summary>
        /// Sets the unique version id.
        /// </summary>
        /// <param name="id">The id.</param>
        public void SetVersion(Guid id)
        {
            ((ICollectionItem)Control).SetVersion(id);
            ((ICollectionItem)Candidate).SetVersion(id);
        }


        #endregion

        #region ICollectionItem Members
        /// <summary>
        /// Notifies children that the owner <see cref="IThreadSafeList"/> is changing
        /// and this object is not part if it anymore
        /// </summary>
        public void NotifyOwnerChanging(OwnerChangeReason reason = OwnerChangeReason.None)
        {
            ((ICollectionItem)Control).NotifyOwnerChanging(reason);
            ((ICollectionItem)Candidate).NotifyOwnerChanging(reason);
        }

        /// <summary>
        /// Notifies children that the owner <see cref="IThreadSafeList"/> has changed
        /// and that this object belongs to the new owner.
        /// </summary>
        public void NotifyOwnerChanged(OwnerChangeReason reason = OwnerChangeReason.None)
        {
            ((ICollectionItem)Control).NotifyOwnerChanged(reason);
            ((ICollectionItem)Candidate).NotifyOwnerChanged(reason);
        }

        /// <summary>
        /// Called when this instance is added to a collection.
        /// </summary>
        public void NotifyAdded()
        {
            ((ICollectionItem)Control).NotifyAdded();
            ((ICollectionItem)Candidate).NotifyAdded();
        }

        /// <summary>
        /// Called when this instance is removed from a collection.
        /// </summary>
        public void NotifyRemoved()
        {
            ((ICollectionItem)Control).NotifyRemoved();
            ((ICollectionItem)Candidate).NotifyRemoved();
        }

        /// <summary>
        /// Get the absolute key.  Used to find common items between different collections.
        /// </summary>
        /// <param name="context">Pass an optional context.</param>
        /// <returns>A fuzzy key that is used for finding common items between 2 collection objects.</returns>
        public string GetAbsoluteKey(object context)
        {
            // Keys come only from the established implementation.
            return ((ICollectionItem)Control).GetAbsoluteKey(context);
        }

        /// <summary>
        /// Get the relative key.  Used to find common items between different collections.
        /// </summary>
        /// <param name="oTarget">Pass an optional target to calculate the relative key.  This is useful for interdependent items.</param>
        /// <param name="context">Pass an optional context.</param>
        /// <returns>
        /// A fuzzy key that is used for finding common items between 2 collection objects.
        /// </returns>
        public string GetRelativeKey(ICollectionItem oTarget, object context)
        {
            return ((ICollectionItem)Control).GetRelativeKey(oTarget, context);
        }

        /// <summary>
        /// Sets the owner internal.
        /// </summary>
        /// <param name="newOwner">The new owner.</param>
        public void SetOwnerInternal(IThreadSafeList newOwner)
        {
            ((ICollectionItem)Control).SetOwnerInternal(newOwner);
            ((ICollectionItem)Candidate).SetOwnerInternal(newOwner);
        }

        /// <summary>
        /// Occurs when removed.
        /// </summary>
        public event EventHandler Removed
        {
            // Event subscriptions go only to the established implementation, so the candidate's
            // events are never seen by callers.
            add => ((ICollectionItem)Control).Removed += value;
            remove => ((ICollectionItem)Control).Removed -= value;
        }

        /// <summary>
        /// Occurs when disposing.
        /// </summary>
        public event EventHandler Disposing
        {
            add => ((ICollectionItem)Control).Disposing += value;
            remove => ((ICollectionItem)Control).Disposing -= value;
        }

        /// <summary>
        /// Occurs when [GUID changed].
        /// </summary>
        public event GuidChangedEventHandler GuidChanged
        {
            add => ((ICollectionItem)Control).GuidChanged += value;
            remove => ((ICollectionItem)Control).GuidChanged -= value;
        }

        /// <summary>
        /// Occurs when [container is changing].
        /// </summary>
        public event OwnerChangeEventHandler OwnerChanging
        {
            add => ((ICollectionItem)Control).OwnerChanging += value;
            remove => ((ICollectionItem)Control).OwnerChanging -= value;
        }

        /// <summary>
        /// Occurs when [container has changed].
        /// </summary>
        public event OwnerChangeEventHandler OwnerChanged
        {
            add => ((ICollectionItem)Control).OwnerChanged += value;
            remove => ((ICollectionItem)Control).OwnerChanged -= value;
        }
        #endregion

        /// <summary>
        /// Gets or sets the name of the movie (this was meant for future expansion)
        /// </summary>
        /// <value>The name.</value>
        /// <returns>The name of the movie.</returns>
        /// <remarks>
        ///     <para>
        ///         The current implementation of Storyline only allows 1 movie to be captured, but 
        ///         the object itself was made to contain additional properties about the recording
        ///         in case we would support multiple movies in the future.  For this reason there is 
        ///         a notion of a Movie name.
        ///     </para>
        /// </remarks>
        public string Name
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => ((IRecordingBase)Control).Name);
                                              experiment.Try(() => ((IRecordingBase)Candidate).Name);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Name");
            set
            {
                ((IRecordingBase)Control).Name = value;
                ((IRecordingBase)Candidate).Name = value;
            }
        }

        /// <summary>
        /// <para>
        /// This is the frame at which the recording starts
        /// </para>
        /// </summary>
        /// <value>The start frame.</value>
        public int StartFrame => this.RunExperiment(experiment =>
                                                        {
                                                            // ReSharper disable PossibleMultipleEnumeration
                                                            experiment.Use(() => ((IRecordingBase)Control).StartFrame);
                                                            experiment.Try(() => ((IRecordingBase)Candidate).StartFrame);
                                                            // ReSharper restore PossibleMultipleEnumeration
                                                        }, "StartFrame");

        /// <summary>
        /// <para>
        /// This is the frame at which the recording ends
        /// </para>
        /// <para><b>Please note</b> this frame is where we stopped recording the movie, however the movie
        /// still takes around 1-1.5 seconds longer to finish reacting to the events that got us to stop
        /// recording in the first place.
        /// </para>
        /// </summary>
        /// <value>The end frame.</value>
        public int EndFrame => this.RunExperiment(experiment =>
                                                      {
                                                          // ReSharper disable PossibleMultipleEnumeration
                                                          experiment.Use(() => ((IRecordingBase)Control).EndFrame);
                                                          experiment.Try(() => ((IRecordingBase)Candidate).EndFrame);
                                                          // ReSharper restore PossibleMultipleEnumeration
                                                      }, "EndFrame");

        /// <summary>
        /// This is the speed that this movie was recorded at.
        /// </summary>
        /// <value>The movie frames per second.</value>
        public int MovieFramesPerSecond => this.RunExperiment(experiment =>
                                                                  {
                                                                      // ReSharper disable PossibleMultipleEnumeration
                                                                      experiment.Use(() => ((IRecordingBase)Control).MovieFramesPerSecond);
                                                                      experiment.Try(() => ((IRecordingBase)Candidate).MovieFramesPerSecond);
                                                                      // ReSharper restore PossibleMultipleEnumeration
                                                                  }, "MovieFramesPerSecond");

        /// <summary>
        /// <para>The collection of 
        /// <see cref="global::ElbeLia.Capture.InputEvents.Interfaces.IInputEvent">IInputEvent Interface</see> objects
        /// that happened during the recording.
        /// </para><para/>
        /// </summary>
        /// <value>The user interface events.</value>
        /// <seealso cref="T:ElbeLia.Capture.InputEvents.Interfaces.IInputEvents">IInputEvents Interface</seealso>
        /// <seealso cref="T:ElbeLia.Capture.InputEvents.Interfaces.IInputEvent">IInputEvent Interface</seealso>
        public Zaldaren.Capture.InputEvents.Interfaces.IInputEvents InputEvents => this.RunExperiment(experiment =>
                                                                                                            {
                                                                                                                // ReSharper disable PossibleMultipleEnumeration
                                                                                                                experiment.Compare((a, b) => a.Inputs.Count == b.Inputs.Count);
                                                                                                                // For input events, only the number of inputs is
                                                                                                                // compared, not their contents.
                                                                                                                experiment.Use(() => ((IRecordingBase)Control).InputEvents);
                                                                                                                experiment.Try(() => ((IRecordingBase)Candidate).InputEvents);
                                                                                                                // ReSharper restore PossibleMultipleEnumeration
                                                                                                            }, "InputEvents");

        /// <summary>
        /// This filename of the flash movie if it was the last one created
        /// </summary>
        /// <value>The name of the FBR file.</value>
        /// <remarks>
        /// <para>
        ///     This can again be used in the future if support 
        ///     was added for multiple movies in one project
        /// </para>
        /// </remarks>
        public string FbrFilename => this.RunExperiment(experiment =>
                                                            {
                                                                // ReSharper disable PossibleMultipleEnumeration
                                                                experiment.Use(() => ((IRecordingBase)Control).FbrFilename);
                                                                experiment.Try(() => ((IRecordingBase)Candidate).FbrFilename);
                                                                // ReSharper restore PossibleMultipleEnumeration
                                                            }, "FbrFilename");

        /// <summary>
        /// This is the size (width, height) of the recorded movie
        /// </summary>
        /// <value>The size of the recording.</value>
        /// <returns>The size of the recording</returns>
        public Size RecordingSize => this.RunExperiment(experiment =>
                                                            {
                                                                // ReSharper disable PossibleMultipleEnumeration
                                                                experiment.Use(() => ((IRecordingBase)Control).RecordingSize);
                                                                experiment.Try(() => ((IRecordingBase)Candidate).RecordingSize);
                                                                // ReSharper restore PossibleMultipleEnumeration
                                                            }, "RecordingSize");

        /// <summary>
        /// Gets the width of the movie.
        /// </summary>
        /// <value>The width of the movie.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        public int MovieWidth => this.RunExperiment(experiment =>
                                                   {
                                                       // ReSharper disable PossibleMultipleEnumeration
                                                       experiment.Use(() => ((IRecordingBase)Control).MovieWidth);
                                                       experiment.Try(() => ((IRecordingBase)Candidate).MovieWidth);
                                                       // ReSharper restore PossibleMultipleEnumeration
                                                   }, "MovieWidth");

        /// <summary>
        /// Gets the height of the movie.
        /// </summary>
        /// <value>The height of the movie.</value>
        // ReSharper disable once UnusedAutoPropertyAccessor.Local
        public int MovieHeight => this.RunExperiment(experiment =>
                                                   {
                                                       // ReSharper disable PossibleMultipleEnumeration
                                                       experiment.Use(() => ((IRecordingBase)Control).MovieHeight);
                                                       experiment.Try(() => ((IRecordingBase)Candidate).MovieHeight);
                                                       // ReSharper restore PossibleMultipleEnumeration
                                                   }, "MovieHeight");

        /// <summary>
        /// This is used as a helper utility when you want to lookup the BackGround Color at a specific frame of 
        /// the recording
        /// </summary>
        /// <value>This is used as a helper utility when you want to lookup the BackGround Color at a specific frame of the recording</value>
        /// <returns>A lookup utility to find the background color at a specific frame of the recording</returns>
        public Zaldaren.Capture.InputEvents.Interfaces.IBackgroundColorLookup BackgroundColorLookup => ((IRecordingBase)Control).BackgroundColorLookup;

        /// <summary>
        /// This is a bitmap of the first frame of the recording.
        /// </summary>
        /// <value>The thumbail of the first frame as a bitmap.</value>
        public BitmapWrapper Thumbnail => ((IRecordingBase)Control).Thumbnail;
        #region Methods
        /// <summary>
        /// Returns the relative time (in milliseconds) of the specified frame relative to the beginning
        /// of the movie.
        /// </summary>
        /// <param name="frame">The frame to convert to the relative time.</param>
        /// <returns>The relative milliseconds where 0 is the beginning of the movie.</returns>
        public int FrameAsTime(int frame)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).FrameAsTime(frame));
                experiment.Try(() => ((IRecordingBase)Candidate).FrameAsTime(frame));
                // ReSharper restore PossibleMultipleEnumeration
            }, "FrameAsTime");
        }

        /// <summary>
        /// Converts a point that is relative to the recording rectangle to a screen coordinate.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="recordingRect">The recording rect.</param>
        /// <returns></returns>
        public Point RecordingRegionToScreen(Point point, Rectangle recordingRect)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).RecordingRegionToScreen(point, recordingRect));
                experiment.Try(() => ((IRecordingBase)Candidate).RecordingRegionToScreen(point, recordingRect));
                // ReSharper restore PossibleMultipleEnumeration
            }, "RecordingRegionToScreen");
        }

        /// <summary>
        /// Converts a point that is relative to screen to a recording point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="recordingRect">The recording rect.</param>
        /// <returns></returns>
        public Point ScreenToRecordingRegion(Point point, Rectangle recordingRect)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).ScreenToRecordingRegion(point, recordingRect));
                experiment.Try(() => ((IRecordingBase)Candidate).ScreenToRecordingRegion(point, recordingRect));
                // ReSharper restore PossibleMultipleEnumeration
            }, "ScreenToRecordingRegion");
        }

        /// <summary>
        /// Converts a point that is relative to the client area to a point on the screen from the slide size / recording size.
        /// </summary>
        /// <param name="slidesize">The slidesize.</param>
        /// <param name="recordingsize">The recordingsize.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public Point ClientPointToScreenLocation(Size slidesize, Size recordingsize, Point point)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).ClientPointToScreenLocation(slidesize, recordingsize, point));
                experiment.Try(() => ((IRecordingBase)Candidate).ClientPointToScreenLocation(slidesize, recordingsize, point));
                // ReSharper restore PossibleMultipleEnumeration
            }, "ClientPointToScreenLocation");
        }

        /// <summary>
        /// Converts the location of a control (which may be relative to the client area) to the screen.
        /// </summary>
        /// <param name="slidesize">The slidesize.</param>
        /// <param name="recordingRectangle">The recording rectangle.</param>
        /// <param name="controlLocation">The control location.</param>
        /// <returns></returns>
        public Rectangle ControlLocationToScreenLocation(Size slidesize, Rectangle recordingRectangle, Rectangle controlLocation)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).ControlLocationToScreenLocation(slidesize, recordingRectangle, controlLocation));
                experiment.Try(() => ((IRecordingBase)Candidate).ControlLocationToScreenLocation(slidesize, recordingRectangle, controlLocation));
                // ReSharper restore PossibleMultipleEnumeration
            }, "ControlLocationToScreenLocation");
        }

        /// <summary>
        /// Converts a point that is relative to the slide to a point on the screen from the original recording.
        /// </summary>
        /// <param name="slidesize">The slidesize.</param>
        /// <param name="recordingRectangle">The recording rectangle.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public Point PointToScreenLocation(Size slidesize, Rectangle recordingRectangle, Point point)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).PointToScreenLocation(slidesize, recordingRectangle, point));
                experiment.Try(() => ((IRecordingBase)Candidate).PointToScreenLocation(slidesize, recordingRectangle, point));
                // ReSharper restore PossibleMultipleEnumeration
            }, "PointToScreenLocation");
        }

        /// <summary>
        /// Loads the recording details from its asset.
        /// </summary>
        /// <returns><see langword="true"/> if the recording was loaded from the asset; else <see langword="false"/>.</returns>
        public bool LoadFromAsset()
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IRecordingBase)Control).LoadFromAsset());
                experiment.Try(() => ((IRecordingBase)Candidate).LoadFromAsset());
                // ReSharper restore PossibleMultipleEnumeration
            }, "LoadFromAsset");
        }

        /// <summary>
        /// This will save any asset specific details in the recording (like thumbnails).
        /// </summary>
        public void SaveToAsset()
        {
            ((IRecordingBase)Control).SaveToAsset();
            ((IRecordingBase)Candidate).SaveToAsset();
        }
        #endregion

        /// <summary>
        /// Gets the consumer name (like "Recording", "SlideImage",  "SceneBackgroundAudio", etc...)
        /// </summary>
        /// <value>The consumer.</value>
        public string ConsumerName => this.RunExperiment(experiment =>
        {
            // ReSharper disable PossibleMultipleEnumeration
            experiment.Use(() => ((IAssetConsumer)Control).ConsumerName);
            experiment.Try(() => ((IAssetConsumer)Candidate).ConsumerName);
            // ReSharper restore PossibleMultipleEnumeration
        }, "ConsumerName");

        /// <summary>
        /// Gets the consumer slide that is used for links.  A <see langword="null" /> value here implies the asset is used on the master slide.
        /// </summary>
        /// <value>The consumer slide.</value>
        public IAssetConsumerSlide ConsumerSlide => this.RunExperiment(experiment =>
        {
            // ReSharper disable PossibleMultipleEnumeration
            experiment.Use(() => ((IAssetConsumer)Control).ConsumerSlide);
            experiment.Try(() => ((IAssetConsumer)Candidate).ConsumerSlide);
            // ReSharper restore PossibleMultipleEnumeration
        }, "ConsumerSlide");

        /// <summary>
        /// Gets the index path to the asset consumer within the project structure.
        /// </summary>
        /// <value>The index path.</value>
        public IndexPath IndexPath => this.RunExperiment(experiment =>
        {
            // ReSharper disable PossibleMultipleEnumeration
            experiment.Use(() => ((IAssetConsumer)Control).IndexPath);
            experiment.Try(() => ((IAssetConsumer)Candidate).IndexPath);
            // ReSharper restore PossibleMultipleEnumeration
        }, "IndexPath");

        /// <summary>
        /// Determines whether this consumer is contained within the scene.
        /// </summary>
        /// <param name="scene">The Scene to check against</param>
        /// <returns>
        ///     <c>true</c> if the Scene contains the consumer; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContainedWithinScene(object scene)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IAssetConsumer)Control).IsContainedWithinScene(scene));
                experiment.Try(() => ((IAssetConsumer)Candidate).IsContainedWithinScene(scene));
                // ReSharper restore PossibleMultipleEnumeration
            }, "IsContainedWithinScene");
        }

        /// <summary>
        /// Determines whether this consumer is contained within the slide.
        /// </summary>
        /// <param name="slide">The Slide to check against</param>
        /// <returns>
        ///     <c>true</c> if the Slide contains the consumer; otherwise, <c>false</c>.
        /// </returns>
        public bool IsContainedWithinSlide(object slide)
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => ((IAssetConsumer)Control).IsContainedWithinSlide(slide));
                experiment.Try(() => ((IAssetConsumer)Candidate).IsContainedWithinSlide(slide));
                // ReSharper restore PossibleMultipleEnumeration
            }, "IsContainedWithinSlide");
        }

        /// <summary>
        /// Navigates to the asset consumer.
        /// </summary>
        public void Navigate()
        {
            ((IAssetConsumer)Control).Navigate();
            ((IAssetConsumer)Candidate).Navigate();
        }

        /// <summary>
        /// Adds the asset references of this user to the calculator.
        /// </summary>
        /// <param name="calculator"></param>
        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            ((IAssetUser) Control).AddAssetReference(calculator);
        }

        /// <summary>
        /// Replaces the asset.
        /// </summary>
        /// <param name="replacementAssetInfo">The replacement asset info.</param>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            ((IAssetUser)Control).ReplaceAsset(replacementAssetInfo);
            ((IAssetUser)Candidate).ReplaceAsset(replacementAssetInfo);
        }

        /// <summary>
        /// Gets or sets the name id of the Asset (the number appended to /name)
        /// </summary>
        /// <value>The name id.</value>
        public int NameId
        {
            get => this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => Control.NameId);
                experiment.Try(() => Candidate.NameId);
                // ReSharper restore PossibleMultipleEnumeration
            }, "NameId");
            set
            {
                Control.NameId = value;
                Candidate.NameId = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="T:Zaldaren.Design.IAsset">IAsset</see> of this recording.  
        /// </summary>
        /// <value></value>
        public IAsset Asset
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => Control.Asset);
                                              experiment.Try(() => Candidate.Asset);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Asset");
        }

        /// <summary>
        /// Gets or sets the story that is linked to the recording.
        /// </summary>
        /// <value>The story that the object is stored in.</value>
        public IStory Story
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => Control.Story);
                                              experiment.Try(() => Candidate.Story);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "Story");
            set
            {
                Control.Story = value;
                Candidate.Story = value;
            }
        }

        /// <summary>
        /// Gets the cursors that can be used for this recording.
        /// </summary>
        /// <returns></returns>
        public IProjectCursors Cursors => this.RunExperiment(experiment =>
                                                                 {
                                                                     // Cursor results are ignored in every case, so
                                                                     // differences here are never reported.
                                                                     experiment.Ignore((a, b) => true);
                                                                     // ReSharper disable PossibleMultipleEnumeration
                                                                     experiment.Use(() => Control.Cursors);
                                                                     experiment.Try(() => Candidate.Cursors);
                                                                     // ReSharper restore PossibleMultipleEnumeration
                                                                 }, "Cursors");

        /// <summary>
        /// The Global Unique ID of the asset in the Project for equality and lookups
        /// </summary>
        /// <value></value>
        /// <returns>
        /// The Global Unique ID of the project asset for equality and lookups
        /// </returns>
        public Guid AssetGuid
        {
            get => this.RunExperiment(experiment =>
                                          {
                                              // ReSharper disable PossibleMultipleEnumeration
                                              experiment.Use(() => Control.AssetGuid);
                                              experiment.Try(() => Candidate.AssetGuid);
                                              // ReSharper restore PossibleMultipleEnumeration
                                          }, "AssetGuid");
        }

        /// <summary>
        /// Gets a value indicating whether the asset is still being used by the project.
        /// </summary>
        /// <value></value>
        public bool UsedByProject => Control.UsedByProject;

        /// <summary>
        /// Gets the next name id of the Asset.
        /// </summary>
        /// <returns>The next name id.</returns>
        public int GetNextNameId()
        {
            return this.RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => Control.GetNextNameId());
                experiment.Try(() => Candidate.GetNextNameId());
                // ReSharper restore PossibleMultipleEnumeration
            }, "GetNextNameId");
        }

        /// <summary>
        /// Gets the GUIDs of the assets used by this recording.
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetAssetGuids()
        {
            return RunExperiment(experiment =>
                                     {
                                         // ReSharper disable PossibleMultipleEnumeration
                                         experiment.Use(() => Control.GetAssetGuids());
                                         experiment.Try(() => Candidate.GetAssetGuids());
                                         // ReSharper restore PossibleMultipleEnumeration
                                     }, "GetAssetGuids");
        }

        /// <summary>
        /// An object can have multiple recording regions, pass the action that contains 
        /// a recording region id or null for the default region.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public Rectangle GetRecordingRectangle(IAction action)
        {
            return RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => Control.GetRecordingRectangle(action));
                experiment.Try(() => Candidate.GetRecordingRectangle(action));
                // ReSharper restore PossibleMultipleEnumeration
            }, "GetRecordingRectangle");
        }

        /// <summary>
        /// This is used as a utility helper function in order to find the cursor position at a specific
        /// frame in the movie.  
        /// </summary>
        /// <param name="frame">The frame you want the find the cursor position of.</param>
        /// <param name="x">The x coordinate relative to the movie top left.</param>
        /// <param name="y">The y coordinate relative to the movie top left.</param>
        public void GetCursorPosition(int frame, out int x, out int y)
        {
            // The candidate is called too, but only the established coordinates are returned
            // through x and y.
            Control.GetCursorPosition(frame, out x, out y);
            Candidate.GetCursorPosition(frame, out int candidateX, out int candidateY);
        }

        /// <summary>
        /// Extracts the visual cursor from the <see cref="P:ElbeLia.Capture.Recording.Recording.FbrFilename">recording file</see>.
        /// </summary>
        public RecordingCursorInfo ExtractCursorFromMovie(IFlashbackEditor editor, int frame, IAction action = null)
        {
            return RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => Control.ExtractCursorFromMovie(editor, frame, action));
                experiment.Try(() => Candidate.ExtractCursorFromMovie(editor, frame, action));
                // ReSharper restore PossibleMultipleEnumeration
            }, "ExtractCursorFromMovie");
        }

        /// <summary>
        /// Two scenes match when their own XML matches and each slide of the first matches the
        /// slide at the same index in the second. The index lookup throws if the second scene has
        /// fewer slides. Progress is suspended during the comparison and resumed in the finally
        /// block, even when the comparison throws.
        /// </summary>
        bool CompareScenes(IScene scene1, IScene scene2)
        {
            MainFormBase.Current.SuspendProgress();
            try
            {
                return CompareXElementCreators((IXElementCreator)scene1, (IXElementCreator)scene2) && scene1.Slides.Where((t, i) => !CompareXElementCreators((IXElementCreator)t, (IXElementCreator)scene2.Slides[i])).Any() == false;
            }
            finally 
            {
                MainFormBase.Current.ResumeProgress();
            }
        }

        /// <summary>
        /// This will create slides that display the recording in the viewing area of Storyline.
        /// </summary>
        /// <param name="progress">The progress you want to show this procedure on.</param>
        /// <param name="recording">The recording to create these slides for.</param>
        /// <param name="scene">A new scene to create to put all the slides into.</param>
        public void CreateViewSlides(IProgress progress, 
            global::ElbeLia.Capture.Interfaces.IRecording recording, IScene scene)
        {
            // The real result goes into the caller's scene first and does not depend on the
            // experiment. The experiment then rebuilds both versions into temporary scenes, which
            // are disposed when the using block ends.
            Control.CreateViewSlides(progress, recording, scene);
            using (var oldExperimentScene = new Scene())
            using (var newExperimentScene = new Scene())
            {
                RunExperiment(experiment =>
                                  {
                                      experiment.Compare(CompareScenes);

                                      experiment.Use(
                                          () =>
                                              {
                                                  // Passes Control itself rather than the caller's
                                                  // recording, so each side builds from its own data.
                                                  Control.CreateViewSlides(progress, Control, oldExperimentScene);
                                                  return oldExperimentScene;
                                              });
                                      experiment.Try(() =>
                                      {
                                          // While the candidate builds its slides, the project's
                                          // cursor context has to see the candidate as the only
                                          // recording. The finally block resets it to null, even
                                          // if building fails.
                                          StoryFile.CurrentProject.CursorContext.GetRecordings = () => Enumerable.Repeat((global::ElbeLia.Capture.Interfaces.IRecording) Candidate, 1);
                                          try
                                          {
                                              Candidate.CreateViewSlides(progress, Candidate, newExperimentScene);
                                          }
                                          finally
                                          {
                                              StoryFile.CurrentProject.CursorContext.GetRecordings = null;
                                          }
                                          return newExperimentScene;
                                      });
                                  }, "CreateViewSlides");
            }
        }

        /// <summary>
        /// This will create slides that display the recording in the try area of Storyline.
        /// </summary>
        /// <param name="progress">The progress you want to show this procedure on.</param>
        /// <param name="recording">The recording to create these slides for.</param>
        /// <param name="scene">A new scene to create to put all the slides into.</param>
        public void CreateTrySlides(IProgress progress, global::ElbeLia.Capture.Interfaces.IRecording recording, IScene scene)
        {
            // Same pattern as for view slides: the caller's scene gets the established result, and
            // the side-by-side run uses temporary scenes.
            Control.CreateTrySlides(progress, recording, scene);
            using (var oldExperimentScene = new Scene())
            using (var newExperimentScene = new Scene())
            {
                RunExperiment(experiment =>
                {
                    experiment.Compare(CompareScenes);

                    experiment.Use(
                        () =>
                        {
                            Control.CreateTrySlides(progress, Control, oldExperimentScene);
                            return oldExperimentScene;
                        });
                    experiment.Try(() =>
                        {
                            Candidate.CreateTrySlides(progress, Candidate, newExperimentScene);
                            return newExperimentScene;
                        });
                }, "CreateTrySlides");
            }
        }

        /// <summary>
        /// This will create slides that display the recording in the test area of Storyline.
        /// </summary>
        /// <param name="progress">The progress you want to show this procedure on.</param>
        /// <param name="recording">The recording to create these slides too.</param>
        /// <param name="scene">A new scene to create to put all the slides into.</param>
        // ReSharper restore SuggestBaseTypeForParameter
        public void CreateTestSlides(IProgress progress, global::ElbeLia.Capture.Interfaces.IRecording recording, IScene scene)
        {
            // Same pattern as for view slides, for test slides.
            Control.CreateTestSlides(progress, recording, scene);
            using (var oldExperimentScene = new Scene())
            using (var newExperimentScene = new Scene())
            {
                RunExperiment(experiment =>
                {
                    experiment.Compare(CompareScenes);

                    experiment.Use(
                        () =>
                        {
                            Control.CreateTestSlides(progress, Control, oldExperimentScene);
                            return oldExperimentScene;
                        });
                    experiment.Try(() =>
                    {
                        Candidate.CreateTestSlides(progress, Candidate, newExperimentScene);
                        return newExperimentScene;
                    });
                }, "CreateTestSlides");
            }
        }

        /// <summary>
        /// This will create slides that display the recording as a video in the view area of Storyline.
        /// </summary>
        /// <param name="progress">The progress you want to show this procedure on.</param>
        /// <param name="recording">The recording to create these slides too.</param>
        /// <param name="scene">The scene to put all the slides into.</param>
        /// <param name="showMouse">Whether the mouse is shown in the video.</param>
        public void CreateVideoSlides(IProgress progress, global::ElbeLia.Capture.Interfaces.IRecording recording, IScene scene, bool showMouse)
        {
            // Same pattern as for view slides, for video slides; showMouse is passed to every
            // call.
            Control.CreateVideoSlides(progress, recording, scene, showMouse);
            using (var oldExperimentScene = new Scene())
            using (var newExperimentScene = new Scene())
            {
                RunExperiment(experiment =>
                {
                    experiment.Compare(CompareScenes);

                    experiment.Use(
                        () =>
                        {
                            Control.CreateVideoSlides(progress, Control, oldExperimentScene, showMouse);
                            return oldExperimentScene;
                        });
                    experiment.Try(() =>
                    {
                        Candidate.CreateVideoSlides(progress, Candidate, newExperimentScene, showMouse);
                        return newExperimentScene;
                    });
                }, "CreateVideoSlides");
            }
        }

        /// <summary>
        /// Creates the recording from a story and a <see cref="T:Zaldaren.Capture.Recording.ScreenRecorder" />.
        /// </summary>
        /// <param name="story">The story this recording is linked to.</param>
        /// <param name="screenRecorder">The <see cref="T:Zaldaren.Capture.Recording.ScreenRecorder">Recording Engine</see> to use to record the fbr file.</param>
        /// <param name="name">The name of the movie.</param>
        public void Create(IStory story, ScreenRecorder screenRecorder, string name)
        {
            // Both implementations record from the same recorder, and the results are then
            // compared. The outcome of the comparison is discarded.
            Control.Create(story, screenRecorder, name);
            Candidate.Create(story, screenRecorder, name);
            CompareRecordings();
        }

        /// <summary>
        /// This function is used to calculate the x,y location to fit the recording rectangle 
        /// around the target size while creating a new region for the recording rectangle.
        /// </summary>
        /// <param name="targetAreaSize">The target size you want to fit around.</param>
        /// <returns>The new recording rectangle.</returns>
        public Rectangle CalcRecordingLocationToFitArea(Size targetAreaSize)
        {
          return  RunExperiment(experiment =>
            {
                // ReSharper disable PossibleMultipleEnumeration
                experiment.Use(() => Control.CalcRecordingLocationToFitArea(targetAreaSize));
                experiment.Try(() => Candidate.CalcRecordingLocationToFitArea(targetAreaSize));
                // ReSharper restore PossibleMultipleEnumeration
            }, "CalcRecordingLocationToFitArea");

        }

        /// <summary>
        ///     Occurs to report progress.
        /// </summary>
        public event ProgressCancelEventHandler Progress
        {
            // Progress is reported only from the established implementation.
            add { Control.Progress += value; }
            remove { Control.Progress -= value; }
        }

        /// <summary>
        /// Gets the name of the consumer slide that is used for navigating.  A <see langword="null" /> value here implies the asset is used on the master slide.
        /// </summary>
        /// <value>The name of the consumer slide.</value>
        public string ConsumerSlideName => this.RunExperiment(experiment =>
        {
            // ReSharper disable PossibleMultipleEnumeration
            experiment.Use(() => ((IAssetConsumerSlide)Control).ConsumerSlideName);
            experiment.Try(() => ((IAssetConsumerSlide)Candidate).ConsumerSlideName);
            // ReSharper restore PossibleMultipleEnumeration
        }, "ConsumerSlideName");

        bool CompareRecordings()
        {
            return CompareXElementCreators((IXElementCreator)Control, (IXElementCreator)Candidate);
        }


        /// <summary>
        /// The explicit interface member exposes the base UndoManager.
        /// </summary>
        IUndoManager ICollectionItem.UndoManager => UndoManager;

        /// <summary>
        /// Rewrites both serialized forms so that differences known to be harmless do not count as
        /// a mismatch. Both elements are changed in place, so run this only on throwaway XML
        /// produced for comparison, never on XML that will be saved.
        /// </summary>
        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);

            // Copies the established embedRef onto the candidate so the two never differ on it.
            // When the first element has no embedRef, the value is null and SetElementValue
            // removes embedRef from the second element.
            element2.SetElementValue("embedRef", element1.Element("embedRef")?.Value);
            ClearVideoHashAttributes(element1);
            ClearVideoHashAttributes(element2);

            // Only the candidate's colours are widened. A six-digit backClr such as "00FF00"
            // becomes "FF00FF00", with an opaque alpha prefix, so it matches the eight-digit form.
            // Values of any other length are left as they are.
            foreach (XElement element in element2.XPathSelectElements("/eventData/inputs/evt/ctrl"))
            {
                var attribute = element.Attribute("backClr");
                if (attribute != null)
                {
                    var value = attribute.Value;
                    if (!string.IsNullOrEmpty(value))
                    {
                        switch (value.Length)
                        {
                            case 6:
                                attribute.Value = "FF" + value;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Window handles, hot spots and resize data are cleared on both sides, because either
            // implementation may produce them.
            ClearForegroundWindowHandle(element1);
            ClearForegroundWindowHandle(element2);

            ClearMouseHotSpot(element1);
            ClearMouseHotSpot(element2);

            ClearProjectCursorHotSpot(element1);
            ClearProjectCursorHotSpot(element2);

            ClearResizeElement(element1);
            ClearResizeElement(element2);
        }

        /// <summary>
        /// Window handles vary from run to run, so foreHwnd is replaced by a fixed "*" placeholder
        /// rather than removed. That way both sides still agree on whether the attribute exists.
        /// </summary>
        private void ClearForegroundWindowHandle(XElement element)
        {
            foreach (var xElement in element.XPathSelectElements("/action/*"))
            {
                var attribute = xElement.Attribute("foreHwnd");
                if (attribute != null)
                {
                    attribute.Value = "*";
                }
            }
        }

        /// <summary>
        /// Hot spot x and y are masked with "*" only when present, so a missing coordinate is still
        /// reported as a difference.
        /// </summary>
        void ClearMouseHotSpot(XElement element)
        {
            foreach (var xElement in element.XPathSelectElements("/shapeLst/recMouse/hotSpot"))
            {
                var attribute = xElement.Attribute("x");
                if (attribute != null)
                {
                    attribute.Value = "*";
                }

                attribute = xElement.Attribute("y");
                if (attribute != null)
                {
                    attribute.Value = "*";
                }
            }
        }

        void ClearProjectCursorHotSpot(XElement element)
        {
            foreach (var xElement in element.XPathSelectElements("/projCursors/projCur/hotSpot"))
            {
                var attribute = xElement.Attribute("x");
                if (attribute != null)
                {
                    attribute.Value = "*";
                }

                attribute = xElement.Attribute("y");
                if (attribute != null)
                {
                    attribute.Value = "*";
                }
            }
        }

        /// <summary>
        /// RemoveAll empties each resize element, including its attributes and children, but keeps
        /// the element itself so the shape structure still has to match.
        /// </summary>
        void ClearResizeElement(XElement element)
        {
            foreach (var xElement in element.XPathSelectElements("/shapeLst/*/resize"))
            {
                xElement.RemoveAll();
            }
        }

        /// <summary>
        /// The hash attributes are expected on every matched video element. If one is missing, the
        /// Value assignment throws instead of skipping.
        /// </summary>
        void ClearVideoHashAttributes(XElement element)
        {
            foreach (var xElement in element.XPathSelectElements("/shapeLst/flashVid/video"))
            {
                // ReSharper disable PossibleNullReferenceException
                xElement.Attribute("ctxHash").Value = "";
                xElement.Attribute("zoomPanHash").Value = "";
                // ReSharper restore PossibleNullReferenceException
            }
            foreach (var xElement in element.XPathSelectElements("/shapeLst/actSubFrm/video"))
            {
                // ReSharper disable PossibleNullReferenceException
                xElement.Attribute("ctxHash").Value = "";
                xElement.Attribute("zoomPanHash").Value = "";
                // ReSharper restore PossibleNullReferenceException
            }
        }

        /// <summary>
        /// Drops a projCursors element that has no children, so an empty list and an absent list
        /// compare as equal.
        /// </summary>
        void RemoveEmptyProjectCursors(XNode element)
        {
            var projectCursors = element.XPathSelectElement("/projCursors");
            if (projectCursors != null && ! projectCursors.HasElements)
            {
                projectCursors.Remove();
            }
        }


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Recording"/> class.
        /// </summary>
        public Recording() : base(new OldRecording(), new NewRecording())
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Recording"/> class from xml.
        /// </summary>
        public Recording(XElement xelement, IXContext context)
            :
            base(
                new OldRecording(xelement, context),
                new NewRecording(new Zaldaren.DataModel.Storyline.Recording.RecordingModel(xelement, (Zaldaren.DataModel.IModelWriterContext)context)))
        {
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="Recording"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the information needed to dezerialize this object.</param>
        /// <param name="context">The source of this serialization.</param>
        private Recording(SerializationInfo info, StreamingContext context)
            : base(new OldRecording(info, context), new NewRecording(info, context))
        {
            // Marks the object as upgraded, so OnDeserialization skips the comparison.
            Upgraded = true;
        }
        #endregion
    }
}
