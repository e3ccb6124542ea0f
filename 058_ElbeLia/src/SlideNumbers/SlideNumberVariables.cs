/*
 * Defines the built-in slide-numbering variables for menu, menu section, project and scene
 * positions, counts, titles, references and progress, each with a fixed name, GUID and player
 * property path. EnsureSlideNumberVariablesExist adds whichever of them a variable collection
 * lacks, matching by GUID. SlideNumberVariableList tells which GUIDs belong here and to which
 * numbering mode, and Contains, GetVariableMode and AnyInUse answer from it. ValidateableVariables
 * attaches a placement rule to some variables, which IsValid tests against the current slide's
 * numbering data from ProjectProvider. All state is static and set once when the type initializes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.SlideNumbers;

public static class SlideNumberVariables
{
    /// <summary>
    /// Default for the helper's initialValue parameter. It matches the "0" that every Number
    /// variable below starts at.
    /// </summary>
    private const string NumericInitialValue = "0";

    /// <summary>
    /// Display names used only when a variable is created. Existing variables are matched by GUID,
    /// so changing a name here leaves variables already in a collection as they were and affects
    /// only ones added later.
    /// </summary>
    public const string MenuSlideNumberVariableName = "Menu.SlideNumber";

    public const string MenuSlideTitleVariableName = "Menu.SlideTitle";

    public const string MenuSlideReferenceVariableName = "Menu.SlideReference";

    public const string MenuSlidesViewedVariableName = "Menu.SlidesViewed";

    public const string MenuTotalSlidesVariableName = "Menu.TotalSlides";

    public const string MenuProgressVariableName = "Menu.Progress";

    public const string MenuSectionNumberVariableName = "Menu.SectionNumber";

    public const string MenuSectionsViewedVariableName = "Menu.SectionsViewed";

    public const string MenuTotalSectionsVariableName = "Menu.TotalSections";

    public const string MenuSectionSlideNumberVariableName = "MenuSection.SlideNumber";

    public const string MenuSectionSlidesViewedVariableName = "MenuSection.SlidesViewed";

    public const string MenuSectionTotalSlidesVariableName = "MenuSection.TotalSlides";

    public const string MenuSectionProgressVariableName = "MenuSection.Progress";

    public const string ProjectSlideNumberVariableName = "Project.SlideNumber";

    public const string ProjectSceneNumberVariableName = "Project.SceneNumber";

    public const string ProjectSlideTitleVariableName = "Project.SlideTitle";

    public const string ProjectSlideReferenceVariableName = "Project.SlideReference";

    public const string ProjectSlidesViewedVariableName = "Project.SlidesViewed";

    public const string ProjectScenesViewedVariableName = "Project.ScenesViewed";

    public const string ProjectTotalSlidesVariableName = "Project.TotalSlides";

    public const string ProjectTotalScenesVariableName = "Project.TotalScenes";

    public const string ProjectProgressVariableName = "Project.Progress";

    /// <summary>
    /// Scene variables belong to the Project numbering mode in SlideNumberVariableList, not to a
    /// mode of their own.
    /// </summary>
    public const string SceneSlideNumberVariableName = "Scene.SlideNumber";

    public const string SceneSlidesViewedVariableName = "Scene.SlidesViewed";

    public const string SceneTotalSlidesVariableName = "Scene.TotalSlides";

    public const string SceneProgressVariableName = "Scene.Progress";

    /// <summary>
    /// Fixed identities of the variables. Find, the mode map and the validation map all key on
    /// them. A changed GUID no longer matches variables already stored under the old one, so
    /// EnsureSlideNumberVariablesExist would add a second variable beside them.
    /// </summary>
    public static readonly Guid MenuSlideNumberVariableGuid = new Guid("{05E41F85-36AE-46E9-8221-4CB30DFC7781}");

    public static readonly Guid MenuSlideTitleVariableGuid = new Guid("{D4F5D65E-73C0-422D-A1B0-5AC48BE27E23}");

    public static readonly Guid MenuSlideReferenceVariableGuid = new Guid("{5895CFDD-DC28-4B9F-901A-4D1F22299084}");

    public static readonly Guid MenuSlidesViewedVariableGuid = new Guid("{9058AAE6-301C-40FE-B092-6AAC6C47B2DF}");

    public static readonly Guid MenuTotalSlidesVariableGuid = new Guid("{72CA0BAF-282F-4A37-B6C4-AEA7535FF8E4}");

    public static readonly Guid MenuProgressVariableGuid = new Guid("{4FE6C564-8940-490A-BFD9-BB515C70CB4D}");

    public static readonly Guid MenuSectionSlideNumberVariableGuid = new Guid("{99BDFAFF-AE2F-41BC-9FBB-DDCE6B67916A}");

    public static readonly Guid MenuSectionSlidesViewedVariableGuid = new Guid("{3C49DA88-D365-43DB-B934-36C958EFBDE7}");

    public static readonly Guid MenuSectionTotalSlidesVariableGuid = new Guid("{2B764C13-2107-48AA-85B0-1542232E686B}");

    public static readonly Guid MenuSectionProgressVariableGuid = new Guid("{26605D99-C537-4AEC-A780-94726BFEEF1D}");

    public static readonly Guid MenuSectionNumberVariableGuid = new Guid("{4BD4A083-047B-457D-9708-483E446B501C}");

    public static readonly Guid MenuSectionsViewedVariableGuid = new Guid("{32A1DC1A-29E6-4C14-AD0E-961328250B7F}");

    public static readonly Guid MenuTotalSectionsVariableGuid = new Guid("{D52E9A5C-D883-4C72-8B71-EE156084810A}");

    public static readonly Guid ProjectSlideNumberVariableGuid = new Guid("{6DBAD1B0-5DF7-4A8E-8944-7EC8DE530B76}");

    public static readonly Guid ProjectSceneNumberVariableGuid = new Guid("{4022410A-D8CC-4512-B340-9A11E2553B56}");

    public static readonly Guid ProjectSlideTitleVariableGuid = new Guid("{DE25A9B4-EACE-472A-8648-A5EE89905970}");

    public static readonly Guid ProjectSlideReferenceVariableGuid = new Guid("{B237F50B-6F46-484D-B298-AD9990791B17}");

    public static readonly Guid ProjectSlidesViewedVariableGuid = new Guid("{439C4CD3-CC4E-48D5-B47D-461FF048BACB}");

    public static readonly Guid ProjectScenesViewedVariableGuid = new Guid("{AE878176-01F9-4577-8B0D-A7F6088FC671}");

    public static readonly Guid ProjectTotalSlidesVariableGuid = new Guid("{48F33B23-7943-483F-99B6-B2A7C59CF53E}");

    public static readonly Guid ProjectTotalScenesVariableGuid = new Guid("{C8047E53-CFD3-44A9-8D48-821B10AAAAE4}");

    public static readonly Guid ProjectProgressVariableGuid = new Guid("{79623CBF-4946-4972-9B97-5267B1F8AA59}");

    public static readonly Guid SceneSlideNumberVariableGuid = new Guid("{1FA5871F-9DF5-43F5-8588-A914A9919A02}");

    public static readonly Guid SceneSlidesViewedVariableGuid = new Guid("{F4092CCE-F91D-440B-82DF-E61F73EDE3C2}");

    public static readonly Guid SceneTotalSlidesVariableGuid = new Guid("{0B63DA96-37D0-42C4-B7C8-33AB0990B9B9}");

    public static readonly Guid SceneProgressVariableGuid = new Guid("{03263598-8BCD-4CC1-A61E-E9A3DD083CE1}");

    /// <summary>
    /// Player-side paths, each built by PlayerUtils.BuildPath from the "_playerVars" segment and
    /// one variable key. A path is copied into the matching variable's PropertyPath only when that
    /// variable is created, so changing one here does not update existing variables.
    /// </summary>
    private static readonly string MenuSlideNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSlideNumber",
    });

    private static readonly string MenuSlideTitleVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSlideTitle",
    });

    private static readonly string MenuSlideReferenceVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSlideReference",
    });

    private static readonly string MenuSlidesViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSlidesViewed",
    });

    private static readonly string MenuTotalSlidesVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuTotalSlides",
    });

    private static readonly string MenuProgressVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuProgress",
    });

    private static readonly string MenuSectionSlideNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionSlideNumber",
    });

    private static readonly string MenuSectionSlidesViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionSlidesViewed",
    });

    private static readonly string MenuSectionTotalSlidesVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionTotalSlides",
    });

    private static readonly string MenuSectionProgressVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionProgress",
    });

    private static readonly string MenuSectionNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionNumber",
    });

    private static readonly string MenuSectionsViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuSectionsViewed",
    });

    private static readonly string MenuTotalSectionsVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "menuTotalSections",
    });

    private static readonly string ProjectSlideNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectSlideNumber",
    });

    private static readonly string ProjectSceneNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectSceneNumber",
    });

    /// <summary>
    /// Reused from the shared Variables definition rather than built here, so this path stays
    /// identical to the one used there for the project slide title.
    /// </summary>
    private static readonly string ProjectSlideTitleVariablePropertyPath = Zaldaren.Design.Triggers.Variables.ProjectSlideTitleVariablePropertyPath;

    private static readonly string ProjectSlideReferenceVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectSlideReference",
    });

    private static readonly string ProjectSlidesViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectSlidesViewed",
    });

    private static readonly string ProjectScenesViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectScenesViewed",
    });

    private static readonly string ProjectTotalSlidesVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectTotalSlides",
    });

    private static readonly string ProjectTotalScenesVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectTotalScenes",
    });

    private static readonly string ProjectProgressVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "projectProgress",
    });

    private static readonly string SceneSlideNumberVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "sceneSlideNumber",
    });

    private static readonly string SceneSlidesViewedVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "sceneSlidesViewed",
    });

    private static readonly string SceneTotalSlidesVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "sceneTotalSlides",
    });

    private static readonly string SceneProgressVariablePropertyPath = global::Zaldaren.Design.Publish.Player.PlayerUtils.BuildPath(new[]
    {
        "_playerVars",
        "sceneProgress",
    });

    /// <summary>
    /// Defines which GUIDs are slide-number variables: all 26 that EnsureSlideNumberVariablesExist
    /// creates. The 13 Menu and MenuSection entries map to Menu; the 9 Project and 4 Scene entries
    /// map to Project. Static readonly fields initialize in declaration order, so this map and the
    /// validation map must stay below the GUID fields they read. Placed above them, they would see
    /// unset values, and the repeated keys would make Add throw during type initialization.
    /// </summary>
    private static readonly Dictionary<Guid, SlideNumbersMode> SlideNumberVariableList = new Dictionary<Guid, SlideNumbersMode>
    {
        {
            MenuSlideNumberVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSlideTitleVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSlideReferenceVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSlidesViewedVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuTotalSlidesVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuProgressVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionSlideNumberVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionSlidesViewedVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionTotalSlidesVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionProgressVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionNumberVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuSectionsViewedVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            MenuTotalSectionsVariableGuid,
            SlideNumbersMode.Menu
        },
        {
            ProjectSlideNumberVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectSceneNumberVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectSlideTitleVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectSlideReferenceVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectSlidesViewedVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectScenesViewedVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectTotalSlidesVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectTotalScenesVariableGuid,
            SlideNumbersMode.Project
        },
        {
            ProjectProgressVariableGuid,
            SlideNumbersMode.Project
        },
        {
            SceneSlideNumberVariableGuid,
            SlideNumbersMode.Project
        },
        {
            SceneSlidesViewedVariableGuid,
            SlideNumbersMode.Project
        },
        {
            SceneTotalSlidesVariableGuid,
            SlideNumbersMode.Project
        },
        {
            SceneProgressVariableGuid,
            SlideNumbersMode.Project
        }
    };

    /// <summary>
    /// Placement rules for ten of the variables, each a test on the current slide's numbering data.
    /// The menu and menu-section slide numbers need the slide both in the menu and included, while
    /// the project and scene slide numbers need it only included. The menu title, reference,
    /// section number and the menu-section counters need only the menu. Any GUID missing here, such
    /// as MenuTotalSlides or any variable outside this class, has no rule.
    /// </summary>
    private static readonly Dictionary<Guid, Func<ISlideNumberingData, bool>> ValidateableVariables = new Dictionary<Guid, Func<ISlideNumberingData, bool>>
    {
        {
            MenuSlideNumberVariableGuid,
            SlideIsInMenuAndIncluded
        },
        {
            MenuSlideTitleVariableGuid,
            SlideIsInMenu
        },
        {
            MenuSlideReferenceVariableGuid,
            SlideIsInMenu
        },
        {
            MenuSectionNumberVariableGuid,
            SlideIsInMenu
        },
        {
            MenuSectionSlideNumberVariableGuid,
            SlideIsInMenuAndIncluded
        },
        {
            MenuSectionSlidesViewedVariableGuid,
            SlideIsInMenu
        },
        {
            MenuSectionTotalSlidesVariableGuid,
            SlideIsInMenu
        },
        {
            MenuSectionProgressVariableGuid,
            SlideIsInMenu
        },
        {
            ProjectSlideNumberVariableGuid,
            SlideIsIncluded
        },
        {
            SceneSlideNumberVariableGuid,
            SlideIsIncluded
        }
    };

    /// <summary>
    /// Example: for MenuSlideNumberVariableGuid on a slide that is in the menu but not included,
    /// SlideIsInMenuAndIncluded returns false, so IsValid is false. ProjectTotalSlidesVariableGuid
    /// has no rule, so the result is true whatever the slide.
    /// </summary>
    public static bool IsValid(Guid guid)
    {
        // Only GUIDs with a rule go on to the lookup below, so the current scene and slide are
        // read only for them. That read goes through ProjectProvider.CurrentScene directly and
        // needs a current scene.
        if (!ValidateableVariables.ContainsKey(guid))
        {
            return true;
        }
        // The provider can be null when the current project is not a Story or has no numbering
        // provider, and then there is no slide position to check the rule against.
        ISlideNumberingData? provider = (ProjectProvider.CurrentScene.Project as Story)?.SlideNumberProvider?.Get(ProjectProvider.CurrentSlide);
        // Without numbering data a ruled variable counts as invalid, the opposite of the unruled
        // case above.
        if (provider == null)
        {
            return false;
        }
        return ValidateableVariables[guid](provider);
    }

    /// <summary>
    /// Returns true when at least one variable in the collection is referenced and is one of the 26
    /// slide-number GUIDs. An empty collection, or one where those variables are unused, gives
    /// false. The reference list is refreshed first so that UseCount is read after the refresh.
    /// </summary>
    public static bool AnyInUse(IVariables variables)
    {
        variables.RefreshRefList();
        return variables.Any((IVariable variable) => variable.UseCount > 0 && Contains(variable.Guid));
    }

    /// <summary>
    /// Membership in the mode map, which holds every slide-number GUID and nothing else.
    /// </summary>
    public static bool Contains(Guid variableGuid)
    {
        return SlideNumberVariableList.ContainsKey(variableGuid);
    }

    /// <summary>
    /// Unknown GUIDs get SlideNumbersMode.None. For example, SceneProgressVariableGuid gives
    /// Project and MenuTotalSectionsVariableGuid gives Menu.
    /// </summary>
    public static SlideNumbersMode GetVariableMode(Guid variableGuid)
    {
        if (Contains(variableGuid))
        {
            return SlideNumberVariableList[variableGuid];
        }
        return SlideNumbersMode.None;
    }

    /// <summary>
    /// Adds each of the 26 variables the collection lacks and leaves present ones untouched, even
    /// if their name, type, initial value or path differ, so calling it again adds nothing. New
    /// variables are user variables. Both slide titles are String with an empty initial value; all
    /// the rest are Number starting at "0".
    /// </summary>
    public static void EnsureSlideNumberVariablesExist(IVariables variables)
    {
        ((IThreadSafeList)variables).BeginUpdate();
        // The adds run between BeginUpdate and EndUpdate. The finally ends the update even if an
        // add throws, so the collection is not left mid-update.
        try
        {
            me(MenuSlideNumberVariableName, MenuSlideNumberVariableGuid, MenuSlideNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSlideTitleVariableName, MenuSlideTitleVariableGuid, MenuSlideTitleVariablePropertyPath, VariableDataType.String, string.Empty);
            me(MenuSlideReferenceVariableName, MenuSlideReferenceVariableGuid, MenuSlideReferenceVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSlidesViewedVariableName, MenuSlidesViewedVariableGuid, MenuSlidesViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuTotalSlidesVariableName, MenuTotalSlidesVariableGuid, MenuTotalSlidesVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuProgressVariableName, MenuProgressVariableGuid, MenuProgressVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionSlideNumberVariableName, MenuSectionSlideNumberVariableGuid, MenuSectionSlideNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionSlidesViewedVariableName, MenuSectionSlidesViewedVariableGuid, MenuSectionSlidesViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionTotalSlidesVariableName, MenuSectionTotalSlidesVariableGuid, MenuSectionTotalSlidesVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionProgressVariableName, MenuSectionProgressVariableGuid, MenuSectionProgressVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionNumberVariableName, MenuSectionNumberVariableGuid, MenuSectionNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuSectionsViewedVariableName, MenuSectionsViewedVariableGuid, MenuSectionsViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(MenuTotalSectionsVariableName, MenuTotalSectionsVariableGuid, MenuTotalSectionsVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectSlideNumberVariableName, ProjectSlideNumberVariableGuid, ProjectSlideNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectSceneNumberVariableName, ProjectSceneNumberVariableGuid, ProjectSceneNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectSlideTitleVariableName, ProjectSlideTitleVariableGuid, ProjectSlideTitleVariablePropertyPath, VariableDataType.String, string.Empty);
            me(ProjectSlideReferenceVariableName, ProjectSlideReferenceVariableGuid, ProjectSlideReferenceVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectSlidesViewedVariableName, ProjectSlidesViewedVariableGuid, ProjectSlidesViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectScenesViewedVariableName, ProjectScenesViewedVariableGuid, ProjectScenesViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectTotalSlidesVariableName, ProjectTotalSlidesVariableGuid, ProjectTotalSlidesVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectTotalScenesVariableName, ProjectTotalScenesVariableGuid, ProjectTotalScenesVariablePropertyPath, VariableDataType.Number, "0");
            me(ProjectProgressVariableName, ProjectProgressVariableGuid, ProjectProgressVariablePropertyPath, VariableDataType.Number, "0");
            me(SceneSlideNumberVariableName, SceneSlideNumberVariableGuid, SceneSlideNumberVariablePropertyPath, VariableDataType.Number, "0");
            me(SceneSlidesViewedVariableName, SceneSlidesViewedVariableGuid, SceneSlidesViewedVariablePropertyPath, VariableDataType.Number, "0");
            me(SceneTotalSlidesVariableName, SceneTotalSlidesVariableGuid, SceneTotalSlidesVariablePropertyPath, VariableDataType.Number, "0");
            me(SceneProgressVariableName, SceneProgressVariableGuid, SceneProgressVariablePropertyPath, VariableDataType.Number, "0");
        }
        finally
        {
            ((IThreadSafeList)variables).EndUpdate();
        }

        // Looks the variable up by GUID only. When none is found, it adds a new Variable with the
        // given name, type and initial value and sets its PropertyPath in the initializer. A
        // variable with the same name but another GUID does not count as existing.
        void me(string name, Guid guid, string propertyPath, VariableDataType dataType = VariableDataType.Number, string initialValue = NumericInitialValue)
        {
            IVariable? existing = variables.Find(guid);
            if (existing == null)
            {
                variables.Add(new global::Zaldaren.Design.Triggers.Variable(name, dataType, initialValue, guid, VariableType.User)
                {
                    PropertyPath = propertyPath
                });
            }
        }
    }

    /// <summary>
    /// Predicates used as the rule values in ValidateableVariables.
    /// </summary>
    private static bool SlideIsIncluded(ISlideNumberingData data)
    {
        return data.SlideIsIncluded;
    }

    private static bool SlideIsInMenu(ISlideNumberingData data)
    {
        return data.SlideIsInMenu;
    }

    /// <summary>
    /// Checks the menu first and returns false without reading SlideIsIncluded when the slide is
    /// not in the menu.
    /// </summary>
    private static bool SlideIsInMenuAndIncluded(ISlideNumberingData data)
    {
        if (SlideIsInMenu(data))
        {
            return SlideIsIncluded(data);
        }
        return false;
    }
}
