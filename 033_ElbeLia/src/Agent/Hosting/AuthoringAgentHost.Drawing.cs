/*
 * Runs the agent's drawing and insert operations against the stage and reports each outcome as an
 * AgentOperationResult with a failure code instead of throwing. InsertDrawingShape reads a command
 * name and an optional drop point from the payload and hands them to
 * InsertDrawingShapeByRegistrationName. That method picks a branch by command type, waits for the
 * stage to reach the drawing mode that branch needs, and, for drop-style inserts, sends a
 * reflected left mouse down and up at the chosen client point. Polyline tools stop before that
 * click; their points come later through StageClickDrawing and end through finish, escape or
 * abort. The same part also tracks a deferred project open in the projectOpen field, answers the
 * missing-fonts dialog, builds preview snapshots and lists which operation ids may run without a
 * project or while one is opening.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Model.Text;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Toolbox;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Agent.Hosting;

/// <summary>Executes authoring operations on the Storyline UI thread.</summary>
public sealed partial class AuthoringAgentHost : IAuthoringAgentHost
{
   /// <summary>
   /// Depth-first search of a ribbon widget tree for the first RibbonMenuItem bound to target. It
   /// descends into menu items and parent containers that have children and returns the first hit,
   /// so a match inside an earlier widget wins over a later sibling. It returns null when nothing
   /// in the tree matches.
   /// </summary>
   private static RibbonMenuItem? TryFindRibbonMenuItemForCommand( Zaldaren.Ribbon.WidgetCollection items, ICommand target )
   {
      foreach( Zaldaren.Ribbon.Items.WidgetBase child in items )
      {
         // Reference equality, so a different command instance with the same registration never
         // matches.
         if( child is RibbonMenuItem rm && rm.Command != null && ReferenceEquals( rm.Command, target ) )
         {
            return rm;
         }

         if( child is Zaldaren.Ribbon.Items.Menuing.MenuItem m && m.Items.Count > 0 )
         {
            var hit = TryFindRibbonMenuItemForCommand( m.Items, target );
            if( hit != null )
            {
               return hit;
            }
         }

         if( child is Zaldaren.Ribbon.Items.Containers.ParentWidgetBase pb && pb.Items.Count > 0 )
         {
            var hit = TryFindRibbonMenuItemForCommand( pb.Items, target );
            if( hit != null )
            {
               return hit;
            }
         }
      }

      return null;
   }

   /// <summary>
   /// Returns true as soon as the deferred apply is queued, not once the text is written. Any later
   /// failure is only logged. False comes back only when there is no stage, or when its window
   /// handle does not exist yet, because BeginInvoke on a control without a handle throws.
   /// </summary>
   private bool TryApplyInitialPlainTextToInsertedTextBox( string plainText, out string? failureCode )
   {
      failureCode = null;
      var stage = BaseCommand.Stage;
      if( stage is null || !stage.IsHandleCreated )
      {
         failureCode = "initial_text_no_stage";
         return false;
      }

      void DeferredApply()
      {
         try
         {
            // Prefers the active in-place text editor. The text is written both to the editor
            // document and, when the shape is an ITextFormatter, to the shape, and ForceUpdate
            // then refreshes the editor.
            var editor = BaseCommand.SlideView?.InplaceEditor as Zaldaren.Design.ITextEditor;
            if( editor?.Control?.Document != null && editor.Shape != null )
            {
               editor.Control.Document.Text = plainText;
               if( editor.Shape is ITextFormatter tf )
               {
                  tf.PlainText = plainText;
               }

               editor.ForceUpdate();
               return;
            }

            // Fallback when no editor is open: the text goes to the last ITextBoxBase in the
            // slide's shape order, which is taken as the newest insert.
            var slide = projectProvider.CurrentSlideBase;
            if( slide == null )
            {
               Logger.LogWarning( "AuthoringAgent initial text: no current slide after deferred apply" );
               return;
            }

            var textBoxes = slide.GetShapes().OfType<ITextBoxBase>().ToList();
            if( textBoxes.Count == 0 )
            {
               Logger.LogWarning( "AuthoringAgent initial text: no text box on slide after deferred apply" );
               return;
            }

            var shape = textBoxes[^1];
            shape.PlainText = plainText;
         }
         catch( Exception ex )
         {
            Logger.LogWarning( ex, "AuthoringAgent initial text deferred apply failed" );
         }
      }

      // Nested BeginInvoke so already queued UI work runs first.
      stage.BeginInvoke( () => stage.BeginInvoke( DeferredApply ) );
      return true;
   }

   /// <summary>
   /// An empty payload and a payload that lacks any command name both yield command_name_required.
   /// Unparsable JSON, or a name token that cannot be cast to string, ends in the catch as
   /// invalid_payload_json.
   /// </summary>
   private AgentOperationResult InsertDrawingShape( AgentOperationRequest request )
   {
      if( string.IsNullOrWhiteSpace( request.PayloadJson ) )
      {
         return AgentFailure( "command_name_required" );
      }

      string? commandName;
      Point? dropClient;
      try
      {
         var o = JObject.Parse( request.PayloadJson );
         // Keys are tried in this order; the first one present wins, so commandName overrides name
         // and CommandName.
         commandName = (string?)o["commandName"] ?? (string?)o["name"] ?? (string?)o["CommandName"];
         if( !TryParseOptionalStageDropClient( o, out dropClient, out var dropClientFail ) )
         {
            // On a false return the parser always sets a failure code, so the null-forgiving
            // operator holds.
            return AgentFailure( dropClientFail! );
         }
      }
      catch( Exception ex )
      {
         Logger.LogWarning( ex, "AuthoringAgent insertDrawingShape invalid PayloadJson" );
         return AgentFailure( "invalid_payload_json" );
      }

      if( !string.IsNullOrWhiteSpace( commandName ) )
      {
         // Surrounding whitespace is trimmed before the registry lookup; a missing drop point
         // stays null, and the stage centre is then used.
         return InsertDrawingShapeByRegistrationName( commandName!.Trim(), dropClient );
      }

      return AgentFailure( "command_name_required" );
   }

   /// <summary>
   /// Reads optional stage-drop client coordinates, either nested as `dropClient` { x, y } or flat as `dropClientX` and `dropClientY`.
   /// Both forms together are ambiguous; a single flat axis fails.
   /// </summary>
   private static bool TryParseOptionalStageDropClient( JObject o, out Point? dropClient, out string? failureCode )
   {
      dropClient = null;
      failureCode = null;

      // A key whose value is JSON null still counts as nested, because the indexer returns a Null
      // JValue rather than C# null. So "dropClient": null fails as drop_client_invalid, while flat
      // axes set to null count as absent.
      var hasNested = o["dropClient"] != null || o["DropClient"] != null;
      var xTok = o["dropClientX"] ?? o["DropClientX"];
      var yTok = o["dropClientY"] ?? o["DropClientY"];
      var hasFlatX = xTok != null && xTok.Type != JTokenType.Null;
      var hasFlatY = yTok != null && yTok.Type != JTokenType.Null;
      if( hasNested && ( hasFlatX || hasFlatY ) )
      {
         failureCode = "drop_client_ambiguous";
         return false;
      }

      if( hasNested )
      {
         // The lowercase key is checked first; a JSON null there is not C# null, so the ?? never
         // falls through to DropClient.
         if( ( o["dropClient"] ?? o["DropClient"] ) is not JObject p )
         {
            failureCode = "drop_client_invalid";
            return false;
         }

         var xt = p[ "x" ] ?? p[ "X" ];
         var yt = p[ "y" ] ?? p[ "Y" ];
         if( xt is null || yt is null )
         {
            failureCode = "drop_client_invalid";
            return false;
         }

         // JValue.ToString gives the raw value, so 12 and "12" both parse and 12.5 fails. This
         // overload parses with the current culture's number rules.
         if( !int.TryParse( xt.ToString(), out var ix ) || !int.TryParse( yt.ToString(), out var iy ) )
         {
            failureCode = "drop_client_invalid";
            return false;
         }

         dropClient = new Point( ix, iy );
         return true;
      }

      // Exactly one flat axis present: {"dropClientX": 10} and {"dropClientX": 10, "dropClientY":
      // null} both end here as drop_client_incomplete.
      if( hasFlatX != hasFlatY )
      {
         failureCode = "drop_client_incomplete";
         return false;
      }

      // Neither form was supplied; success with a null point leaves the choice of point to
      // TryGetStageDropClickPoint.
      if( !hasFlatX )
      {
         return true;
      }

      if( !int.TryParse( xTok!.ToString(), out var x ) || !int.TryParse( yTok!.ToString(), out var y ) )
      {
         failureCode = "drop_client_invalid";
         return false;
      }

      dropClient = new Point( x, y );
      return true;
   }

   /// <summary>
   /// Works only in Drawing mode. It cancels the last step only in drop style, so it acts like
   /// abort for drop inserts and like finish for the other drawing styles.
   /// </summary>
   private static AgentOperationResult StageEscapeDrawing()
   {
      try
      {
         var stage = BaseCommand.Stage;
         if( stage == null )
         {
            return AgentFailure( "no_stage" );
         }

         if( stage.Mode != StageMode.Drawing )
         {
            return AgentFailure( "not_drawing" );
         }

         stage.CancelAdd( stage.DrawStyle == StageDrawStyle.Drop );
         return new AgentOperationResult
         {
            Succeeded = true
         };
      }
      catch( Exception ex )
      {
         // Exceptions become a failed result that carries the exception type, message and data, so
         // the caller gets a code instead of a throw.
         Logger.LogError( ex, "AuthoringAgent stage.escapeDrawing failed" );
         return new AgentOperationResult
         {
            Succeeded = false,
            FailureCode = "stage_escape_failed",
            ExceptionTypeName = ex.GetType().FullName,
            ExceptionMessage = ex.Message,
            ExceptionData = CopyExceptionData( ex )
         };
      }
   }

   /// <summary>
   /// Cancels the drawing in progress including its last step; it fails with not_drawing when the
   /// stage is not in Drawing mode.
   /// </summary>
   private static AgentOperationResult StageAbortDrawing()
   {
      try
      {
         var stage = BaseCommand.Stage;
         if( stage == null )
         {
            return AgentFailure( "no_stage" );
         }

         if( stage.Mode != StageMode.Drawing )
         {
            return AgentFailure( "not_drawing" );
         }

         stage.CancelAdd( cancelLastStep: true );
         return new AgentOperationResult
         {
            Succeeded = true
         };
      }
      catch( Exception ex )
      {
         Logger.LogError( ex, "AuthoringAgent stage.abortDrawing failed" );
         return new AgentOperationResult
         {
            Succeeded = false,
            FailureCode = "stage_abort_failed",
            ExceptionTypeName = ex.GetType().FullName,
            ExceptionMessage = ex.Message,
            ExceptionData = CopyExceptionData( ex )
         };
      }
   }

   /// <summary>
   /// Ends the drawing in progress with cancelLastStep false, which keeps the current step, unlike
   /// abort.
   /// </summary>
   private static AgentOperationResult StageFinishDrawing()
   {
      try
      {
         var stage = BaseCommand.Stage;
         if( stage == null )
         {
            return AgentFailure( "no_stage" );
         }

         if( stage.Mode != StageMode.Drawing )
         {
            return AgentFailure( "not_drawing" );
         }

         stage.CancelAdd( cancelLastStep: false );
         return new AgentOperationResult
         {
            Succeeded = true
         };
      }
      catch( Exception ex )
      {
         Logger.LogError( ex, "AuthoringAgent stage.finishDrawing failed" );
         return new AgentOperationResult
         {
            Succeeded = false,
            FailureCode = "stage_finish_failed",
            ExceptionTypeName = ex.GetType().FullName,
            ExceptionMessage = ex.Message,
            ExceptionData = CopyExceptionData( ex )
         };
      }
   }

   /// <summary>
   /// An empty payload becomes an empty object, which means one click at the stage centre. There is
   /// no mode check here: a false return from SimulateDrawingMouseClick is what reports
   /// not_polyline_drawing.
   /// </summary>
   private static AgentOperationResult StageClickDrawing( AgentOperationRequest request )
   {
      try
      {
         var stage = BaseCommand.Stage;
         if( stage == null )
         {
            return AgentFailure( "no_stage" );
         }

         JObject o;
         try
         {
            o = string.IsNullOrWhiteSpace( request.PayloadJson )
               ? new JObject()
               : JObject.Parse( request.PayloadJson );
         }
         catch
         {
            return AgentFailure( "invalid_payload_json" );
         }

         if( !TryParseOptionalStageDropClient( o, out var dropClient, out var dropParseFail ) )
         {
            return AgentFailure( dropParseFail! );
         }

         if( !TryGetStageDropClickPoint( stage, dropClient, out var point, out var pointFail ) )
         {
            return AgentFailure( pointFail! );
         }

         var clickCount = 1;
         var cc = o[ "clickCount" ] ?? o[ "ClickCount" ];
         if( cc != null && cc.Type != JTokenType.Null )
         {
            // Uses the invariant culture; a failed parse leaves clickCount at 0, which the range
            // test then rejects, and values such as 3 are rejected as well.
            if( !int.TryParse( cc.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out clickCount )
                || clickCount is < 1 or > 2 )
            {
               return AgentFailure( "invalid_click_count" );
            }
         }

         if( !stage.SimulateDrawingMouseClick( point.X, point.Y, clickCount ) )
         {
            return AgentFailure( "not_polyline_drawing" );
         }

         return new AgentOperationResult { Succeeded = true };
      }
      catch( Exception ex )
      {
         Logger.LogError( ex, "AuthoringAgent stage.clickDrawing failed" );
         return new AgentOperationResult
         {
            Succeeded = false,
            FailureCode = "stage_click_failed",
            ExceptionTypeName = ex.GetType().FullName,
            ExceptionMessage = ex.Message,
            ExceptionData = CopyExceptionData( ex )
         };
      }
   }

   /// <summary>
   /// Pumps UI messages until the stage is in drop-insert drawing mode, or until the work queued before the call has run (at most five seconds).
   /// </summary>
   private static bool TryPumpUntilStageDropInsertMode( Stage stage, out string? failureCode )
   {
      failureCode = null;
      if( !stage.IsHandleCreated )
      {
         failureCode = "insert_not_started";
         return false;
      }

      // The flag is set by a callback posted to the end of the UI queue. Once it has run, every
      // item queued before it, including work posted by the command's Execute, has been processed.
      // The lambda runs on the UI thread through DoEvents, which is the thread doing this polling.
      var drainComplete = false;
      stage.BeginInvoke( () => drainComplete = true );
      var sw = Stopwatch.StartNew();
      while( !drainComplete && sw.ElapsedMilliseconds < 5000 )
      {
         Application.DoEvents();
         // Sleep(0) gives up the rest of the time slice between pumps without adding a fixed
         // delay.
         System.Threading.Thread.Sleep( 0 );
         if( stage.Mode == StageMode.Drawing && stage.DrawStyle == StageDrawStyle.Drop )
         {
            return true;
         }
      }

      if( stage.Mode == StageMode.Drawing && stage.DrawStyle == StageDrawStyle.Drop )
      {
         return true;
      }

      failureCode = "insert_not_started";
      return false;
   }

   /// <summary>
   /// Waits for Drawing mode in a non-drop style, the state a polyline tool leaves the stage in.
   /// The first phase pumps 80 times with 5 ms sleeps. If no format tab dialog is active it then
   /// fails. Otherwise it activates the main form, focuses the stage and pumps 60 more times. After
   /// that it re-executes the command through the main form's queue, waits up to 4000 ms for that
   /// callback, and pumps 100 final times before failing with insert_not_started.
   /// </summary>
   private static bool TryEnsureNonDropDrawingModeAfterPolylineTool( Stage stage, BaseCommand polyCommand, out string? failureCode )
   {
      // Only sleeps; the message pumping comes from the Application.DoEvents call placed beside
      // every use.
      void PumpOnce() => Thread.Sleep( 5 );

      failureCode = null;
      if( !stage.IsHandleCreated )
      {
         failureCode = "insert_not_started";
         return false;
      }

      bool Ready() => stage.Mode == StageMode.Drawing && stage.DrawStyle != StageDrawStyle.Drop;

      if( Ready() )
      {
         return true;
      }

      for( var i = 0; i < 80; i++ )
      {
         Application.DoEvents();
         PumpOnce();
         if( Ready() )
         {
            return true;
         }
      }

      if( FormatShape.TryGetActiveTabDialog( out _ ) )
      {
         var main = BaseCommand.MainForm;
         main?.Activate();
         Application.DoEvents();
         if( stage.CanFocus )
         {
            stage.Focus();
         }

         Application.DoEvents();

         for( var i = 0; i < 60; i++ )
         {
            Application.DoEvents();
            PumpOnce();
            if( Ready() )
            {
               return true;
            }
         }

         var retryDone = false;
         main?.BeginInvoke( () =>
         {
            try
            {
               polyCommand.Execute();
            }
            finally
            {
               // Set in finally so that the 4000 ms wait below ends as soon as the retried Execute
               // returns, even if it throws.
               retryDone = true;
            }
         } );
         var sw = Stopwatch.StartNew();
         while( !retryDone && sw.ElapsedMilliseconds < 4000 )
         {
            Application.DoEvents();
            PumpOnce();
         }

         for( var i = 0; i < 100; i++ )
         {
            Application.DoEvents();
            PumpOnce();
            if( Ready() )
            {
               return true;
            }
         }
      }

      failureCode = "insert_not_started";
      return false;
   }

   /// <summary>
   /// Add callback passed to stage.StartAdd for agent text box inserts. With a current slide, it
   /// opens an undo group named for new text boxes, adds the slide's shape collection to it, and
   /// returns a new ITextBox through e.Shape. Without one, e is left untouched. In both cases the
   /// text box ribbon toggles are unchecked.
   /// </summary>
   private void AgentTextBoxStageAdd( object? sender, StageOperationEventArgs e )
   {
      var slide = projectProvider.CurrentSlideBase;
      if( slide != null )
      {
         e.UndoGroup = CommandBase.UndoManager.BeginUndoGrouping( Zaldaren.Design.Properties.Resources.NewTextBoxCommandTransactionName );
         e.UndoGroup.Add( slide.Shapes );
         e.Shape = ShapeFactory.CreateShape<ITextBox>( slide );
      }

      AgentSyncNewTextBoxRibbonChecked( false );
   }

   private static void AgentTextBoxStageCancel( object? sender, StageOperationCancelEventArgs e )
   {
      AgentSyncNewTextBoxRibbonChecked( false );
   }

   /// <summary>
   /// Each command lookup has its own try, so a missing NewTextBox registration does not stop
   /// RibbonTextbox from being updated. Lookups of unknown names surface as
   /// ArgumentOutOfRangeException.
   /// </summary>
   private static void AgentSyncNewTextBoxRibbonChecked( bool value )
   {
      try
      {
         if( Command.GetCommand( "NewTextBox" ) is NewTextBoxCommand ntb )
         {
            ntb.Checked = value;
         }
      }
      catch( ArgumentOutOfRangeException )
      {
         // Command not registered.
      }

      try
      {
         Command.GetCommand( "RibbonTextbox" ).Checked = value;
      }
      catch( ArgumentOutOfRangeException )
      {
         // RibbonTextbox not registered.
      }
   }

   /// <summary>
   /// Commits any pending slide view edit, then checks in turn for a slide, an undo manager with a
   /// shape manager, a stage and a known command. Drop-style shape commands run and are waited into
   /// drop mode. Freeform, curve and scribble tools are waited into non-drop mode and return
   /// success without a click. Text box inserts call StartAdd directly with the agent's own
   /// callbacks. Only the drop paths fall through to the synthetic click at the end.
   /// </summary>
   private AgentOperationResult InsertDrawingShapeByRegistrationName( string registrationName, Point? dropClientOverride = null )
   {
      try
      {
         BaseCommand.SlideView?.Commit( true, true );
         if( projectProvider.CurrentSlide is null )
         {
            return AgentFailure( "no_active_slide" );
         }

         if( CommandBase.UndoManager is null || projectProvider.CurrentSlide.ActiveShapeManager?.Shapes is null )
         {
            return AgentFailure( "editor_not_ready" );
         }

         var stage = BaseCommand.Stage;
         if( stage is null )
         {
            return AgentFailure( "no_stage" );
         }

         ICommand? cmd;
         try
         {
            cmd = Command.GetCommand( registrationName );
         }
         catch( ArgumentOutOfRangeException )
         {
            return AgentFailure( "unknown_shape_command" );
         }

         if( cmd is NewDrawingShapeCommand newDrawing )
         {
            if( !newDrawing.Enabled )
            {
               return AgentFailure( "shape_insert_unavailable" );
            }

            newDrawing.Execute();
            if( !TryPumpUntilStageDropInsertMode( stage, out var insertWaitFail ) )
            {
               return AgentFailure( insertWaitFail! );
            }
         }
         else if( cmd is NewFreeformCommand or NewCurveCommand or NewScribbleCommand )
         {
            var polyCommand = ( BaseCommand )cmd;
            if( !polyCommand.Enabled )
            {
               return AgentFailure( "shape_insert_unavailable" );
            }

            // A null main form skips popup handling, while a main form that is not a RibbonForm
            // makes the cast throw and is reported as insert_failed.
            if( ( ( RibbonForm )BaseCommand.MainForm )?.Ribbon is { } polyRibbon )
            {
               // Popups are hidden rather than closed while a format tab dialog is active.
               if( FormatShape.TryGetActiveTabDialog( out var _ ) )
               {
                  polyRibbon.HideAllPopups();
               }
               else
               {
                  polyRibbon.CloseAllPopups();
               }
            }

            // Cancels a drop insert still pending from an earlier call before the polyline tool
            // runs. The wait that follows accepts only a non-drop drawing style.
            if( stage.Mode == StageMode.Drawing && stage.DrawStyle == StageDrawStyle.Drop )
            {
               stage.CancelAdd( cancelLastStep: true );
            }

            polyCommand.Execute();
            if( !TryEnsureNonDropDrawingModeAfterPolylineTool( stage, polyCommand, out var polyFail ) )
            {
               return AgentFailure( polyFail! );
            }

            return new AgentOperationResult { Succeeded = true };
         }
         else if( cmd is NewTextBoxCommand textCommand )
         {
            if( !textCommand.Enabled )
            {
               return AgentFailure( "shape_insert_unavailable" );
            }

            if( ( ( RibbonForm )BaseCommand.MainForm )?.Ribbon is { } textRibbon )
            {
               textRibbon.CloseAllPopups();
            }

            if( stage.Mode == StageMode.Drawing && stage.DrawStyle == StageDrawStyle.Drop )
            {
               stage.CancelAdd( cancelLastStep: true );
            }

            // The mode is checked right after StartAdd without pumping, so the stage has to enter
            // drop mode during this call.
            stage.StartAdd( AgentTextBoxStageAdd, AgentTextBoxStageCancel, true );
            if( stage.Mode != StageMode.Drawing || stage.DrawStyle != StageDrawStyle.Drop )
            {
               return AgentFailure( "insert_not_started" );
            }
         }
         else
         {
            return AgentFailure( "not_stage_drop_insert_command" );
         }

         // A null override means the stage centre; a given point must lie inside StageRectangle.
         if( !TryGetStageDropClickPoint( stage, dropClientOverride, out var pt, out var dropErr ) )
         {
            return AgentFailure( dropErr! );
         }

         // Down then up at the same client point with the left button and a click count of 1,
         // invoked by reflection through the StageOnMouseDown and StageOnMouseUp MethodInfo
         // values.
         InvokeStageMouseEvent( stage, StageOnMouseDown, new MouseEventArgs( MouseButtons.Left, 1, pt.X, pt.Y, 0 ) );
         InvokeStageMouseEvent( stage, StageOnMouseUp, new MouseEventArgs( MouseButtons.Left, 1, pt.X, pt.Y, 0 ) );

         return new AgentOperationResult
         {
            Succeeded = true
         };
      }
      catch( Exception ex )
      {
         Logger.LogError( ex, "AuthoringAgent insertDrawingShape failed for {RegistrationName}", registrationName );
         return new AgentOperationResult
         {
            Succeeded = false,
            FailureCode = "insert_failed",
            ExceptionTypeName = ex.GetType().FullName,
            ExceptionMessage = ex.Message,
            ExceptionData = CopyExceptionData( ex )
         };
      }
   }

   /// <summary>
   /// An empty or degenerate stage rectangle fails as stage_not_ready. Rectangle.Contains includes
   /// the left and top edges and excludes the right and bottom ones, so with Left 100 and Width
   /// 801, x = 901 is out of bounds.
   /// </summary>
   private static bool TryGetStageDropClickPoint( Stage stage, Point? clientOverride, out Point clientPoint, out string? failureCode )
   {
      clientPoint = default;
      failureCode = null;
      var rect = stage.StageRectangle;
      if( rect.Width < 1 || rect.Height < 1 )
      {
         failureCode = "stage_not_ready";
         return false;
      }

      if( clientOverride is { } over )
      {
         if( !rect.Contains( over.X, over.Y ) )
         {
            failureCode = "drop_point_out_of_bounds";
            return false;
         }

         clientPoint = over;
         return true;
      }

      // Centre point with Math.Round's default to-even midpoint rule. Example: Left 100, Width 801
      // gives round(500.5) = 500; Top 50, Height 600 gives 350.
      clientPoint = new Point(
         ( int )Math.Round( rect.Left + rect.Width / 2.0 ),
         ( int )Math.Round( rect.Top + rect.Height / 2.0 ) );
      return true;
   }

   /// <summary>
   /// Unwraps TargetInvocationException so callers, and the ExceptionTypeName they report, see the
   /// exception thrown by the stage handler instead of the reflection wrapper.
   /// </summary>
   private static void InvokeStageMouseEvent( Stage stage, MethodInfo method, MouseEventArgs e )
   {
      try
      {
         method.Invoke( stage, new object[] { e } );
      }
      catch( TargetInvocationException ex ) when( ex.InnerException is { } inner )
      {
         throw inner;
      }
   }

   /// <summary>
   /// Gets the path from the payload, turns it into an absolute path (relative input resolves
   /// against the process's current directory) and requires the file to exist. Malformed paths map
   /// to invalid_path, and absent files to file_not_found.
   /// </summary>
   private static bool TryPrepareProjectPath(
       AgentOperationRequest request,
       out string path,
       out string? failureCode )
   {
      if( !TryGetPathFromPayload( request.PayloadJson, out path, out failureCode ) )
      {
         return false;
      }

      try
      {
         path = Path.GetFullPath( path );
      }
      catch( Exception exception ) when( exception is ArgumentException or NotSupportedException or PathTooLongException )
      {
         failureCode = "invalid_path";
         return false;
      }

      if( !File.Exists( path ) )
      {
         failureCode = "file_not_found";
         return false;
      }

      return true;
   }

   /// <summary>
   /// Sets projectOpen to Running, runs the open command, then compares the current project's full
   /// file name with path, ignoring case. path is expected to be already absolute, as
   /// TryPrepareProjectPath makes it. A mismatch, for example after a cancelled open, is recorded
   /// as open_failed_or_canceled.
   /// </summary>
   private void RunOpenProject( string path )
   {
      projectOpen.Status = "Running";
      try
      {
         Command.GetCommand< OpenCommand >()
             .Execute( path );

         var openedPath = ProjectFile.Current?.FileName;
         var opened = !string.IsNullOrEmpty( openedPath ) &&
             String.Equals( Path.GetFullPath( openedPath ), path,
                 StringComparison.OrdinalIgnoreCase );
         projectOpen.Status = opened ? "Completed" : "Failed";
         projectOpen.FailureCode = opened ? null : "open_failed_or_canceled";
      }
      catch( Exception ex )
      {
         projectOpen.Status = "Failed";
         projectOpen.FailureCode = "open_exception";

         Logger.LogError( ex, "AuthoringAgent deferred project.open failed" );
      }
   }

   private ProjectOpenStatusDto? GetProjectOpenStatus()
   {
      if( projectOpen is null )
      {
         return null;
      }

      // Blocked is only a reported state: the stored Status stays Running. It is shown while the
      // open is running and either a missing-fonts dialog snapshot exists or a foreground message
      // box is detected.
      var Blocked = projectOpen.Status == "Running" &&
          ( BuildMissingFontsSnapshot() is not null ||
          MetroMessageBox.TryGetForegroundAutomationInfo( out _ ) );

      return new ProjectOpenStatusDto
      {
         RequestId = projectOpen.RequestId,
         Path = projectOpen.Path,
         Status = Blocked ? "Blocked" : projectOpen.Status,
         FailureCode = projectOpen.FailureCode
      };
   }

   /// <summary>
   /// Any value the runtime cannot supply (process path, entry assembly, version attributes) is
   /// reported as an empty string, not null.
   /// </summary>
   private static AgentRuntimeIdentityDto CreateRuntimeIdentity()
   {
      var entry = Assembly.GetEntryAssembly();
      return new AgentRuntimeIdentityDto
      {
         ProcessId = Environment.ProcessId,
         ExecutablePath = Environment.ProcessPath ?? String.Empty,
         AssemblyVersion = entry?.GetName().Version?.ToString() ?? String.Empty,
         InformationalVersion = entry?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? String.Empty,
         RuntimeVersion = Environment.Version.ToString()
      };
   }

   /// <summary>
   /// Returns null when no missing-fonts dialog is detected; "continue" is the only action offered,
   /// matching the only choice AnswerMissingFontsDialog accepts.
   /// </summary>
   private static MissingFontsModalDto? BuildMissingFontsSnapshot()
   {
      if( !MissingFontDialogAutomation.TryGetSnapshot(
          out var title,
          out var fontNames ) )
      {
         return null;
      }

      return new MissingFontsModalDto
      {
         Title = title,
         FontNames = fontNames,
         AvailableActions = [ "continue" ]
      };
   }

   /// <summary>
   /// The choice must equal "continue", ignoring case; an empty payload gives a null choice and so
   /// invalid_choice. A false return from ContinueOpening is reported as no_missing_fonts_dialog.
   /// </summary>
   private static AgentOperationResult AnswerMissingFontsDialog( AgentOperationRequest request )
   {
      string? choice;
      try
      {
         choice = string.IsNullOrWhiteSpace( request.PayloadJson )
            ? null
            : (string?)JObject.Parse( request.PayloadJson )["choice"];
      }
      catch( JsonException )
      {
         return AgentFailure( "invalid_payload_json" );
      }

      if( !string.Equals(
          choice,
          "continue",
          StringComparison.OrdinalIgnoreCase ) )
      {
         return AgentFailure( "invalid_choice" );
      }

      if( !MissingFontDialogAutomation.ContinueOpening() )
      {
         return AgentFailure( "no_missing_fonts_dialog" );
      }

      return new AgentOperationResult
      {
         Succeeded = true
      };
   }

   /// <summary>
   /// Operation ids allowed before any project is loaded; every other id yields false.
   /// </summary>
   private static bool CanRunWithoutProject( string operationId ) =>
       operationId switch
       {
          "authoring.noop" => true,
          "authoring.getEditorSnapshot" => true,
          "project.open" => true,
          "project.new" => true,
          "authoring.searchCommands" => true,
          "authoring.invokeCommand" => true,
          "publish.wizard.snapshot" => true,
          "authoring.answerMissingFontsDialog" => true,
          "authoring.answerMetroMessageBox" => true,
          "authoring.answerUnsavedChangesPrompt" => true,
          _ => false
       };

   /// <summary>
   /// Stricter subset of CanRunWithoutProject for use while an open is in progress: project.open,
   /// project.new, invokeCommand and publish.wizard.snapshot are left out, so only read-only
   /// queries and dialog answers remain.
   /// </summary>
   private static bool CanRunDuringProjectOpen( string operationId ) =>
       operationId is "authoring.noop"
           or "authoring.getEditorSnapshot"
           or "authoring.searchCommands"
           or "authoring.answerMissingFontsDialog"
           or "authoring.answerMetroMessageBox"
           or "authoring.answerUnsavedChangesPrompt";

   private static AgentOperationResult ExecutePreviewSnapshotOperation()
   {
      return new AgentOperationResult
      {
         Succeeded = true,
         PreviewSnapshot = BuildPreviewSnapshot()
      };
   }

   /// <summary>
   /// Fields not set here keep their defaults, so when there is no preview view the ready and
   /// visible flags stay false. The current slide read is guarded and only logged on failure, which
   /// leaves CurrentSlideGuid at its default. AbsoluteSlideId is filled only when the preview view
   /// is the concrete PreviewView type.
   /// </summary>
   private static PreviewSnapshotDto BuildPreviewSnapshot()
   {
      var snap = new PreviewSnapshotDto
      {
         AuthoringViewIsPreview = BaseCommand.View == Views.Preview
      };
      var pv = BaseCommand.PreviewView;
      if( pv != null )
      {
         snap.PreviewSurfaceVisible = pv.Visible;
         snap.PreviewPlayerReady = pv.Ready;
         snap.StartingSlideKey = pv.StartingID ?? string.Empty;
         try
         {
            if( pv.CurrentSlide is { } ps )
            {
               snap.CurrentSlideGuid = ( ( Zaldaren.Collections.ICollectionItem )ps ).Guid;
            }
         }
         catch( Exception exSlide )
         {
            Logger.LogWarning( exSlide, "AuthoringAgent preview.snapshot CurrentSlide failed" );
         }

         if( pv is PreviewView previewView )
         {
            snap.AbsoluteSlideId = previewView.GetCurrentSlideId();
         }
      }

      // True only when the authoring view is Preview, the player is ready, the surface is visible
      // and a non-blank slide id was read.
      snap.SlideDisplayedSignal = snap.AuthoringViewIsPreview && snap.PreviewPlayerReady && snap.PreviewSurfaceVisible
                                 && !string.IsNullOrWhiteSpace( snap.AbsoluteSlideId );
      return snap;
   }

  /// <summary>
  /// Closes preview and returns to normal slide view, unless slide master view is active.
  /// </summary>
  private static void EnsureSlideEditingViewForStorylinePreviewSlide()
  {
     if( BaseCommand.View == Views.Master )
     {
        return;
     }

     if( BaseCommand.View == Views.Preview )
     {
        TryInvokeUiCommandIfEnabled( "RibbonClosePreview" );
     }

     // Checked again because closing the preview can leave master view active, which this method
     // keeps.
     if( BaseCommand.View == Views.Master )
     {
        return;
     }

     // ViewSlide is tried only when invoking RibbonNormalView returns false.
     if( !TryInvokeUiCommandIfEnabled( "RibbonNormalView" ) )
     {
        TryInvokeUiCommandIfEnabled( "ViewSlide" );
     }
  }
}
