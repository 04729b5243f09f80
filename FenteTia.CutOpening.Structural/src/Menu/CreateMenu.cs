/*
 * Builds the add-in's Revit ribbon panel. Create resolves the tab name and hands off to
 * CreateRibbon, which may run an update check, creates the panel through MenuCreator and fills it
 * with buttons whose layout depends on GlobalParametersOpenings flags. Buttons point at command
 * classes in this assembly, and Command objects pass through GetDataFromCreatedMenuItem before
 * going into stacked groups. The update result puts a badge on two icons, adds an Update button
 * and stores a link in CommandUpdate.UpdateUrl. InitializedFromRevitStartUp is read only inside
 * CreateRibbon, so it must be set before that call.
 */
using Ac.Products;
using FenteTia.CutOpening.Domain.Global;
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.Commands;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.CollectionExtensions;
using FenteTia.Revit.Extentions.AppVerCheckUtils;
using FenteTia.Revit.MenuBuilder;
using FenteTia.Utilities;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FenteTia.CutOpening.Structural.Menu;

internal class CreateMenu
{
    /// <summary>
    /// Gates the version check in CreateRibbon; while false, needUpdate stays false, so no update
    /// badge or Update button is added and CommandUpdate.UpdateUrl is left untouched.
    /// </summary>
    public static bool InitializedFromRevitStartUp = false;
    public static string Guid_PanelConfiguration = "90661B84-8463-40B5-842F-5DB0AD5B9105";
    /// <summary>
    /// Internal name given to the Insert/Modify pulldown's PulldownButtonData.
    /// </summary>
    public static string Guid_buttonInsertModify = "03BD810B-C70A-48EF-BDA9-AC0CEF7FDF3D";

    /// <summary>
    /// Picks the tab name, preferring the component's RibbonTabName and falling back to the
    /// package's when the component value is null, empty or whitespace. Any exception from the
    /// lookup or from CreateRibbon is caught and dropped, so the caller goes on with whatever part
    /// of the panel had already been built.
    /// </summary>
    public static void Create(UIControlledApplication application)
    {
        try
        {
            // Example: component value "  " and package value "TabA" gives "TabA"; component value
            // "TabB" gives "TabB" whatever the package holds.
            var ribbonTabName = !string.IsNullOrWhiteSpace(CurrentPackage.Component.Parameters.GetValue("RibbonTabName")) ? CurrentPackage.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
            // The component's definition Id serves as the panel id and its display name as the
            // panel title.
            CreateRibbon(application, ribbonTabName, CurrentPackage.Component.Definition.Id, CurrentPackage.Component.DisplayName);

        }
        catch (Exception)
        {
        }
    }
    public static void CreateRibbon(UIControlledApplication application, string ribbonTabName, string panelId, string panelName)
    {
        // Every button below loads its command class from this one assembly path; Revit
        // instantiates the class named by each button's className from it.
        string assemblyPath = Assembly.GetExecutingAssembly().Location;
        var needUpdate = false;
        if (InitializedFromRevitStartUp)
        {
            string auxUpdateUrl = "";
            string auxShortName = "";
            // If the short name lookup throws, the check still runs with an empty short name.
            try { auxShortName = CurrentPackage.Component.Parameters.GetValue("AppShortName"); } catch { }
            // auxUpdateUrl is filled by reference alongside the boolean result.
            needUpdate = VersionCheck.IsUpdateRequiredForCurrentBuild(auxShortName, ref auxUpdateUrl, CurrentPackage.Package.Definition.Id, CurrentPackage.Package.VersionMinor,
                CurrentPackage.Package.Definition.VersionMajor, CurrentPackage.Package.VersionBuild);
            // Stored statically on CommandUpdate whether or not an update is required.
            Commands.CommandUpdate.UpdateUrl = auxUpdateUrl;
        }

        Panel wrappedPanel = new Panel(panelId, panelName);

        // With AppCutLt set, the panel is created through the overload without a tab name;
        // otherwise it goes on ribbonTabName.
        if (GlobalParametersOpenings.AppCutLt)
        {
            MenuCreator.Create(application, wrappedPanel);
        }
        else
        {
            MenuCreator.Create(application, wrappedPanel, ribbonTabName);
        }

        // Read
        PushButtonData itemDataReadElements = new PushButtonData(typeof(CommandReadElements).FullName,
            CutOpeningMui.GetString("commandReadElements"),
            assemblyPath,
            typeof(CommandReadElements).FullName)
        {
            LongDescription = CutOpeningMui.GetString("commandReadElements"),
        };
        // Buttons in this method share the same contextual help URL from EHelpWeb.
        itemDataReadElements.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL()));
        // needUpdate decides whether the Read button's large icon carries the update badge.
        SetBitmapForReadPushData(itemDataReadElements, needUpdate);
        wrappedPanel.CreatedPanel.AddItem(itemDataReadElements);

        // pullDown - Insert / Modify
        PulldownButtonData pullDownButtonInsertModify = new PulldownButtonData(Guid_buttonInsertModify,
            CutOpeningMui.GetString("pullDownButtonInsertModify"));
        pullDownButtonInsertModify.Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16);
        pullDownButtonInsertModify.LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out);
        pullDownButtonInsertModify.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL()));
        // Sub-buttons are added through this returned PulldownButton rather than through the
        // panel.
        var itemInserModify = wrappedPanel.CreatedPanel.AddItem(pullDownButtonInsertModify) as PulldownButton;

        PushButtonData itemDataOpenings = new PushButtonData(typeof(CommandInsertModifyOpenings).FullName,
            CutOpeningMui.GetString("cOpenings"),
            assemblyPath,
            typeof(CommandInsertModifyOpenings).FullName)
        {
            Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16),
            LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16)
        };
        itemInserModify.AddPushButton(itemDataOpenings);

        // Pro adds two more pulldown entries, a three-high stack and Smart Dimensions; the other
        // path adds Delete All and Help inside the pulldown instead.
        if (GlobalParametersOpenings.IsPro)
        {

            PushButtonData itemFireDampers = new PushButtonData(typeof(CommandInsertUpdateFireDampers).FullName,
                CutOpeningMui.GetString("cFireDampers"),
                assemblyPath,
                typeof(CommandInsertUpdateFireDampers).FullName)
            {
                Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16),
                LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16)
            };
            itemInserModify.AddPushButton(itemFireDampers);

            PushButtonData itemStructuralOpenings = new PushButtonData(typeof(commandInsertUpdateStructuralOpenings).FullName,
                CutOpeningMui.GetString("cStructuralOpenings"),
                assemblyPath,
                typeof(commandInsertUpdateStructuralOpenings).FullName)
            {
                Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16),
                LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16)
            };
            itemInserModify.AddPushButton(itemStructuralOpenings);

            wrappedPanel.CreatedPanel.AddSeparator();

            // Join Unjoin

            Command menuItemJoinUnjoin = new Command(typeof(CommandJoinUnjoinOpenings).FullName,
                    CutOpeningMui.GetString("cJoinUnjoinOpenings"), assemblyPath,
                    typeof(CommandJoinUnjoinOpenings).FullName, Resources.CO_Cut_out16);
            Command menuItemMEPOpeningsRevision = new Command(typeof(commandMepOpeningsRevision).FullName,
                CutOpeningMui.GetString("commandMepOpeningsRevision"), assemblyPath,
                typeof(commandMepOpeningsRevision).FullName, Resources.CO_Cut_out16);
            Command menuItemDeleteAllOpenings = new Command(typeof(CommandDeleteAllOpenings).FullName,
                CutOpeningMui.GetString("cDeleteAllOpenings"), assemblyPath,
                typeof(CommandDeleteAllOpenings).FullName, Resources.CO_Cut_out16);
            // Revit's AddStackedItems takes two or three items; these three share one column
            // between separators.
            wrappedPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(menuItemJoinUnjoin), GetDataFromCreatedMenuItem(menuItemMEPOpeningsRevision), GetDataFromCreatedMenuItem(menuItemDeleteAllOpenings));
            wrappedPanel.CreatedPanel.AddSeparator();

            //SmartDimensions

            PushButtonData itemSmartDimensions = new PushButtonData(typeof(CommandSmartDimensions).FullName,
                CutOpeningMui.GetString("cSmartDimensions"),
                assemblyPath,
                typeof(CommandSmartDimensions).FullName);
            itemSmartDimensions.LongDescription = CutOpeningMui.GetString("commandSmartDimensionsToolTip");
            // The tooltip repeats the long description, or is empty if that string is null.
            itemSmartDimensions.ToolTip = itemSmartDimensions.LongDescription ?? string.Empty;
            itemSmartDimensions.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL()));
            SetBitmapForSmartDimensionsData(itemSmartDimensions);
            wrappedPanel.CreatedPanel.AddItem(itemSmartDimensions);
        }
        else
        {
            //delete
            PushButtonData itemDataDeleteAll = new PushButtonData(typeof(CommandDeleteAllOpenings).FullName,
                CutOpeningMui.GetString("cDeleteAllOpenings"),
                assemblyPath,
                typeof(CommandDeleteAllOpenings).FullName)
            {
                Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16),
                LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out16)
            };
            itemInserModify.AddPushButton(itemDataDeleteAll);
            // Help Command
            itemInserModify.AddSeparator();
            PushButtonData itemDataHelp = new PushButtonData(typeof(EHelpWeb).FullName,
                    CutOpeningMui.GetString("commandHelp"),
                    assemblyPath,
                    typeof(EHelpWeb).FullName)
            {
                Image = ImageUtils.BitmapToImageSource(Resources.icon_16x16_Help),
                LargeImage = ImageUtils.BitmapToImageSource(Resources.icon_16x16_Help)
            };
            itemInserModify.AddPushButton(itemDataHelp);
        }

        if (needUpdate)
        {
            wrappedPanel.CreatedPanel.AddSeparator();
            // The caption comes from VersionCheck, built from the package's component count and
            // display name.
            PushButtonData mainButtonUpdate = new PushButtonData(typeof(CommandUpdate).FullName,
                VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count, CurrentPackage.Package.DisplayName),
                assemblyPath,
                typeof(CommandUpdate).FullName);

            mainButtonUpdate.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL()));
            // Passing true overlays the update badge on the large cut-out icon.
            SetBitmapForInserUpdatePushData(mainButtonUpdate, true);
            wrappedPanel.CreatedPanel.AddItem(mainButtonUpdate);
        }

        // Items added after this call go into the panel's slide-out section, so the About, Help
        // and configuration entries show only when the panel is expanded.
        wrappedPanel.CreatedPanel.AddSlideOut();

        // About
        var itemsToExclude = new List<string>();

        // Its GUID name differs from menuItemAbout1's type-based name, keeping the two button
        // names distinct although both launch the same About class; this GUID is also what the
        // hide loop below matches.
        Command menuItemAbout = new Command("F0D94111-C687-4494-9225-53B892051518",
            CutOpeningMui.GetString("commandAbout"), assemblyPath,
           typeof(Commands.About).FullName);
        itemsToExclude.Add("F0D94111-C687-4494-9225-53B892051518");

        Command menuItemAbout1 = new Command(typeof(Commands.About).FullName,
            CutOpeningMui.GetString("commandAbout"), assemblyPath,
            typeof(Commands.About).FullName, Resources.icon_16x16_about1);

        if (!GlobalParametersOpenings.IsPro)
        {
            // The GUID About entry plus the visible About entry make the two items AddStackedItems
            // needs; the first is hidden afterwards.
            wrappedPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(menuItemAbout), GetDataFromCreatedMenuItem(menuItemAbout1));

        }
        else
        {
            Command menuItemHelp = new Command(typeof(EHelpWeb).FullName, CutOpeningMui.GetString("commandHelp"), assemblyPath,
                typeof(EHelpWeb).FullName, Resources.icon_16x16_Help);

            Command menuItemConfiguration = new Command(typeof(CommandConfiguration).FullName, CutOpeningMui.GetString("cOpeningsConfiguration"),
                assemblyPath, typeof(CommandConfiguration).FullName, Resources.CO_Configt16);
            Command menuItemMapTypesToDuctAccesories = new Command(typeof(CommandMapTypesToDuctAccesories).FullName, CutOpeningMui.GetString("cFireDumpersMappingConfig"),
                assemblyPath, typeof(CommandMapTypesToDuctAccesories).FullName, Resources.CO_Configt16);
            Command menuItemStructuralOpeningsConfig = new Command(typeof(CommandStructuralOpeningsConfig).FullName, CutOpeningMui.GetString("cStructuralOpeningsConfig"),
                assemblyPath, typeof(CommandStructuralOpeningsConfig).FullName, Resources.CO_Configt16);
            wrappedPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(menuItemConfiguration), GetDataFromCreatedMenuItem(menuItemMapTypesToDuctAccesories), GetDataFromCreatedMenuItem(menuItemStructuralOpeningsConfig));
            wrappedPanel.CreatedPanel.AddSeparator();
            // The GUID About entry sits third in this stack and is hidden by the loop below.
            wrappedPanel.CreatedPanel.AddStackedItems(GetDataFromCreatedMenuItem(menuItemHelp), GetDataFromCreatedMenuItem(menuItemAbout1), GetDataFromCreatedMenuItem(menuItemAbout));
        }

        // itemsToExclude always holds the single About GUID here, so this branch runs on every
        // call.
        if (!CollectionUtils.IsNullOrEmptyIList(itemsToExclude))
        {
            var itemsCreated = wrappedPanel.CreatedPanel.GetItems();
            if (itemsCreated != null && itemsCreated.Count > 0)
            {
                foreach (RibbonItem item in itemsCreated)
                {
                    // Matches on RibbonItem.Name, which is the name passed to PushButtonData, so
                    // the GUID-named About entry is the one turned invisible.
                    if (item != null && itemsToExclude.Any(x => x == item.Name))
                    {
                        item.Visible = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The same 32-pixel bitmap is used for both the small and large images.
    /// </summary>
    private static void SetBitmapForSmartDimensionsData(PushButtonData mainButton)
    {
        mainButton.Image = ImageUtils.BitmapToImageSource(Resources.cOpenDimensioningPlane32);
        mainButton.LargeImage = ImageUtils.BitmapToImageSource(Resources.cOpenDimensioningPlane32);
    }

    /// <summary>
    /// Sets the plain interference icon on both sizes, then, when update is true, overlays
    /// RecommendedUpdate32 on the large image only. If compositing throws, the plain large image
    /// set first stays in place.
    /// </summary>
    private static void SetBitmapForReadPushData(PushButtonData mainButton, bool update)
    {
        mainButton.Image = ImageUtils.BitmapToImageSource(Resources.interferenceCheck_gray32x32);
        mainButton.LargeImage = ImageUtils.BitmapToImageSource(Resources.interferenceCheck_gray32x32);

        if (update)
        {
            try
            {
                // AddUpdateImage takes the image by reference and may replace the variable, so the
                // result is read back from imgUpdate.
                System.Drawing.Image imgUpdate = Resources.interferenceCheck_gray32x32;
                ImageUtils.AddUpdateImage(ref imgUpdate, Resources.RecommendedUpdate32);
                mainButton.LargeImage = ImageUtils.BitmapToImageSource(new System.Drawing.Bitmap(imgUpdate));
            }
            catch { }

        }
    }

    /// <summary>
    /// Same pattern as SetBitmapForReadPushData but on the cut-out bitmap; CreateRibbon uses it for
    /// the Update button.
    /// </summary>
    private static void SetBitmapForInserUpdatePushData(PushButtonData mainButton, bool update)
    {
        mainButton.Image = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out);
        mainButton.LargeImage = ImageUtils.BitmapToImageSource(Resources.CO_Cut_out);

        if (update)
        {
            try
            {

                System.Drawing.Image imgUpdate = Resources.CO_Cut_out;
                ImageUtils.AddUpdateImage(ref imgUpdate, Resources.RecommendedUpdate32);
                mainButton.LargeImage = ImageUtils.BitmapToImageSource(new System.Drawing.Bitmap(imgUpdate));
            }
            catch { }

        }
    }

    /// <summary>
    /// Converts a Command into PushButtonData for AddStackedItems, keeping its name, text, assembly
    /// path and class name. When the Command has a CreatedButton, images and long description are
    /// copied from that button; otherwise both small and large images come from the Command's
    /// LargeImage bitmap, and the tooltip image and long description from the Command itself.
    /// </summary>
    private static PushButtonData GetDataFromCreatedMenuItem(Command menuItemInsertElements)
    {
        PushButtonData ItemData = new PushButtonData(menuItemInsertElements.Name, menuItemInsertElements.Text,
            menuItemInsertElements.AssemblyPath, menuItemInsertElements.ClassName);
        // Null tooltips become empty strings.
        ItemData.ToolTip = menuItemInsertElements.ToolTip ?? string.Empty;
        if (menuItemInsertElements.CreatedButton != null)
        {
            ItemData.Image = menuItemInsertElements.CreatedButton.Image;
            ItemData.LargeImage = menuItemInsertElements.CreatedButton.LargeImage;
            ItemData.ToolTipImage = menuItemInsertElements.CreatedButton.ToolTipImage;
            ItemData.LongDescription = menuItemInsertElements.CreatedButton.LongDescription;
        }
        else
        {
            ItemData.Image = ImageUtils.BitmapToImageSource(menuItemInsertElements.LargeImage);
            ItemData.LargeImage = ImageUtils.BitmapToImageSource(menuItemInsertElements.LargeImage);
            ItemData.ToolTipImage = ImageUtils.BitmapToImageSource(menuItemInsertElements.ToolTipImage);
            ItemData.LongDescription = menuItemInsertElements.LongDescription;
        }
        // Every converted entry gets the shared help URL, whichever branch ran above.
        ItemData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, EHelpWeb.GetHelpURL()));

        return ItemData;
    }
}
