namespace Zaldaren.Design.TabOrder
{
    /// <summary>
    /// Defines the modes that a tab order can be changed to.
    /// </summary>
    /// <remarks>
    ///     Currently only single string values are stored in the bwTabOrder.ModeValue 
    ///     later we can expand that to store mulitple values and then modifying this enum as needed.
    ///     <para>
    ///         Revision history:
    ///            3.0.1 – Major structural changes.
    ///            It has always been possible to alter the tab index attribute when editing xml.
    ///            Runtime will now use the attribute if present to set the tab order instead of the order of the 
    ///            element in the bwSlide.Collection. 
    ///            Runtime only uses the tabindex element to optimise custom key movement while leaving the Tab key 
    ///            to move between elements based on the order of the elements in collection. 
    ///            The behaviour in player fails to deliver a logically ordered tab order unless one has hand crafted
    ///            the bwSlide.Collection.
    ///            <para>
    ///            Authoring tools function with player data models and so are also unable to predict which elements will
    ///            be focussable.
    ///            </para>
    ///            As a stop gap for far this resolves my issue before release.
    ///         
    ///            3.1 - Switching modes -
    ///            As we have added triggertabs etc after the bwSlide.Collection in the project.xml this property attribute
    ///            has been added to allow tab orders to be defined: 
    ///                Custom,         - Tab orders defined and set by the bwSlide.Collection are maintained.
    ///                Default,        - Elements in bwSlide.Collection have their tabindex set to '-1' and the tab order system will
    ///                                  rearrange the tab orders according to predefined rules.
    ///                LayoutLast,     - The default mode sorting trigger tabs in their specified order (this will be changed to be
    ///                                  selectable default during 3.1 as runtime expansion jump to index functionality is implemented) 
    ///                                  item is set to true.
    ///                                  The order of tabs is:
    ///                                     - Trigger tabs first in specified order,
    ///                                     - Then within the rest of the slide  layout elements.
    ///                                  To push tab order to the layout is a bit more complex - 
    ///                                  * the scope property of the trigger needs to be set to layout if its not the sequence currently playing,
    ///                                  * See ITabOrder usage!
    ///     </para>
    /// </remarks>
    public enum TabOrderMode
    {
        /// <summary>
        /// Collection items get tab index -1 and the tab order system orders them by its predefined
        /// rules.
        /// </summary>
        Default,
        /// <summary>
        /// Keeps the tab order defined by the bwSlide.Collection.
        /// </summary>
        Custom,
        /// <summary>
        /// Trigger tabs come first in their set order, then the rest of the slide layout elements.
        /// </summary>
        LayoutLast
    }
}
