/*
 * A WPF validation rule for an insulation thickness cell. It converts the typed text to an API
 * length using the project document, then rejects text that does not parse, a negative value, or a
 * thickness equal to one already in the sibling collection. Both bound properties are typed as
 * object and are cast inside Validate.
 */
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using FenteTia.Wpf.Extensions.ObservableCollections;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates
{
    public class ValidationRulesCOInsulations : ValidationRule
    {
        public object projectDocument { get; set; }
        public object otherInsulations { get; set; }
        public override ValidationResult Validate( object value, CultureInfo cultureInfo )
        {
            if (value != null)
            {
                string valueStr = value.ToString();
                // If projectDocument is not a Document, null is passed to the unit conversion.
                Document document = projectDocument as Document;
                List<double> otherInsulationsList = new List<double>();

                // Only the four insulation view-model collection types are recognized. Items
                // flagged IsSelectedCellEdited are left out of the comparison, and an unrecognized
                // collection leaves the list empty, so only the sign check applies.
                if (otherInsulations != null)
                {
                    if (otherInsulations is ObservableCollectionWithItemChangeEvent<InsulationDuctVM>)
                        otherInsulationsList = ( otherInsulations as ObservableCollectionWithItemChangeEvent<InsulationDuctVM> ).Where(ins => !ins.IsSelectedCellEdited).Select(ins => ins.Insulation).ToList();
                    if (otherInsulations is ObservableCollectionWithItemChangeEvent<InsulationPipeVM>)
                        otherInsulationsList = ( otherInsulations as ObservableCollectionWithItemChangeEvent<InsulationPipeVM> ).Where(ins => !ins.IsSelectedCellEdited).Select(ins => ins.Insulation).ToList();
                    if (otherInsulations is ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM>)
                        otherInsulationsList = ( otherInsulations as ObservableCollectionWithItemChangeEvent<InsulationCableTrayVM> ).Where(ins => !ins.IsSelectedCellEdited).Select(ins => ins.Insulation).ToList();
                    if (otherInsulations is ObservableCollectionWithItemChangeEvent<InsulationConduitVM>)
                        otherInsulationsList = ( otherInsulations as ObservableCollectionWithItemChangeEvent<InsulationConduitVM> ).Where(ins => !ins.IsSelectedCellEdited).Select(ins => ins.Insulation).ToList();
                }

                // Starts true and relies on the conversion to clear it through the ref argument
                // when the text cannot be read.
                bool parsed = true;
                double result = MyUnit.ConvertLengthToApiFromVisibleStringValue(valueStr, document, ref parsed);

                // Zero passes and only values strictly below zero fail; for example, "0" is
                // accepted and "-5" is rejected.
                if (parsed && result.IsLessAndNotEqual(0))
                    parsed = false;
                // Duplicates are compared on converted internal values with tolerance, so the same
                // length typed in a different visible form still counts as a repeat.
                if (parsed && otherInsulationsList.Any(x => DoubleUtilities.IsDoublesEqual(x, result)))
                    parsed = false;

                if (!parsed)
                    return new ValidationResult(false, "Please enter non repeated and positive insulation thickness");
            }

            // A null value is treated as valid.
            return new ValidationResult(true, null);
        }
    }
}
