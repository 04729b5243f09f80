/*
 * Holds the insertion section of the structural opening settings for the distance control part of
 * the dialog, along with the document that section applies to.
 */
using Autodesk.Revit.DB;
using FenteTia.CutOpening.Structural.Persistance.StructuralOpeningsConfig;
using FenteTia.ElementExtentions;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.Forms.StructuralOpening.ViewModels
{
    /// <summary>
    ///     View model for distance control settings
    /// </summary>
    public class StructureDistanceControlViewModel : ViewModelBase
    {
        public Document Doc { get; set; }
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// This starts as an empty settings object, but the constructor replaces it with whatever
        /// it is given, null included.
        /// </summary>
        InsertOpeningsSettings _insertionSettings = new InsertOpeningsSettings();
        public InsertOpeningsSettings InsertionSettings
        {
            get { return _insertionSettings; }
            set { SetProperty(ref _insertionSettings, value); }
        }

        public StructureDistanceControlViewModel(DocumentContainer docH, InsertOpeningsSettings insertionSettings)
        {
            DocH= docH;
            // Doc is read from the container only once, here, so assigning a new DocH later does
            // not update it.
            Doc = docH.Doc;
            InsertionSettings = insertionSettings;
        }
    }
}
