/*
 * Runs two appearance implementations side by side behind one IAppearance surface: an Appearance
 * as Control and a ShapeAppearance as Candidate. Most reads hand a Use branch on Control and a Try
 * branch on Candidate to RunExperiment, or to Scientist.Science directly. Most writes and commands
 * go to both objects, Control first. Painting, undo snapshots, event subscription and a few
 * lookups go to Control alone, and player-side data objects are cloned before Candidate sees them.
 * Nested parts such as fills, lines and shadows are wrapped lazily in their own experiment objects
 * and cached in fields, and static helpers strip XML that is known to differ before comparison.
 */
namespace Zaldaren.Design.Experiments
{
    using System;
    using System.Xml.Linq;
    using Zaldaren.Runtime.Serialization;
    using GitHub;

    /// <summary>
    /// Every interface listed here is served by casting Control or Candidate to that interface.
    /// Both wrapped objects must therefore implement each one. A direct cast throws
    /// InvalidCastException on a side that lacks it, and the `as` casts used for
    /// IAppearancePrivateData yield null instead.
    /// </summary>
    [Serializable]
    public sealed class AppearanceExperiment : Experiment<IAppearance>, IAppearance, IAssetUser, Zaldaren.Model.IAssetConsumer, Zaldaren.Model.IHistoryData, System.Runtime.Serialization.ISerializable, Zaldaren.Model.IUndoGroupParticipant, IDisposable, Zaldaren.Model.IAssignData, System.Runtime.Serialization.IDeserializationCallback, IXElementCreator, Zaldaren.Undo.IUndoRedoObject, IAppearancePrivateData
    {
        /// <summary>
        /// Builds a fresh Appearance as Control and a fresh ShapeAppearance as Candidate, both with
        /// parameterless constructors, so the two start from their own defaults.
        /// </summary>
        public AppearanceExperiment()
            : base(new Appearance(), new Zaldaren.Design.DataModel.ShapeAppearance())
        {
        }

        /// <summary>
        /// Takes factories rather than instances and passes them unchanged to the base, which
        /// decides when to call them. The static Run at the bottom uses this constructor to wrap an
        /// existing pair.
        /// </summary>
        public AppearanceExperiment(Func<IAppearance> oldAppearanceFunc, Func<IAppearance> newAppearanceFunc)
            : base(oldAppearanceFunc, newAppearanceFunc)
        {
        }

        /// <summary>
        /// Both sides parse the same XElement with the same context, so they start from one
        /// serialized state. Later comparisons then show whether ShapeAppearance reads that XML the
        /// same way Appearance does.
        /// </summary>
        public AppearanceExperiment(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(new Appearance(xelement, context), new Zaldaren.Design.DataModel.ShapeAppearance(xelement, context))
        {
        }

        /// <summary>
        /// Both sides receive the same callback object, so notifications from either implementation
        /// reach one listener.
        /// </summary>
        public AppearanceExperiment(IAppearanceCallback callback)
            : base(new Appearance(callback), new Zaldaren.Design.DataModel.ShapeAppearance(callback))
        {
        }
        
        /// <summary>
        /// Deserialization constructor used through ISerializable. Both sides are rebuilt from the
        /// same SerializationInfo and StreamingContext before Upgraded is set.
        /// </summary>
        private AppearanceExperiment(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(new Appearance(info, context), new Zaldaren.Design.DataModel.ShapeAppearance(info, context))
        {
            this.Upgraded = true; // to restrict comparing with legacy XML serialization
        }

        /// <summary>
        /// Returns the static ProjectFile flag, so whether comparisons run is decided for the whole
        /// project rather than for each instance.
        /// </summary>
        public override bool CanRunExperiments
        {
            get
            {
                return ProjectFile.CanRunExperiments;
            }
        }
        
        /// <summary>
        /// Calls Scientist.Science directly rather than RunExperiment, naming the experiment
        /// through ExperimentName. Scientist returns the Use branch's result, so the caller always
        /// gets Control's element. Both sides receive the same writer, name and createAction.
        /// </summary>
        public XElement CreateXElement(IXWriter writer, XName name, Action<XElement> createAction)
        {
            return Scientist.Science<XElement>(this.ExperimentName("CreateXElement"), experiment =>
            {
                // When Upgraded is true, as the serialization constructor sets it, any mismatch is
                // ignored instead of reported.
                experiment.Ignore((a, b) => this.Upgraded);
                // This comparison short-circuits to true for Upgraded instances. Otherwise it
                // falls to CompareXElements on the two produced elements.
                experiment.Compare((a, b) => this.Upgraded || CompareXElements(a, b));
                experiment.Use(() => this.Control.CreateXElement(writer, name, createAction));
                experiment.Try(() => this.Candidate.CreateXElement(writer, name, createAction));
            });
        }

        #region IAssetConsumer
        /// <summary>
        /// Each IAssetConsumer read casts both sides to the interface inside its branch. A side
        /// that does not implement it throws InvalidCastException within that branch.
        /// </summary>
        public string ConsumerName
        {
            get
            {
                return this.RunExperiment<string>(experiment =>
                {
                    experiment.Use(() => ((Zaldaren.Model.IAssetConsumer)this.Control).ConsumerName);
                    experiment.Try(() => ((Zaldaren.Model.IAssetConsumer)this.Candidate).ConsumerName);
                });
            }
        }
        public Zaldaren.Model.IAssetConsumerSlide ConsumerSlide
        {
            get
            {
                return this.RunExperiment<Zaldaren.Model.IAssetConsumerSlide>(experiment =>
                {
                    experiment.Use(() => ((Zaldaren.Model.IAssetConsumer)this.Control).ConsumerSlide);
                    experiment.Try(() => ((Zaldaren.Model.IAssetConsumer)this.Candidate).ConsumerSlide);
                });
            }
        }
        public Zaldaren.Model.IndexPath IndexPath
        {
            get
            {
                return this.RunExperiment<Zaldaren.Model.IndexPath>(experiment =>
                {
                    experiment.Use(() => ((Zaldaren.Model.IAssetConsumer)this.Control).IndexPath);
                    experiment.Try(() => ((Zaldaren.Model.IAssetConsumer)this.Candidate).IndexPath);
                });
            }
        }
        public bool IsContainedWithinScene(object scene)
        {
            return this.RunExperiment<bool>(experiment =>
            {
                experiment.Use(() => ((Zaldaren.Model.IAssetConsumer)this.Control).IsContainedWithinScene(scene));
                experiment.Try(() => ((Zaldaren.Model.IAssetConsumer)this.Candidate).IsContainedWithinScene(scene));
            });
        }
        public bool IsContainedWithinSlide(object slide)
        {
            return this.RunExperiment<bool>(experiment =>
            {
                experiment.Use(() => ((Zaldaren.Model.IAssetConsumer)this.Control).IsContainedWithinSlide(slide));
                experiment.Try(() => ((Zaldaren.Model.IAssetConsumer)this.Candidate).IsContainedWithinSlide(slide));
            });
        }
        public void Navigate()
        {
            // do not navigate twice
            ((Zaldaren.Model.IAssetConsumer)this.Control).Navigate();
        }
        #endregion

        #region IAssetUser
        /// <summary>
        /// Only Control is handed the calculator, so Candidate's asset references are never added
        /// to the count.
        /// </summary>
        public void AddAssetReference(Zaldaren.Model.IAssetUsageCalculator calculator)
        {
            ((IAssetUser)this.Control).AddAssetReference(calculator);
        }
        /// <summary>
        /// The replacement goes to both sides, so asset reads compared afterwards start from the
        /// same replaced asset.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            ((IAssetUser)this.Control).ReplaceAsset(replacementAssetInfo);
            ((IAssetUser)this.Candidate).ReplaceAsset(replacementAssetInfo);
        }
        #endregion

        #region IUndoRedoObject
        /// <summary>
        /// The undo label comes from Control alone; no comparison runs.
        /// </summary>
        public string UndoActionName
        {
            get
            {
                return ((Zaldaren.Undo.IUndoRedoObject)this.Control).UndoActionName;
            }
        }

        /// <summary>
        /// Always true, whatever the wrapped objects report.
        /// </summary>
        public bool CanRegisterUndo
        {
            get
            {
                return true;
            }
        }

        #region Equality
        /// <summary>
        /// True when obj equals Control, equals Candidate, or is this very wrapper. So a wrapper
        /// compares equal to its own unwrapped Control when asked from the wrapper's side.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Control.Equals(obj) || this.Candidate.Equals(obj) || this == obj;
        }

        /// <summary>
        /// The hash comes from Control alone, matching the Control branch of Equals. Two wrappers
        /// whose Controls hash alike therefore hash alike too.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Control.GetHashCode();
        }

        /// <summary>
        /// The right operand is typed IAppearance, so comparing a wrapper with a bare appearance
        /// goes through Equals above rather than reference equality.
        /// </summary>
        public static bool operator ==(AppearanceExperiment experiment, IAppearance appearance)
        {
            // A null left side equals only a null right side.
            if (ReferenceEquals(experiment, null)) return ReferenceEquals(appearance, null);
            return experiment.Equals(appearance);
        }

        /// <summary>
        /// Mirror of ==: a null left side differs from any non-null right side, and otherwise the
        /// result of Equals is negated.
        /// </summary>
        public static bool operator !=(AppearanceExperiment experiment, IAppearance appearance)
        {
            if (ReferenceEquals(experiment, null)) return !ReferenceEquals(appearance, null);
            return !experiment.Equals(appearance);
        }
        #endregion

        /// <summary>
        /// Adds this wrapper, not Control, to the undo group. Undo snapshots are therefore taken
        /// and restored through CopyData and AssignData below.
        /// </summary>
        public void RegisterUndo(string actionName)
        {
            // With no UndoManager the null-conditional yields a null group. A using statement
            // accepts null and skips Dispose.
            using (var undoGroup = this.UndoManager?.BeginUndoGrouping(actionName))
            {
                // Prevents calling Add on a null group. So with no manager nothing is recorded and
                // no exception is raised.
                if (undoGroup == null) return;
                undoGroup.Add(this);
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Disposes Control, then Candidate.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)this.Control).Dispose();
            ((IDisposable)this.Candidate).Dispose();
        }
        #endregion

        #region IAssignData
        /// <summary>
        /// The snapshot is taken from Control alone. AssignData then writes that single state into
        /// both sides, so after an undo Candidate holds Control's state rather than its own earlier
        /// one.
        /// </summary>
        public Zaldaren.Model.IHistoryState CopyData()
        {
            return ((Zaldaren.Model.IAssignData)this.Control).CopyData();
        }

        public void AssignData(Zaldaren.Model.IHistoryState state)
        {
            ((Zaldaren.Model.IAssignData)this.Control).AssignData(state);
            ((Zaldaren.Model.IAssignData)this.Candidate).AssignData(state);
        }
        #endregion

        #region IAppearance
        /// <summary>
        /// The plain getters below follow one pattern: Use reads Control, Try reads the same member
        /// on Candidate, and both go to RunExperiment. Setters assign the same value to Control and
        /// then to Candidate.
        /// </summary>
        public IAssets Assets
        {
            get
            {
                return this.RunExperiment<IAssets>(experiment =>
                {
                    experiment.Use(() => this.Control.Assets);
                    experiment.Try(() => this.Candidate.Assets);
                });
            }
        }

		/// <summary>
		/// Returns a MarginsExperiment built on first access and cached in margins. Its lambdas
		/// read Control.Margins and Candidate.Margins when invoked, not when the cache is built, so
		/// the cached wrapper keeps pointing at whatever each side currently holds.
		/// </summary>
		public IMargins Margins
		{
			get
			{
				return margins ?? (margins = new MarginsExperiment(
					() => this.Control.Margins, 
					() => this.Candidate.Margins));
			}
			set
			{
				// Control keeps the caller's object. Candidate gets a new Margins built from the
				// value's XML, written with a null writer under the name Margins, so the two sides
				// never hold the same margins instance from this setter. The value must be
				// non-null and implement IXElementCreator; otherwise the call throws after Control
				// has already been set.
				this.Control.Margins = value;
				this.Candidate.Margins = new Margins(
                    new Zaldaren.DataModel.Drawing.MarginsModel(((IXElementCreator)value).CreateXElement(null, "Margins")));
			}
		}
		private IMargins margins;

		public Zaldaren.DataModel.Enums.FillType FillType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.FillType>(experiment =>
				{
					experiment.Use(() => this.Control.FillType);
					experiment.Try(() => this.Candidate.FillType);
				});
			}
			set
			{
				this.Control.FillType = value;
				this.Candidate.FillType = value;
			}
		}

		public Zaldaren.DataModel.Enums.LineType LineType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.LineType>(experiment =>
				{
					experiment.Use(() => this.Control.LineType);
					experiment.Try(() => this.Candidate.LineType);
				});
			}
			set
			{
				this.Control.LineType = value;
				this.Candidate.LineType = value;
			}
		}

		public Zaldaren.DataModel.Enums.ReflectionType ReflectionType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.ReflectionType>(experiment =>
				{
					experiment.Use(() => this.Control.ReflectionType);
					experiment.Try(() => this.Candidate.ReflectionType);
				});
			}
			set
			{
				this.Control.ReflectionType = value;
				this.Candidate.ReflectionType = value;
			}
		}

		public Zaldaren.DataModel.Enums.GlowType GlowType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.GlowType>(experiment =>
				{
					experiment.Use(() => this.Control.GlowType);
					experiment.Try(() => this.Candidate.GlowType);
				});
			}
			set
			{
				this.Control.GlowType = value;
				this.Candidate.GlowType = value;
			}
		}

		public ThemeColor GlowColor
		{
			get
			{
				return this.RunExperiment<ThemeColor>(experiment =>
				{
					// ThemeColor is compared by its XML form rather than by Equals. Each color is
					// written as a "clr" element and the two elements go to CompareXElements.
					experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
					experiment.Use(() => this.Control.GlowColor);
					experiment.Try(() => this.Candidate.GlowColor);
				});
			}
			set
			{
				this.Control.GlowColor = value;
				this.Candidate.GlowColor = value;
			}
		}

		public int GlowSpread
		{
			get
			{
				return this.RunExperiment<int>(experiment =>
				{
					experiment.Use(() => this.Control.GlowSpread);
					experiment.Try(() => this.Candidate.GlowSpread);
				});
			}
			set
			{
				this.Control.GlowSpread = value;
				this.Candidate.GlowSpread = value;
			}
		}

		public Zaldaren.DataModel.Enums.SoftEdgeType SoftEdgeType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.SoftEdgeType>(experiment =>
				{
					experiment.Use(() => this.Control.SoftEdgeType);
					experiment.Try(() => this.Candidate.SoftEdgeType);
				});
			}
			set
			{
				this.Control.SoftEdgeType = value;
				this.Candidate.SoftEdgeType = value;
			}
		}

		public float SoftEdgeSpread
		{
			get
			{
				return this.RunExperiment<float>(experiment =>
				{
					experiment.Use(() => this.Control.SoftEdgeSpread);
					experiment.Try(() => this.Candidate.SoftEdgeSpread);
				});
			}
			set
			{
				this.Control.SoftEdgeSpread = value;
				this.Candidate.SoftEdgeSpread = value;
			}
		}

		public bool InnerStroke
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.InnerStroke);
					experiment.Try(() => this.Candidate.InnerStroke);
				});
			}
			set
			{
				this.Control.InnerStroke = value;
				this.Candidate.InnerStroke = value;
			}
		}

		public ThemeColor InnerStrokeColor
		{
			get
			{
				return this.RunExperiment<ThemeColor>(experiment =>
				{
					// Same XML-based color comparison as GlowColor.
					experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
					experiment.Use(() => this.Control.InnerStrokeColor);
					experiment.Try(() => this.Candidate.InnerStrokeColor);
				});
			}
			set
			{
				this.Control.InnerStrokeColor = value;
				this.Candidate.InnerStrokeColor = value;
			}
		}

		public int InnerStrokeWidth
		{
			get
			{
				return this.RunExperiment<int>(experiment =>
				{
					experiment.Use(() => this.Control.InnerStrokeWidth);
					experiment.Try(() => this.Candidate.InnerStrokeWidth);
				});
			}
			set
			{
				this.Control.InnerStrokeWidth = value;
				this.Candidate.InnerStrokeWidth = value;
			}
		}

		public Zaldaren.DataModel.Enums.FillType OverlayFillType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.FillType>(experiment =>
				{
					experiment.Use(() => this.Control.OverlayFillType);
					experiment.Try(() => this.Candidate.OverlayFillType);
				});
			}
			set
			{
				this.Control.OverlayFillType = value;
				this.Candidate.OverlayFillType = value;
			}
		}

		public bool Shine
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.Shine);
					experiment.Try(() => this.Candidate.Shine);
				});
			}
			set
			{
				this.Control.Shine = value;
				this.Candidate.Shine = value;
			}
		}

		/// <summary>
		/// Read-only, so no value is pushed to either side; reading only runs the comparison.
		/// </summary>
		public bool UsesDefaults
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.UsesDefaults);
					experiment.Try(() => this.Candidate.UsesDefaults);
				});
			}
		}

		public bool Visible
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.Visible);
					experiment.Try(() => this.Candidate.Visible);
				});
			}
		}

		public bool HasFormat3D
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.HasFormat3D);
					experiment.Try(() => this.Candidate.HasFormat3D);
				});
			}
		}

		public bool HasEffects
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.HasEffects);
					experiment.Try(() => this.Candidate.HasEffects);
				});
			}
		}

		public ThemeColor ForeColor
		{
			get
			{
				return this.RunExperiment<ThemeColor>(experiment =>
				{
					// Same XML-based color comparison as GlowColor.
					experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
					experiment.Use(() => this.Control.ForeColor);
					experiment.Try(() => this.Candidate.ForeColor);
				});
			}
			set
			{
				this.Control.ForeColor = value;
				this.Candidate.ForeColor = value;
			}
		}

		public bool HasForeColor
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.HasForeColor);
					experiment.Try(() => this.Candidate.HasForeColor);
				});
			}
		}

		public ThemeColor LinkColor
		{
			get
			{
				return this.RunExperiment<ThemeColor>(experiment =>
				{
					// Read-only color compared by XML as above; the interface gives no setter
					// here.
					experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
					experiment.Use(() => this.Control.LinkColor);
					experiment.Try(() => this.Candidate.LinkColor);
				});
			}
		}

		public string DefaultFontName
		{
			get
			{
				return this.RunExperiment<string>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultFontName);
					experiment.Try(() => this.Candidate.DefaultFontName);
				});
			}
			set
			{
				this.Control.DefaultFontName = value;
				this.Candidate.DefaultFontName = value;
			}
		}

		public float DefaultFontSize
		{
			get
			{
				return this.RunExperiment<float>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultFontSize);
					experiment.Try(() => this.Candidate.DefaultFontSize);
				});
			}
			set
			{
				this.Control.DefaultFontSize = value;
				this.Candidate.DefaultFontSize = value;
			}
		}

		public ThemeColor DefaultForeColor
		{
			get
			{
				return this.RunExperiment<ThemeColor>(experiment =>
				{
					// Same XML-based color comparison; the setter below writes the identical
					// ThemeColor object to both sides.
					experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
					experiment.Use(() => this.Control.DefaultForeColor);
					experiment.Try(() => this.Candidate.DefaultForeColor);
				});
			}
			set
			{
                this.Control.DefaultForeColor = value;
                this.Candidate.DefaultForeColor = value;
			}
		}

		public System.Drawing.Color DefaultLinkColor
		{
			get
			{
				return this.RunExperiment<System.Drawing.Color>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultLinkColor);
					experiment.Try(() => this.Candidate.DefaultLinkColor);
				});
			}
			set
			{
				this.Control.DefaultLinkColor = value;
				this.Candidate.DefaultLinkColor = value;
			}
		}

		public System.Drawing.FontStyle DefaultFontStyle
		{
			get
			{
				return this.RunExperiment<System.Drawing.FontStyle>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultFontStyle);
					experiment.Try(() => this.Candidate.DefaultFontStyle);
				});
			}
			set
			{
				this.Control.DefaultFontStyle = value;
				this.Candidate.DefaultFontStyle = value;
			}
		}

		public Zaldaren.Model.ITextStyleRef DefaultTextStyle
		{
			get
			{
				return this.RunExperiment<Zaldaren.Model.ITextStyleRef>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultTextStyle);
					experiment.Try(() => this.Candidate.DefaultTextStyle);
				});
			}
			set
			{
				this.Control.DefaultTextStyle = value;
				this.Candidate.DefaultTextStyle = value;
			}
		}

		public Zaldaren.DataModel.Enums.CapitalizationType DefaultCapitalizationType
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.CapitalizationType>(experiment =>
				{
					experiment.Use(() => this.Control.DefaultCapitalizationType);
					experiment.Try(() => this.Candidate.DefaultCapitalizationType);
				});
			}
			set
			{
				this.Control.DefaultCapitalizationType = value;
				this.Candidate.DefaultCapitalizationType = value;
			}
		}

		public System.Guid QuickStyleGuid
		{
			get
			{
				return this.RunExperiment<System.Guid>(experiment =>
				{
					experiment.Use(() => this.Control.QuickStyleGuid);
					experiment.Try(() => this.Candidate.QuickStyleGuid);
				});
			}
		}

		public IQuickStyle QuickStyle
		{
			get
			{
				return this.RunExperiment<IQuickStyle>(experiment =>
				{
					experiment.Use(() => this.Control.QuickStyle);
					experiment.Try(() => this.Candidate.QuickStyle);
				});
			}
			set
			{
				this.Control.QuickStyle = value;
				this.Candidate.QuickStyle = value;
			}
		}

		public IBackgroundStyle BackgroundStyle
		{
			get
			{
				return this.RunExperiment<IBackgroundStyle>(experiment =>
				{
					experiment.Use(() => this.Control.BackgroundStyle);
					// The getter compares with the experiment's default comparison, not the XML
					// comparison used after the setter.
					experiment.Try(() => this.Candidate.BackgroundStyle);
				});
			}
			set
			{
				this.Control.BackgroundStyle = value;
				this.Candidate.BackgroundStyle = value;
                // After both sides take the style, the whole appearances are compared through
                // CompareXElementCreators. A divergence caused by this write is checked at once
                // rather than on a later read.
                CompareXElementCreators(this.Control, this.Candidate);
			}
		}

		public Zaldaren.DataModel.Enums.ThemeColorScheme ColorScheme
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.ThemeColorScheme>(experiment =>
				{
					experiment.Use(() => this.Control.ColorScheme);
					experiment.Try(() => this.Candidate.ColorScheme);
				});
			}
		}
		public Zaldaren.DataModel.Enums.ThemeColorScheme ColorSchemeOverride
		{
			get
			{
				return this.RunExperiment<Zaldaren.DataModel.Enums.ThemeColorScheme>(experiment =>
				{
					experiment.Use(() => this.Control.ColorSchemeOverride);
					experiment.Try(() => this.Candidate.ColorSchemeOverride);
				});
			}
			set
			{
				this.Control.ColorSchemeOverride = value;
				this.Candidate.ColorSchemeOverride = value;
			}
		}

		public IAppearance AdornmentAppearance
		{
			get
			{
				return this.RunExperiment<IAppearance>(experiment =>
				{
					// Nested appearances are compared by the whole-object XML comparison used
					// after writes, not by default equality.
					experiment.Compare(CompareXElementCreators);
					experiment.Use(() => this.Control.AdornmentAppearance);
					experiment.Try(() => this.Candidate.AdornmentAppearance);
				});
			}
			set
			{
				this.Control.AdornmentAppearance = value;
				this.Candidate.AdornmentAppearance = value;
			}
		}

		public ISolid SolidFill
		{
			get
			{
				// Cached SolidExperiment with no setter; changes to the solid fill go through the
				// returned object.
				return solidFill ?? (this.solidFill = new SolidExperiment(
					() => this.Control.SolidFill,
					() => this.Candidate.SolidFill));
			}
		}
		private ISolid solidFill;

		public IGradient GradientFill
		{
			get
			{
				return gradientFill ?? (gradientFill = new GradientExperiment(
					() => this.Control.GradientFill,
					() => this.Candidate.GradientFill));
			}
			set
			{
				this.Control.GradientFill = value;
				// Null clears Candidate's gradient. Otherwise Candidate gets a new
				// DataModel.Gradient of EffectType.Fill rebuilt from the value's GradientFill XML,
				// while Control keeps the caller's object.
				this.Candidate.GradientFill = value == null ? null : new DataModel.Gradient(EffectType.Fill,
					new Zaldaren.DataModel.Design.Appearance.Gradient.GradientFillModel(
                        ((IXElementCreator)value).CreateXElement(null, "GradientFill")), null);
			}
		}
		private IGradient gradientFill;

		public IPictureFill PictureFill
		{
			get
			{
				return pictureFill ?? (pictureFill = new PictureFillExperiment(
					() => this.Control.PictureFill,
					() => this.Candidate.PictureFill));
			}
		}
		private IPictureFill pictureFill;

		public IPatternFill PatternFill
		{
			get
			{
				return patternFill ?? (patternFill = new PatternFillExperiment(
					() => this.Control.PatternFill,
					() => this.Candidate.PatternFill));
			}
		}
		private IPatternFill patternFill;

		public ILineStyle LineStyle
		{
			get
			{
				return lineStyle ?? (lineStyle = new LineStyleExperiment(
					() => this.Control.LineStyle,
					() => this.Candidate.LineStyle));
			}
			set
			{
				this.Control.LineStyle = value;
				// Rebuilds Candidate's line style from the value's LineStyle XML, as the Margins
				// setter does. There is no null branch: a null value throws here after
				// Control.LineStyle has already been assigned.
				this.Candidate.LineStyle = new DataModel.LineStyle(
					new Zaldaren.DataModel.Design.Appearance.LineStyle.LineStyleModel(((IXElementCreator)value).CreateXElement(null, "LineStyle")), null);
			}
		}
		private ILineStyle lineStyle;

		public ISolid SolidLine
		{
			get
			{
				// SolidLine and GradientLine use separate cache fields from SolidFill and
				// GradientFill, although they share wrapper types.
				return solidLine ?? (solidLine = new SolidExperiment(
					() => this.Control.SolidLine,
					() => this.Candidate.SolidLine));
			}
		}
		private ISolid solidLine;

		public IGradient GradientLine
		{
			get
			{
				return gradientLine ?? (gradientLine = new GradientExperiment(
					() => this.Control.GradientLine,
					() => this.Candidate.GradientLine));
			}
		}
		private IGradient gradientLine;

		public IShadow Shadow
		{
			get
			{
				return shadow ?? (shadow = new ShadowExperiment(
					() => this.Control.Shadow,
					() => this.Candidate.Shadow));
			}
		}
		private IShadow shadow;

		public bool? DefaultTextShadow
		{
            get;
            set;
		}

		public IFormat3D Format3D
		{
			get
			{
				return format3D ?? (format3D = new Format3DExperiment(
					() => this.Control.Format3D,
					() => this.Candidate.Format3D));
			}
			set
			{
				this.Control.Format3D = value;
				// Both sides receive the same IFormat3D instance here. LineStyle and GradientFill
				// instead rebuild Candidate's copy from XML.
				this.Candidate.Format3D = value;
			}
		}
		private IFormat3D format3D;

		public IGradientOverlay GradientOverlayFill
		{
			get
			{
				// Cached like the other nested parts; IAppearancePrivateData.GradientOverlay below
				// compares freshly on each read instead.
				return gradientOverlayFill ?? (gradientOverlayFill = new GradientOverlayExperiment(
					() => this.Control.GradientOverlayFill,
					() => this.Candidate.GradientOverlayFill));
			}
		}
		private IGradientOverlay gradientOverlayFill;

		public Guid AssetLibraryAssetGuid
		{
			get
			{
				return this.RunExperiment<Guid>(experiment =>
				{
					experiment.Use(() => this.Control.AssetLibraryAssetGuid);
					experiment.Try(() => this.Candidate.AssetLibraryAssetGuid);
				});
			}
		}

		/// <summary>
		/// Read from Control only, with no comparison. The setter gives both sides the same
		/// callback, which Run also relies on.
		/// </summary>
		public IAppearanceCallback Callback
		{
			get
			{
				return this.Control.Callback;
			}
			set
			{
				this.Control.Callback = value;
				this.Candidate.Callback = value;
			}
		}

		public bool LivePreviewing
		{
			get
			{
				// Read from Control only, with no comparison; Candidate's live-preview state is
				// never checked.
				return this.Control.LivePreviewing;
			}
		}

		public bool HasTransparentFill
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.HasTransparentFill);
					experiment.Try(() => this.Candidate.HasTransparentFill);
				});
			}
		}

		public float StrokeWidthInPixels
		{
			get
			{
				return this.RunExperiment<float>(experiment =>
				{
					experiment.Use(() => this.Control.StrokeWidthInPixels);
					experiment.Try(() => this.Candidate.StrokeWidthInPixels);
				});
			}
		}

		public System.Drawing.Drawing2D.PenAlignment PenAlignment
		{
			get
			{
				return this.RunExperiment<System.Drawing.Drawing2D.PenAlignment>(experiment =>
				{
					experiment.Use(() => this.Control.PenAlignment);
					experiment.Try(() => this.Candidate.PenAlignment);
				});
			}
			set
			{
				this.Control.PenAlignment = value;
				this.Candidate.PenAlignment = value;
			}
		}

		public bool Suspended
		{
			get
			{
				return this.RunExperiment<bool>(experiment =>
				{
					experiment.Use(() => this.Control.Suspended);
					experiment.Try(() => this.Candidate.Suspended);
				});
			}
		}

        /// <summary>
        /// Returns this wrapper, so calls through PrivateData land on the explicit
        /// IAppearancePrivateData members below, never on a wrapped object directly.
        /// </summary>
        public IAppearancePrivateData PrivateData
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Explicit members cast each side with `as`. A side that does not implement
        /// IAppearancePrivateData yields null, and the member access then throws
        /// NullReferenceException.
        /// </summary>
        Zaldaren.DataModel.Enums.FillType IAppearancePrivateData.FillType
        {
            get
            {
                return this.RunExperiment<Zaldaren.DataModel.Enums.FillType>(experiment =>
                {
                    experiment.Use(() => (this.Control as IAppearancePrivateData).FillType);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).FillType);
                });
            }
            set
            {
                (this.Control as IAppearancePrivateData).FillType = value;
                (this.Candidate as IAppearancePrivateData).FillType = value;
            }
        }

        Zaldaren.DataModel.Enums.LineType IAppearancePrivateData.LineType
        {
            get
            {
                return this.RunExperiment<Zaldaren.DataModel.Enums.LineType>(experiment =>
                {
                    experiment.Use(() => (this.Control as IAppearancePrivateData).LineType);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).LineType);
                });
            }
            set
            {
                (this.Control as IAppearancePrivateData).LineType = value;
                (this.Candidate as IAppearancePrivateData).LineType = value;
            }
        }

        /// <summary>
        /// Write-only through this interface: the value goes to both sides and nothing is read back
        /// for comparison.
        /// </summary>
        Zaldaren.DataModel.Enums.FillType IAppearancePrivateData.OverlayFillType
        {
            set
            {
                (this.Control as IAppearancePrivateData).OverlayFillType = value;
                (this.Candidate as IAppearancePrivateData).OverlayFillType = value;
            }
        }

        ThemeColor IAppearancePrivateData.ForeColor
        {
            set
            {
                (this.Control as IAppearancePrivateData).ForeColor = value;
                (this.Candidate as IAppearancePrivateData).ForeColor = value;
            }
        }

        string IAppearancePrivateData.DefaultFontName
        {
            get
            {
                return this.RunExperiment<string>(experiment =>
                {
                    experiment.Use(() => (this.Control as IAppearancePrivateData).DefaultFontName);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).DefaultFontName);
                });
            }
            set
            {
                (this.Control as IAppearancePrivateData).DefaultFontName = value;
                (this.Candidate as IAppearancePrivateData).DefaultFontName = value;
            }
        }

        Zaldaren.DataModel.Enums.GlowType IAppearancePrivateData.GlowType
        {
            set
            {
                (this.Control as IAppearancePrivateData).GlowType = value;
                (this.Candidate as IAppearancePrivateData).GlowType = value;
            }
        }

        /// <summary>
        /// Private-data reads of nested parts are compared as whole XML creators on every read,
        /// rather than being wrapped in cached sub-experiments as the public properties are.
        /// </summary>
        IMargins IAppearancePrivateData.Margins
        {
            get
            {
                return this.RunExperiment<IMargins>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).Margins);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).Margins);
                });
            }
        }

        ISolid IAppearancePrivateData.SolidFill
        {
            get
            {
                return this.RunExperiment<ISolid>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).SolidFill);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).SolidFill);
                });
            }
        }

        IGradient IAppearancePrivateData.GradientFill
        {
            get
            {
                return this.RunExperiment<IGradient>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).GradientFill);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).GradientFill);
                });
            }
        }


        IPictureFill IAppearancePrivateData.PictureFill
        {
            get
            {
                return this.RunExperiment<IPictureFill>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).PictureFill);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).PictureFill);
                });
            }
        }

        IPatternFill IAppearancePrivateData.PatternFill
        {
            get
            {
                return this.RunExperiment<IPatternFill>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).PatternFill);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).PatternFill);
                });
            }
        }

        ILineStyle IAppearancePrivateData.LineStyle
        {
            get
            {
                return this.RunExperiment<ILineStyle>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).LineStyle);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).LineStyle);
                });
            }
        }

        ISolid IAppearancePrivateData.SolidLine
        {
            get
            {
                return this.RunExperiment<ISolid>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).SolidLine);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).SolidLine);
                });
            }
        }

        /// <summary>
        /// The one cached private member: a GradientExperiment kept in privateGradientLine,
        /// separate from gradientLine, because its lambdas read the private interface's
        /// GradientLine on each side.
        /// </summary>
        IGradient IAppearancePrivateData.GradientLine
        {
            get
            {
                return this.privateGradientLine ?? (this.privateGradientLine = new GradientExperiment(
                    () => (this.Control as IAppearancePrivateData).GradientLine,
                    () => (this.Candidate as IAppearancePrivateData).GradientLine));
            }
        }
        private IGradient privateGradientLine;

        IGradientOverlay IAppearancePrivateData.GradientOverlay
        {
            get
            {
                return this.RunExperiment<IGradientOverlay>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).GradientOverlay);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).GradientOverlay);
                });
            }
        }

        IShadow IAppearancePrivateData.Shadow
        {
            get
            {
                return this.RunExperiment<IShadow>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).Shadow);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).Shadow);
                });
            }
        }

        IFormat3D IAppearancePrivateData.Format3D
        {
            get
            {
                return this.RunExperiment<IFormat3D>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).Format3D);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).Format3D);
                });
            }
        }

        IRotation3D IAppearancePrivateData.Rotation3D
        {
            get
            {
                return this.RunExperiment<IRotation3D>(experiment =>
                {
                    experiment.Compare((a, b) => CompareXElementCreators(a, b));
                    experiment.Use(() => (this.Control as IAppearancePrivateData).Rotation3D);
                    experiment.Try(() => (this.Candidate as IAppearancePrivateData).Rotation3D);
                });
            }
        }

        #region Methods
        /// <summary>
        /// Asks ObjectCloner for a clone typed as AppearanceExperiment, so the result is a wrapper
        /// rather than a bare Control or Candidate.
        /// </summary>
        public IAppearance DeepClone()
        {
            return ObjectCloner.Clone<AppearanceExperiment>(this);
        }
		/// <summary>
		/// Default appearances come from Control alone, with no comparison.
		/// </summary>
		public IAppearance GetDefaultAppearance(AppearanceDefault prop)
		{
			return this.Control.GetDefaultAppearance(prop);
		}

		/// <summary>
		/// The same child object is added to both sides, so that child is shared between Control
		/// and Candidate.
		/// </summary>
		public void AddChildAppearance(object key, IAppearance appearance)
		{
			this.Control.AddChildAppearance(key, appearance);
			this.Candidate.AddChildAppearance(key, appearance);
		}

		/// <summary>
		/// The same clip rectangle and shadow flag go to both sides. RectangleF is a value type, so
		/// neither side can alter the other's copy.
		/// </summary>
		public System.Drawing.RectangleF DisplayRectangle(System.Drawing.RectangleF clipRect, bool includeShadow = true)
		{
			return this.RunExperiment<System.Drawing.RectangleF>(experiment =>
			{
				experiment.Use(() => this.Control.DisplayRectangle(clipRect, includeShadow));
				experiment.Try(() => this.Candidate.DisplayRectangle(clipRect, includeShadow));
			});
		}

		/// <summary>
		/// Suspend, Resume, BeginUpdate, EndUpdate and the live-preview pair are each forwarded to
		/// both sides, Control first, so both move through the same state sequence.
		/// </summary>
		public void Suspend()
		{
			this.Control.Suspend();
			this.Candidate.Suspend();
		}

		public void Resume()
		{
			this.Control.Resume();
			this.Candidate.Resume();
		}

		public void BeginUpdate()
		{
			this.Control.BeginUpdate();
			this.Candidate.BeginUpdate();
		}

		public void EndUpdate()
		{
			this.Control.EndUpdate();
			this.Candidate.EndUpdate();
		}

		public void BeginLivePreview()
		{
			this.Control.BeginLivePreview();
			this.Candidate.BeginLivePreview();
		}

		public void EndLivePreview()
		{
			this.Control.EndLivePreview();
			this.Candidate.EndLivePreview();
		}

		public System.Drawing.Color GetForeColorValue(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
		{
			return this.RunExperiment<System.Drawing.Color>(experiment =>
			{
				experiment.Use(() => this.Control.GetForeColorValue(drawingTheme));
				experiment.Try(() => this.Candidate.GetForeColorValue(drawingTheme));
			});
		}

		public float GetDefaultFontSize()
		{
			return this.RunExperiment<float>(experiment =>
			{
				experiment.Use(() => this.Control.GetDefaultFontSize());
				experiment.Try(() => this.Candidate.GetDefaultFontSize());
			});
		}

		/// <summary>
		/// Both sides are set to the same absolute size, which brings them back in line even if
		/// they differed.
		/// </summary>
		public void SetDefaultFontSize(float fontSize)
		{
			this.Control.SetDefaultFontSize(fontSize);
			this.Candidate.SetDefaultFontSize(fontSize);
		}

		/// <summary>
		/// Each side scales its own current size, so an existing difference carries through. For
		/// example, sizes of 10 and 12 scaled by 1.5 become 15 and 18.
		/// </summary>
		public void ScaleDefaultFontSize(float scale)
		{
			this.Control.ScaleDefaultFontSize(scale);
			this.Candidate.ScaleDefaultFontSize(scale);
		}

		public void ClearCache()
		{
			this.Control.ClearCache();
			this.Candidate.ClearCache();
		}

		public void Reset()
		{
			this.Control.Reset();
			this.Candidate.Reset();
		}

		public void ResetPictureFormat()
		{
			this.Control.ResetPictureFormat();
			this.Candidate.ResetPictureFormat();
		}

		public void SetPictureStyle(IPictureStyle pictureStyle)
		{
			this.Control.SetPictureStyle(pictureStyle);
			this.Candidate.SetPictureStyle(pictureStyle);
		}

		/// <summary>
		/// Both sides copy from the same source object; neither copies from the other.
		/// </summary>
		public void CopyFrom(IAppearance source)
		{
			this.Control.CopyFrom(source);
			this.Candidate.CopyFrom(source);
		}

		public void Change(bool restore = false)
		{
			this.Control.Change(restore);
			this.Candidate.Change(restore);
		}

		/// <summary>
		/// After both sides hardcode theme colors, the whole appearances are compared, so a
		/// difference introduced here is checked immediately.
		/// </summary>
		public void HardcodeThemeColors(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
		{
			this.Control.HardcodeThemeColors(drawingTheme);
			this.Candidate.HardcodeThemeColors(drawingTheme);
            CompareXElementCreators(this.Control, this.Candidate);
		}

		/// <summary>
		/// Same pattern as HardcodeThemeColors: apply to both, then compare the whole appearances.
		/// </summary>
		public void FlattenHierarchy(Zaldaren.Drawing.Theme.DrawingTheme drawingTheme)
		{
			this.Control.FlattenHierarchy(drawingTheme);
			this.Candidate.FlattenHierarchy(drawingTheme);
            CompareXElementCreators(this.Control, this.Candidate);
		}

		/// <summary>
		/// Every Paint overload and PaintFill draws with Control alone. Candidate never paints, so
		/// each call produces Graphics output exactly once.
		/// </summary>
		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, AppearanceDrawState state = AppearanceDrawState.All, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, state, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, float rotation, AppearanceDrawState state = AppearanceDrawState.All, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, rotation, state, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, float rotation, AppearanceDrawState state, System.Drawing.RectangleF itemBounds, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, rotation, state, itemBounds, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, AppearanceDrawState state, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, state, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, float rotation, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, rotation, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, float rotation, AppearanceDrawState state, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, rotation, state, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, float rotation, AppearanceDrawState state, bool rotateWithShape, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, rotation, state, rotateWithShape, transform);
		}

		public void Paint(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics graphics, System.Drawing.RectangleF r, System.Drawing.Drawing2D.GraphicsPath path, float rotation, AppearanceDrawState state, bool rotateWithShape, System.Drawing.RectangleF itemBounds, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.Paint(e, graphics, r, path, rotation, state, rotateWithShape, itemBounds, transform);
		}

		public void PaintFill(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e, System.Drawing.Graphics g, System.Drawing.Drawing2D.GraphicsPath path, System.Drawing.RectangleF r, AppearanceDrawState state, float rotation, System.Drawing.Drawing2D.GraphicsState gstate, bool rotateWithShape, System.Drawing.RectangleF itemBounds, System.Drawing.Drawing2D.Matrix transform = null)
		{
			this.Control.PaintFill(e, g, path, r, state, rotation, gstate, rotateWithShape, itemBounds, transform);
		}

		/// <summary>
		/// Candidate writes into a clone of v, so the caller's v carries only Control's shadow
		/// settings.
		/// </summary>
		public void SetShadow(Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData v, Zaldaren.Drawing.Theme.DrawingTheme drawingTheme, System.Drawing.RectangleF bounds, float rotation = 0, float strokeWidth = 1)
		{
			this.Control.SetShadow(v, drawingTheme, bounds, rotation, strokeWidth);
			this.Candidate.SetShadow((Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData)v.Clone(), drawingTheme, bounds, rotation, strokeWidth);
		}


		/// <summary>
		/// Candidate gets a fresh bwVectorShape built from the caller's DrawingTheme and a clone of
		/// v, so nothing it sets lands on the caller's shape or data. The service object is passed
		/// to both sides unchanged.
		/// </summary>
		public void SetAppearance(Zaldaren.Player.IPlayerService service, Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape vectorShape,Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData v, System.Drawing.RectangleF r, AppearanceDrawState state, System.Drawing.RectangleF itemBounds, float rotation, bool forceFill = false)
		{
			this.Control.SetAppearance(service, vectorShape, v, r, state, itemBounds, rotation, forceFill);
			this.Candidate.SetAppearance(service, new Zaldaren.Bridgewater.Player.Objects.StageObjects.bwVectorShape(vectorShape.DrawingTheme), 
				(Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData)v.Clone(), r, state, itemBounds, rotation, forceFill);
		}

		/// <summary>
		/// Candidate works on a clone, so the caller's v keeps only Control's reflection data.
		/// </summary>
		public void SetReflection(Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData v)
		{
			this.Control.SetReflection(v);
			this.Candidate.SetReflection((Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData)v.Clone());
		}


		/// <summary>
		/// Same cloning as SetReflection; the bounds are a value type and are copied to each call.
		/// </summary>
		public void Set3DFormat(Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData v, System.Drawing.RectangleF bounds)
		{
			this.Control.Set3DFormat(v, bounds);
			this.Candidate.Set3DFormat((Zaldaren.Bridgewater.Player.Objects.Data.bwVectorData)v.Clone(), bounds);
		}

		

		public bool IsCopyOperation(System.Runtime.Serialization.StreamingContext context)
		{
			return this.RunExperiment<bool>(experiment =>
			{
				experiment.Use(() => this.Control.IsCopyOperation(context));
				experiment.Try(() => this.Candidate.IsCopyOperation(context));
			});
		}

		/// <summary>
		/// Compared per effect, so a mismatch points at the specific VisualEffect argument.
		/// </summary>
		public bool SupportsEffect(VisualEffect effect)
		{
			return this.RunExperiment<bool>(experiment =>
			{
				experiment.Use(() => this.Control.SupportsEffect(effect));
				experiment.Try(() => this.Candidate.SupportsEffect(effect));
			});
		}
		#endregion
		#region Methods
		/// <summary>
		/// Both sides are told of the same change with the same old and new values.
		/// </summary>
		public void Changing(AppearanceProp prop, object oldValue, object newValue)
		{
			this.Control.Changing(prop, oldValue, newValue);
			this.Candidate.Changing(prop, oldValue, newValue);
		}

        /// <summary>
        /// Handlers attach to Control only. Events raised by Candidate never reach subscribers of
        /// this event.
        /// </summary>
        public event EventHandler AppearanceChanged
        {
            add
            {
                this.Control.AppearanceChanged += value;
            }
            remove
            {
                this.Control.AppearanceChanged -= value;
            }
        }

        /// <summary>
        /// Both sides are notified, but only Control's notification can reach handlers added
        /// through the event above.
        /// </summary>
        public void NotifyAppearanceChanged()
        {
            this.Control.NotifyAppearanceChanged();
            this.Candidate.NotifyAppearanceChanged();
        }
		#endregion
		#endregion
		#region ISerializable
		/// <summary>
		/// Forwards the deserialization callback to both sides, Control first; each side must
		/// implement IDeserializationCallback for the cast to succeed.
		/// </summary>
		public void OnDeserialization(object sender)
		{
			((System.Runtime.Serialization.IDeserializationCallback)this.Control).OnDeserialization(sender);
			((System.Runtime.Serialization.IDeserializationCallback)this.Candidate).OnDeserialization(sender);
		}
		#endregion

        #region Run Specific Properties
        /// <summary>
        /// Strips both elements in place, so the caller's XElements are changed, not copied.
        /// </summary>
        public static void RemoveKnownDifferencesFromXml(XElement element1, XElement element2)
        {
            RemoveKnownDifferencesFromXml(element1);
            RemoveKnownDifferencesFromXml(element2);
        }
        /// <summary>
        /// Removes the first gradOvrlyFill child, the name attribute and the first InnerStroke
        /// child, all at root level only; nested occurrences stay. Each ?. skips a missing node, so
        /// an element lacking them is left unchanged. For example, &lt;a
        /// name="x"&gt;&lt;InnerStroke/&gt;&lt;fill/&gt;&lt;/a&gt; becomes
        /// &lt;a&gt;&lt;fill/&gt;&lt;/a&gt;.
        /// </summary>
        public static void RemoveKnownDifferencesFromXml(XElement element)
        {
            element.Element("gradOvrlyFill")?.Remove();

            element.Attribute("name")?.Remove();
            element.Element("InnerStroke")?.Remove();
        }

        /// <summary>
        /// The base removal runs first, then the appearance-specific removal on the same two
        /// elements.
        /// </summary>
        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);
            RemoveKnownDifferencesFromXml(element1, element2);
        }

        /// <summary>
        /// Overwrites candidate's callback with control's before wrapping, so both report to the
        /// same listener, and mutates the candidate passed in. The pair is wrapped through the
        /// factory constructor, and whatever the base Run produces for xelement is returned.
        /// </summary>
        public static XElement Run(IAppearance control, IAppearance candidate, XElement xelement)
        {

            candidate.Callback = control.Callback;
            return new AppearanceExperiment(() => control, () => candidate).Run(xelement);
        }
        #endregion
    }
}
