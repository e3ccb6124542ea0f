/*
 * Scene identified by a fixed Guid that holds the default message slides and remembers which slide
 * serves each role. Initialize builds one MessageSlide for each of five types and stores the new
 * Guids in five fields, exposed as settable properties and saved through binary serialization.
 * FindMessagesScene locates the scene in a project by the fixed Guid. The scene cannot be deleted,
 * takes its name from a resource, and its Guid property always reports the fixed value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;

namespace ElbeLia
{
	[Serializable]
	public sealed class MessagesScene : SimulationScene, IMessagesScene
	{
		
		/// <summary>
		/// Every instance takes this value, and FindMessagesScene matches on it.
		/// </summary>
		public static Guid MessagesSceneGuid = new Guid( "{E99DB78C-14BA-4b13-A753-54EE90674D63}" );

		/// <summary>
		/// Guid.Empty until Initialize or deserialization fills it in.
		/// </summary>
		private Guid defaultcorrectguid = Guid.Empty;
		private Guid defaultincorrectguid = Guid.Empty;
		private Guid defaultmaxattemptsguid = Guid.Empty;
		private Guid defaultinvalidguid = Guid.Empty;
		private Guid defaultresultsguid = Guid.Empty;

		public MessagesScene()
		{
            Guid = MessagesSceneGuid;
        }

        /// <summary>
        /// Returns the first scene whose Guid matches, or null for a null project or no match.
        /// </summary>
        public static IScene FindMessagesScene(IProject project)
        {
            if (project == null)
                return null;

            foreach (var scene in project.Scenes)
            {
                if (scene.Guid == MessagesSceneGuid)
                    return scene;
            }

            return null;
        }

		/// <summary>
		/// Each slide is built through the constructor that lays out its shapes; a second call
		/// builds another five and replaces the stored Guids.
		/// </summary>
		public void Initialize()
		{
			IMessageSlide CreateMessageSlide( MessageSlideType messageSlideType )
			{
				return new MessageSlide( Slides, messageSlideType );
			}
			
			defaultcorrectguid = CreateMessageSlide( MessageSlideType.correct ).Guid;
			defaultincorrectguid = CreateMessageSlide( MessageSlideType.incorrect ).Guid;
			defaultmaxattemptsguid = CreateMessageSlide( MessageSlideType.maxattempts ).Guid;
			defaultinvalidguid = CreateMessageSlide( MessageSlideType.invalid ).Guid;
			defaultresultsguid = CreateMessageSlide( MessageSlideType.results ).Guid;
		}

		public Guid DefaultCorrectGuid
		{
			get { return defaultcorrectguid; }
			set { defaultcorrectguid = value; }
		}

		public Guid DefaultInCorrectGuid
		{
			get { return defaultincorrectguid; }
			set { defaultincorrectguid = value; }
		}

		public Guid DefaultMaxAttemptsGuid
		{
			get { return defaultmaxattemptsguid; }
			set { defaultmaxattemptsguid = value; }
		}

		public Guid DefaultInvalidGuid
		{
			get { return defaultinvalidguid; }
			set { defaultinvalidguid = value; }
		}

		public Guid DefaultResultsGuid
		{
			get { return defaultresultsguid; }
			set { defaultresultsguid = value; }
		}

		/// <summary>
		/// The Guid fields are not read here; restoring them is left to the SetObjectData override.
		/// </summary>
		private MessagesScene( SerializationInfo info, StreamingContext context ) : base( info, context )
		{

		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "defaultcorrectguid", defaultcorrectguid );
			info.AddValue( "defaultincorrectguid", defaultincorrectguid );
			info.AddValue( "defaultmaxattemptsguid", defaultmaxattemptsguid );
			info.AddValue( "defaultinvalidguid", defaultinvalidguid );
			info.AddValue( "defaultresultsguid", defaultresultsguid );
		}

		/// <summary>
		/// Base entries are tried first, then each key written by GetObjectData; the first match
		/// returns true, and false means the entry matched none.
		/// </summary>
		protected override bool SetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
		{
			if( base.SetObjectData( entry, c, context ) )
				return true;

			if( Serialization.GetGuid( entry, c, "defaultcorrectguid", ref defaultcorrectguid ) )
				return true;

			if( Serialization.GetGuid( entry, c, "defaultincorrectguid", ref defaultincorrectguid ) )
				return true;

			if( Serialization.GetGuid( entry, c, "defaultmaxattemptsguid", ref defaultmaxattemptsguid ) )
				return true;

			if( Serialization.GetGuid( entry, c, "defaultinvalidguid", ref defaultinvalidguid ) )
				return true;

			if( Serialization.GetGuid( entry, c, "defaultresultsguid", ref defaultresultsguid ) )
				return true;

			return false;
		}
		public override bool CanDelete { get { return false; } }

		public override string Name {
			get { return Properties.CaptureResources.Resources.MessagesAndFeedback; }
		}
		

		/// <summary>
		/// The setter ignores the value and writes the fixed Guid to the base, so the constructor's
		/// assignment and any later one give the same result.
		/// </summary>
		public Guid Guid
		{
			get { return MessagesSceneGuid; }
			set { base.Guid = MessagesSceneGuid; }
		}

		/// <summary>
		/// Returns null rather than a list, whatever the arguments.
		/// </summary>
		IList<IPlayerOutlineItem> IPlayerOutline.GetItems( IPlayerService service, bool topLevel, List<Guid> constrainTo )
		{
			return null;
		}		
	}
}
