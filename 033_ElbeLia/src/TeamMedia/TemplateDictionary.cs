/*
 * Maps an item's runtime type to its DataTemplate; TypedTemplateSelector looks up templates here.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ElbeLia.TeamMedia
{
    public class TemplateDictionary : Dictionary<Type, DataTemplate>
    {
        public TemplateDictionary()
        {
        }
    }
}
