/*
 * Models a slide whose content and name are driven by a MessageSlideType value, using the text
 * that MessageSlideTypeInfo supplies for that type. Only the constructor that takes a type sets a
 * duration and builds shapes: a centered title and body text box near the top, and up to two
 * fixed-size buttons near the bottom. Name and DefaultName prefer the type's resource name over
 * any stored name. The type travels with the slide through the copy constructor, the XML attribute
 * "msgSldType" and the binary key "messageslidetype", and CanDelete returns false for every
 * instance.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;
using ElbeLia.Properties;
using Zaldaren.Timeline.Model;
using System.Drawing;

namespace ElbeLia
{
	[Serializable]
	public sealed class MessageSlide : exSlideBase, IMessageSlide
	{
		/// <summary>
		/// Element name reported through the XName override below.
		/// </summary>
		public const string LocalName = "msgSld";

		/// <summary>
		/// Drives Name, DefaultName and the layout built at construction.
		/// </summary>
		private MessageSlideType messageslidetype;

		protected override XName XName
		{
			get { return LocalName; }
		}

		/// <summary>
		/// Leaves the type at its default and creates no shapes.
		/// </summary>
		public MessageSlide()
		{

		}

		public MessageSlide(ISlides slides)
			: base(slides)
		{

		}

		public MessageSlide(ISlides slides, MessageSlideType messageslidetype)
			: base(slides)
		{
			this.messageslidetype = messageslidetype;

			// The timing value 3000 is set only on this path, not on the copy, XML or binary
			// paths.
			Duration = 3000;

			// Runs after base(slides), because layout reads Project.Size.
			CreateShapes(messageslidetype);
		}

		public MessageSlide(MessageSlide other, CopyOptions copyOptions) : base(other, copyOptions)
		{
			messageslidetype = other.messageslidetype;
		}

		public MessageSlide(XElement xelement, IXContext context)
			: base(xelement, context)
		{
			
		}		

		public MessageSlideType MessageSlideType
		{
			get { return messageslidetype; }
			// Changing the type later updates Name and DefaultName but does not rebuild the shapes
			// made at construction.
			set { messageslidetype = value; }
		}

		public override bool CanDelete()
		{
			return false;
		}
		
		public override string Name
		{
			get
			{
				// A typed slide always shows its resource name, even over a stored name; for
				// example a correct slide ignores base.Name entirely.
				if( messageslidetype != MessageSlideType.none )
					return MessageSlideTypeInfo.GetName( messageslidetype );

				if( base.Name.Length == 0 )
					return CaptureResources.Resources.MessageSlide;

				return base.Name;
			}
		}

		protected override string DefaultName
		{
			get
			{
				if( messageslidetype != MessageSlideType.none )
					return MessageSlideTypeInfo.GetName( messageslidetype );

				return base.DefaultName;
			}
		}

		public override XElement CreateXElement( IXWriter writer )
		{
			var xelement = base.CreateXElement( writer );

			xelement.Add( EnumValue.ToXAttribute<MessageSlideType>( "msgSldType", messageslidetype ) );

			return xelement;
		}

		public override void ReadXElement( XElement xelement, IXContext context )
		{
			base.ReadXElement( xelement, context );

			messageslidetype = xelement.Attribute<MessageSlideType>( "msgSldType" );
		}

		/// <summary>
		/// The key must match the one written by GetObjectData.
		/// </summary>
		private MessageSlide( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			messageslidetype = (MessageSlideType)Serialization.GetValue( info, "messageslidetype", typeof( MessageSlideType ) );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "messageslidetype", messageslidetype );
		}

		/// <summary>
		/// Base entries are tried first; a non-null value from the "messageslidetype" lookup is
		/// taken as this entry, and false reports an entry neither level handled.
		/// </summary>
		protected override bool SetObjectData( SerializationEntry entry, IFormatterConverter c, StreamingContext context )
		{
			if( base.SetObjectData( entry, c, context ) )
				return true;

			var obj = Serialization.GetValue( entry, "messageslidetype" );

			if( obj != null )
			{
				messageslidetype = (MessageSlideType)obj;
				return true;
			}

			return false;
		}

		private void CreateShapes( MessageSlideType messageSlideType )
		{
			// Title sits at y 100; if a title is made the body moves 80 lower, to 180, otherwise
			// it takes 100.
			var xCenter = Convert.ToInt32( Project.Size.Width / 2 );
			var yCenter = 100;
			
			// One editor is reused for every text: each block loads its string, selects all,
			// styles it, then copies Document.State into the shape.
			using( var editor = new Zaldaren.Design.TextEditor() )
			{
				// An empty string from the type table means that shape is skipped, so a none slide
				// gets no title or body.
				if( !String.IsNullOrEmpty( messageSlideType.GetName() ) )
				{
					var title = ShapeFactory.CreateShape<ITextBox>( this );

					editor.LoadRtfOrState( messageSlideType.GetName(), null, null);
					editor.Control.SelectAll();
					var textRange = editor.Control.Document.Selection;
					textRange.Font.Name = Zaldaren.Drawing.Text.Fonts.DefaultFont;
					textRange.Font.Size = 22;
					textRange.Paragraph.Alignment = TextAlign.Center;
					
					title.Text = editor.Control.Document.State;
					title.CenterAt( new Point(xCenter, yCenter) );
					
					yCenter += 80;
				}
				
				if( !String.IsNullOrEmpty( messageSlideType.GetResponseText() ) )
				{
					var body = ShapeFactory.CreateShape<ITextBox>( this );
					
					editor.LoadRtfOrState( messageSlideType.GetResponseText(),null,null);
					editor.Control.SelectAll();
					var textRange = editor.Control.Document.Selection;
					textRange.Font.Name = Zaldaren.Drawing.Text.Fonts.DefaultFont;
					textRange.Font.Size = 18;
					textRange.Paragraph.Alignment = TextAlign.Center;

					body.Text = editor.Control.Document.State;
					body.CenterAt( new Point(xCenter, yCenter) );
				}

				var buttonCount = 0;
				
				if( !String.IsNullOrEmpty( messageSlideType.GetButton1Text() ) )
					buttonCount++;
				
				if( !String.IsNullOrEmpty( messageSlideType.GetButton2Text() ) )
					buttonCount++;
				
				// Centers a row of 120-wide buttons with 10 gaps; with width 640 and two buttons
				// this gives (640-240-10)/2 = 195, with one button (640-120)/2 = 260.
				xCenter = Convert.ToInt32( ( Project.Size.Width - ( 120 * buttonCount ) - ( 10 * ( buttonCount - 1 ) ) ) / 2 );
				
				if( !String.IsNullOrEmpty( messageSlideType.GetButton1Text() ) )
				{
					var button = ShapeFactory.Create<RectangleShape>( this );

					editor.LoadRtfOrState( messageSlideType.GetButton1Text(), null, null);
					editor.Control.SelectAll();
					var textRange = editor.Control.Document.Selection;
					textRange.Font.Name = Zaldaren.Drawing.Text.Fonts.DefaultFont;
					textRange.Font.Size = 12;
					// Only button text is given an explicit black color.
					textRange.Font.ForeColor = System.Drawing.Color.Black;
					textRange.Paragraph.Alignment = TextAlign.Center;
				
					button.Text = editor.Control.Document.State;
					button.Autofit = Autofit.Shape;
					button.Size = new SizeF( 120, 30 );
					button.VerticalAlign = VerticalAlign.Middle;
					button.HorizontalAlign = HorizontalAlign.Center;

					// Reads Height after sizing, so the bottom edge lands 20 above the slide
					// bottom whatever height the shape ends with.
					yCenter = (int)( Project.Size.Height - button.Height - 20 );

					// From here xCenter is a left edge, not a center.
					button.Location = new RectangleF( xCenter, yCenter, button.Width, button.Height );
					
					// Steps by width plus gap, so a second button starts at 195 + 130 = 325 in the
					// 640 example.
					xCenter += 130;
				}
				
				if( !String.IsNullOrEmpty( messageSlideType.GetButton2Text() ) )
				{
					var button = ShapeFactory.Create<RectangleShape>( this );

					editor.LoadRtfOrState( messageSlideType.GetButton2Text(),null,null);
					editor.Control.SelectAll();
					var textRange = editor.Control.Document.Selection;
					textRange.Font.Name = Zaldaren.Drawing.Text.Fonts.DefaultFont;
					textRange.Font.Size = 12;
					textRange.Font.ForeColor = System.Drawing.Color.Black;
					textRange.Paragraph.Alignment = TextAlign.Center;
					
					button.Text = editor.Control.Document.State;
					button.Autofit = Autofit.Shape;
					button.Size = new SizeF( 120, 30 );
					button.VerticalAlign = VerticalAlign.Middle;
					button.HorizontalAlign = HorizontalAlign.Center;
					
					yCenter = (int)( Project.Size.Height - button.Height - 20 );
					
					button.Location = new RectangleF( xCenter, yCenter, button.Width, button.Height );
					
					xCenter += 130;
				}
			}
		}
	}
	
}
