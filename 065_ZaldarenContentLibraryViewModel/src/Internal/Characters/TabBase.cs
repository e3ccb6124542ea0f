/*
 * Base for a row of text tabs. Update rebuilds the item list by calling the subclass's UpdateCore,
 * then raises Updated; subclasses supply the layout values and handle Select. Colors come from the
 * injected Metro color table.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Characters
{
   using System;
   using System.Collections.Generic;
   using System.Drawing;
   using Zaldaren.ContentLibrary.ViewModel.Characters;
   using Zaldaren.Windows.Forms.Metro;

   internal abstract class TabBase : ITab
   {
      /// <summary>
      /// Each tuple holds an item's text and a flag; subclasses fill the list in UpdateCore.
      /// </summary>
      protected List<Tuple<string, bool>> items;

      protected string selectedItem;

      private readonly IMetroColorTable colorTable;

      /// <summary>
      /// Reads items directly, so Update must have run at least once before Visible or Items is
      /// used.
      /// </summary>
      public bool Visible => items.Count > 0;

      public Color NormalColor => colorTable.TabNormalTextColor;

      public Color SelectedColor => colorTable.RibbonSelectedTabText;

      public Color DisabledColor => colorTable.TabDisabledTextColor;

      public abstract int FontSizePixels { get; }

      public abstract int HorizontalSpacingPixels { get; }

      public abstract ContentAlignment Alignment { get; }

      public IEnumerable<Tuple<string, bool>> Items => items;

      public string SelectedItem => selectedItem;

      protected TabBase(IMetroColorTable colorTable)
      {
         this.colorTable = colorTable;
      }

      protected void Update()
      {
         // A fresh list is created before UpdateCore runs, so each update starts empty and the
         // previous list is never cleared in place.
         items = new List<Tuple<string, bool>>();

         UpdateCore();
         
         NotifyUpdated();
      }

      public abstract void Dispose();

      public event EventHandler Updated;

      public abstract void Select(string item);

      protected abstract void UpdateCore();

      private void NotifyUpdated()
      {
         OnUpdated(EventArgs.Empty);
      }

      private void OnUpdated(EventArgs eventArgs)
      {
         Updated?.Invoke(this, eventArgs);
      }
   }
}
