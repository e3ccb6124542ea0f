/*
 * Project text fields a find references search can look in; the Description texts tell the model
 * what each covers, with button labels kept under Buttons rather than Text.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.References.Args;

internal enum FindReferencesField
{
   [Description("Scene, slide, layer, master, and layout names.")]
   Names,

   [Description("Text in shapes, markers, and tables, including text on shape states. Buttons are left out; see buttons.")]
   Text,

   [Description("Slide notes.")]
   Notes,

   [Description("Object names from the timeline.")]
   ObjectNames,

   [Description("Object alt text.")]
   AltText,

   [Description("Button labels and names.")]
   Buttons,

   [Description("Trigger descriptions.")]
   Triggers
}
