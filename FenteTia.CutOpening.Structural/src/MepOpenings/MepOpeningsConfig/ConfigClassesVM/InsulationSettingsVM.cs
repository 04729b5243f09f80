/*
 * Keeps one insulation collection each for ducts, pipes, cable trays, conduits and beams, and is
 * serialized to and from XML as one settings object. GetInsulationSettings picks one of those
 * collections for a cutting element from its category, and for line-based elements from its shape.
 * AddInsulationSettings resets the chosen category's collection to an empty instance. Every
 * property setter goes through SetProperty, so bindings are told when a collection is swapped. The
 * beam property changes state on read: an empty beam list gains a zero entry before it is
 * returned, both when the lookup uses it and when the serializer reads it.
 */
using System;
using FenteTia.Wpf.Extensions.Base;
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.Wpf.Extensions.ObservableCollections;
using FenteTia.CutOpening.Structural.Properties;
using FenteTia.Global;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// Holds one insulation collection per element family. Each is serialized as a child element
    /// named by its XmlElement attribute.
    /// </summary>
    [XmlType("InsulationSettings")]
    public class InsulationSettingsVM : BindableBase
    {
        /// <summary>
        /// Backing field for a UI-only flag. The property is XmlIgnore, so the flag is never saved
        /// or loaded.
        /// </summary>
        private bool _showNotificationCircle;

        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set => SetProperty(ref _showNotificationCircle, value);
        }

        #region XML Collections

        /// <summary>
        /// The field initializers make every collection non-null from the start. A new object, or
        /// one read from XML that lacks an element, still returns a usable empty collection.
        /// </summary>
        private InsulationsCollectionDuctsVM _ductsInsulations = new InsulationsCollectionDuctsVM();
        [XmlElement("DuctsInsulations")]
        public InsulationsCollectionDuctsVM DuctsInsulations
        {
            get => _ductsInsulations;
            // The setter swaps the reference. Code that kept the old collection keeps working on
            // that old instance, which is no longer part of these settings.
            set => SetProperty(ref _ductsInsulations, value);
        }

        private InsulationsCollectionPipesVM _pipesInsulations = new InsulationsCollectionPipesVM();
        [XmlElement("PipesInsulations")]
        public InsulationsCollectionPipesVM PipesInsulations
        {
            get => _pipesInsulations;
            set => SetProperty(ref _pipesInsulations, value);
        }

        private InsulationsCollectionCableTraysVM _cableTraysInsulations = new InsulationsCollectionCableTraysVM();
        [XmlElement("CableTraysInsulations")]
        public InsulationsCollectionCableTraysVM CableTraysInsulations
        {
            get => _cableTraysInsulations;
            set => SetProperty(ref _cableTraysInsulations, value);
        }

        private InsulationsCollectionConduitsVM _conduitsInsulations = new InsulationsCollectionConduitsVM();
        [XmlElement("ConduitsInsulations")]
        public InsulationsCollectionConduitsVM ConduitsInsulations
        {
            get => _conduitsInsulations;
            set => SetProperty(ref _conduitsInsulations, value);
        }

        /// <summary>
        /// Beams reuse the conduit collection type.
        /// </summary>
        private InsulationsCollectionConduitsVM _beamsInsulations = new InsulationsCollectionConduitsVM();

        [XmlElement("BeamsInsulations")]
        public InsulationsCollectionConduitsVM BeamsInsulations
        {
            // Reading this property seeds a zero-thickness entry into an empty collection, so even
            // a new or reset beam collection offers one entry.
            get
            {
                // This check runs on every read. A non-empty collection that was assigned through
                // the setter is returned unchanged.
                if (_beamsInsulations.Insulations.Count == 0)
                {
                    _beamsInsulations.Insulations.Add(new InsulationConduitVM(0));
                }
                return _beamsInsulations;
            }
            set => SetProperty(ref _beamsInsulations, value);
        }


        #endregion
        /// <summary>
        /// The XmlSerializer needs a public parameterless constructor to create this type before
        /// filling in its properties.
        /// </summary>
        public InsulationSettingsVM()
        {

        }

        /// <summary>
        /// Maps an element's category to the collection used for its insulation lookup. Unlisted
        /// categories yield null, and so does a null element, through the catch.
        /// </summary>
        public IInsulationsCollection GetInsulationSettings(ICutter element)
        {
            // Starts as null, so a category with no case, or an exception thrown before any
            // assignment, returns null.
            IInsulationsCollection insulationSettings = null;
            try
            {
                switch (element.SourceCategory)
                {
                    case ElementCategory.Ducts:
                    // Round, rectangular and oval ducts all share the ducts collection with the
                    // general Ducts category.
                    case ElementCategory.RoundDuct: case ElementCategory.RectangularDuct: case ElementCategory.OvalDuct:
                        insulationSettings = DuctsInsulations;
                        break;
                    case ElementCategory.DuctFitting:
                    case ElementCategory.FlexDuct:
                        insulationSettings = DuctsInsulations;
                        break;
                    case ElementCategory.PipeCap:
                    case ElementCategory.PipeCurves:
                    case ElementCategory.PipeFitting:
                    case ElementCategory.PipeSegments:
                    case ElementCategory.FlexPipe:
                    // Every pipe system type, together with caps, curves, fittings, segments and
                    // flex pipes, goes to the single pipes collection.
                    case ElementCategory.FireProtectionPipe: case ElementCategory.PlumbingPipe: case ElementCategory.SanitaryPipe: case ElementCategory.HydronicPipe: case ElementCategory.OtherPipe:
                        insulationSettings = PipesInsulations;
                        break;
                    case ElementCategory.Conduit:
                        insulationSettings = ConduitsInsulations;
                        break;
                    case ElementCategory.CableTray:
                        insulationSettings = CableTraysInsulations;
                        break;
                    case ElementCategory.StructuralFraming:
                        // The lookup reads through the BeamsInsulations getter, so looking up a
                        // StructuralFraming element can add the zero entry to an empty beam list.
                        insulationSettings = BeamsInsulations;
                        break;
                    case ElementCategory.UtilityPipe:
                        insulationSettings = PipesInsulations;
                        break;
                    // Multi-part and detail components are checked against the duct list.
                    case ElementCategory.MultiPart:
                    case ElementCategory.DetailComponent:
                        insulationSettings = DuctsInsulations;
                        break;
                    // Line-based elements choose by shape: rectangles use cable trays, everything
                    // else uses conduits.
                    case ElementCategory.LineBased:
                        // A line-based element with the rectangle shape goes to cable trays. Any
                        // other shape, such as round, goes to conduits.
                        if (element.Shape == OpeningShape.rectangle)
                        {
                            insulationSettings = CableTraysInsulations;
                        }
                        else
                        {
                            insulationSettings = ConduitsInsulations;
                        }
                        break;
                    case ElementCategory.FamilyModel:
                        // A new dummy collection is created on every call and never stored here.
                        return new InsulationsCollectionDummyVM();
                    default:
                        insulationSettings = null;
                        break;
                }
            }
            catch { }

            // Callers get null for a null element and for unmapped categories. FamilyModel returns
            // early and never reaches this line.
            return insulationSettings;
        }

        /// <summary>
        /// Replaces the category's collection with an empty one, discarding its entries. Categories
        /// not listed, such as UtilityPipe or LineBased, are ignored. For beams, the next read of
        /// BeamsInsulations re-seeds the zero entry.
        /// </summary>
        public void AddInsulationSettings(ElementCategory elementCategory)
        {
            try
            {
                switch (elementCategory)
                {
                    // Only these three categories reset the ducts collection. RoundDuct,
                    // RectangularDuct and OvalDuct, which the lookup maps to ducts, fall through
                    // and change nothing here.
                    case ElementCategory.Ducts:
                    case ElementCategory.DuctFitting:
                    case ElementCategory.FlexDuct:
                        // Assigning through the property raises the change notification, so bound
                        // views switch to the new empty list and the old entries are dropped.
                        DuctsInsulations = new InsulationsCollectionDuctsVM();
                        break;
                    case ElementCategory.PipeCap:
                    case ElementCategory.PipeCurves:
                    case ElementCategory.PipeFitting:
                    case ElementCategory.PipeSegments:
                    case ElementCategory.FlexPipe:
                        // The pipe system categories that the lookup sends to pipes, such as
                        // PlumbingPipe or SanitaryPipe, are not listed, so they do not reset this
                        // collection.
                        PipesInsulations = new InsulationsCollectionPipesVM();
                        break;
                    case ElementCategory.Conduit:
                        ConduitsInsulations = new InsulationsCollectionConduitsVM();
                        break;
                    case ElementCategory.CableTray:
                        CableTraysInsulations = new InsulationsCollectionCableTraysVM();
                        break;
                    case ElementCategory.StructuralFraming:
                        BeamsInsulations = new InsulationsCollectionConduitsVM();
                        break;
                }
            }
            catch (Exception) { }
        }
    }
}
