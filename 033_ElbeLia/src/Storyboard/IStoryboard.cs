/*
 * Declares handler signatures for slide insertion completion, which receives only insert
 * arguments, and for popup button selection.
 */
using ElbeLia.Slides;
namespace ElbeLia.Storyboard;

using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model;

public delegate void AddSlidesCompleteEventHandler(SlideInsertEventArgs args);

public delegate void PopupButtonSelectedEventHandler(object sender, PopupButtonSelectedEventArgs e);
