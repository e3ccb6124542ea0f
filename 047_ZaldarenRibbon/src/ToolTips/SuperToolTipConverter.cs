/*
 * Supports the Windows Forms designer for SuperToolTip. The converter shows the properties as an
 * expandable list in a fixed order, builds new instances from edited values, displays a tooltip in
 * the grid as its quoted feature name, and emits constructor calls for code serialization. The
 * editor opens a modal EditorForm with the renderer of the item or control being edited, and
 * returns the edited tooltip only when the dialog is confirmed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Drawing.Design;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.ToolTips
{
    internal class SuperToolTipConverter : TypeConverter
	{
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);
			// Fixed order in the grid: FeatureName, Description, Image, ShowHelp.
			return props.Sort(new string[]{"FeatureName", "Description", "Image", "ShowHelp"});
		}

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			// Expects all four keys to be present; the values go to the four-argument constructor.
			return new SuperToolTip((string)propertyValues["FeatureName"], (string)propertyValues["Description"], (System.Drawing.Image)propertyValues["Image"], (bool)propertyValues["ShowHelp"]);
		}

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
                SuperToolTip tt = (SuperToolTip)value;
                if (value != null)
                    return "\"" + tt.FeatureName + "\"";
                return "(none)";
			}

            if (destinationType == typeof(InstanceDescriptor))
            {
                SuperToolTip tt = (SuperToolTip)value;
                // Picks the shortest constructor that rebuilds the object. A tooltip with only the
                // feature name Paste serializes as new SuperToolTip("Paste"), while any
                // description, help flag or image selects the four-argument form; the true
                // argument marks the description as complete.
                if (tt.Description.Length != 0 || tt.ShowHelp || tt.Image != null)
				    return new InstanceDescriptor(typeof(SuperToolTip).GetConstructor(new Type[] {typeof(string), typeof(string), typeof(System.Drawing.Image), typeof(bool)}), new object[]{tt.FeatureName, tt.Description, tt.Image, tt.ShowHelp}, true);
                return new InstanceDescriptor(typeof(SuperToolTip).GetConstructor(new Type[] {typeof(string)}), new object[]{tt.FeatureName}, true);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

    internal class SuperToolTipEditor : UITypeEditor
	{
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            RibbonRenderer renderer = null;
            // The renderer comes from the item's host control or from the control itself; any
            // other instance type leaves the value unedited.
            if (context.Instance is WidgetBase)
                renderer = ((WidgetBase)context.Instance).HostControl.WorkingRenderer;
            else if (context.Instance is SandRibbonControlBase)
                renderer = ((SandRibbonControlBase)context.Instance).WorkingRenderer;

            if (renderer == null) return value;

            SuperToolTip tooltip = (SuperToolTip)value;
            using (EditorForm editor = new EditorForm(renderer))
            {
                editor.Assign(tooltip);
                // On cancel the original value is returned unchanged.
                if (editor.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return value;
                return editor.ToolTip;
            }
		}
	}
}
