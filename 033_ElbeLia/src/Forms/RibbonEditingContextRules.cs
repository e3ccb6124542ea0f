/*
 * Decides which contextual ribbon tab a selected shape should bring up. A shape type is resolved
 * through a type-to-context map, first by exact type and then by assignability. The result is
 * accepted only if the caller-supplied lookup says the tab for that context is loaded. The result
 * is then compared with the context already active.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using ElbeLia.Commands;
using ElbeLia.Shapes.Controls.Dials;
using ElbeLia.Shapes.Controls;
using ElbeLia.Shapes.Controls.Tables;

namespace ElbeLia.Forms
{
	public sealed class RibbonEditingContextRules
	{
		internal const string ContextMarker                 = "Marker";
		internal const string ContextMouse                  = "Mouse";
		internal const string ContextSlider                 = "Slider";
		internal const string ContextDial                   = "Dial";
		internal const string ContextBuiltInDial            = "BuiltInDial";
		internal const string ContextEngage                 = "Engage";
		internal const string ContextStoryboard             = "Storyboard";
		internal const string ContextTable                  = "Table";
        internal const string ContextThreeSixtyDegreeImage  = "ThreeSixtyDegreeImage";
        internal const string ContextSvg                    = "Svg";
        
		public RibbonEditingContextRules(Func<string, bool> ribbonTabByContextNameLookup)
		{
			this.ribbonTabByContextNameLookup = ribbonTabByContextNameLookup;
        }

		/// <summary>
		/// Supplied by the caller; returns whether a ribbon tab for the given context name is
		/// loaded.
		/// </summary>
		private readonly Func<string, bool> ribbonTabByContextNameLookup;

		/// <summary>
		/// MathEquation maps to an empty string, so those shapes resolve to no editing context.
		/// </summary>
		private readonly Dictionary<Type, string> shapeTypeToEditingContextMap = new Dictionary<Type, string>
		{
                { typeof(IMarkerShape                   ), ContextMarker                },
                { typeof(Shapes.IMouseCursorShape       ), ContextMouse                 },
                { typeof(Shapes.Controls.ISliderShape   ), ContextSlider                },
                { typeof(Shapes.IEngageWebObjectShape   ), ContextEngage                },
                { typeof(IDialShape                     ), ContextBuiltInDial           },
                { typeof(ITableShape                    ), ContextTable                 },
                { typeof(IThreeSixtyDegreeImageShape    ), ContextThreeSixtyDegreeImage },
                { typeof(IVectorGraphicShape            ), ContextSvg                   },
                { typeof(Zaldaren.Design.Shapes.MathEquations.MathEquation), string.Empty }
        };


		/// <summary>
		/// Returns (context, flag). The result is (empty, false) for a null shape, a shape with no
		/// context, or a context whose tab is not loaded. Otherwise flag is true; for example, with
		/// current "Table" a table shape gives ("Table", true), while with current "Slider" it
		/// gives ("", true).
		/// </summary>
		public Tuple<string, bool> GetEditingContextForShape(IShape shape, string currentContext)
        {
			var context = new Tuple<string, bool>(string.Empty, false);
			if (shape == null)
				return context;

			var editingContext = GetContextForShapeType(shape.Type);

			if (string.IsNullOrEmpty(editingContext))
				return context;

			if (!IsEditingContextRibbonTabLoaded(editingContext))
				return context;

			if (string.IsNullOrEmpty(currentContext) || currentContext == editingContext)
				return new Tuple<string, bool>(editingContext, true);

			return new Tuple<string, bool>(string.Empty, true);
		}

		private bool IsEditingContextRibbonTabLoaded(string editingContext)
        {
			return ribbonTabByContextNameLookup.Invoke(editingContext);
		}

		private string GetContextForShapeType(Type shapeType)
		{
			// An exact type match wins and avoids the linear scan.
			if (shapeTypeToEditingContextMap.ContainsKey(shapeType))
				return shapeTypeToEditingContextMap[shapeType];
			// Otherwise the first entry in the dictionary's enumeration order whose key type the
			// shape type can be assigned to is taken.
			var match = shapeTypeToEditingContextMap.FirstOrDefault(typeAndContext => typeAndContext.Key.IsAssignableFrom(shapeType));
			// With no match, FirstOrDefault returns a default pair whose Value is null, which this
			// check filters out.
			if (match.Value != null)
				return match.Value;
			return string.Empty;
		}
	}
}
