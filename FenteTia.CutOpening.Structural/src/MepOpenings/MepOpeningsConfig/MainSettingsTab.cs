/*
 * Defines five configuration tabs for a tree-view settings window, each a TreeViewTabProviderBase
 * that fills its TAG, caption and side images in its constructor. MainSettingsTab, JoinOpeningsTab
 * and InterferenceTab build their captions through CutOpeningMui and point at fixed pack URIs.
 * InsulationSettingTab and OffsetsTab take caption and image URIs from the caller instead.
 */
using FenteTia.CutOpening.Mui;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CommonControls.UI.TreeConfiguration.Classes;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig
{
    /// <summary>
    /// Unlike the join and interference tabs, this tab sets no TabOutterToolTipImage, so that
    /// property keeps whatever the base class holds.
    /// </summary>
    public class MainSettingsTab : TreeViewTabProviderBase
    {
        public MainSettingsTab()
        {
            // Each of the five classes assigns a different TAG string, which keeps the tabs
            // distinguishable by TAG.
            TAG = "MainSettingsTab";
            // The first argument is a resource key and the second an English caption literal for
            // the same text.
            DisplayName = CutOpeningMui.GetString("globalCaptionMainSettings", "Main Settings");

            // This pack URI uses backslashes while the other tabs use forward slashes; both must
            // resolve inside the FenteTia.CutOpening.Structural assembly's resources.
            TabOutterImage = "pack://application:,,,/FenteTia.CutOpening.Structural;component\\MepOpenings\\MepOpeningsConfig\\Resources\\Images\\Side\\CutOpening284x160.png";
        }

        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }

    public class InsulationSettingTab : TreeViewTabProviderBase
    {
        /// <summary>
        /// The caller supplies the caption and both image URIs, so any localization or resource
        /// lookup for this tab happens outside this class.
        /// </summary>
        public InsulationSettingTab(string tabOutterImage, string displayName, string tabOuterToolTipImage)
        {
            TAG = "InsulationSettingTab";

            DisplayName = displayName;

            TabOutterImage = tabOutterImage;
            TabOutterToolTipImage = tabOuterToolTipImage;
        }

        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }

    public class OffsetsTab : TreeViewTabProviderBase
    {
        /// <summary>
        /// Built like InsulationSettingTab: only the TAG differs, and caption and images come from
        /// the arguments.
        /// </summary>
        public OffsetsTab(string tabOutterImage, string displayName, string tabOuterToolTipImage)
        {
            TAG = "OffsetsTab";

            DisplayName = displayName;

            TabOutterImage = tabOutterImage;
            TabOutterToolTipImage = tabOuterToolTipImage;
        }

        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }

    public class JoinOpeningsTab : TreeViewTabProviderBase
    {
        public JoinOpeningsTab()
        {
            TAG = "JoinOpeningsTab";
            DisplayName = CutOpeningMui.GetString("globalCaptionJoinOpenings", "Join Openings");
            // Pack URIs name the assembly after "application:,,," and the resource path after
            // "component", so moving an image file requires changing this string.
            TabOutterImage = "pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/Resources/Images/Side/JoinAndOffset.png";
            TabOutterToolTipImage = "pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/Resources/Images/ToolTips/JoinAndOffsetToolTip.png";
        }
        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }

    public class InterferenceTab : TreeViewTabProviderBase
    {
        public InterferenceTab()
        {
            TAG = "InterferenceTab";
            DisplayName = CutOpeningMui.GetString("globalCaptionInterferenceCheck", "Interference Check");
            TabOutterImage = "pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/Resources/Images/Side/InterferenceCheck.png";
            TabOutterToolTipImage = "pack://application:,,,/FenteTia.CutOpening.Structural;component/MepOpenings/MepOpeningsConfig/Resources/Images/ToolTips/InterferenceCheckToolTip.png";
        }

        public void RefreshTabImages(ConfigurationVM settings)
        {
        }
    }
}
