/*
 * A WPF validation rule for an offset cell that accepts text only when it converts to a
 * non-negative length in the project document's units. The otherOffses property is not read by
 * Validate, so repeated values are not detected despite the message.
 */
using FenteTia.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System.Globalization;
using System.Windows.Controls;
using FenteTia.Utilities.Extensions;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigTemplates
{
    public class ValidationRulesCOOffsets : ValidationRule
    {
        public object projectDocument { get; set; }
        public object otherOffses { get; set; }
        public override ValidationResult Validate( object value, CultureInfo cultureInfo )
        {
            if (value != null)
            {
                string valueStr = value.ToString();
                Document document = projectDocument as Document;

                // Starts false, so the value is accepted only if the conversion sets it true
                // through the ref argument.
                bool parsed = false;
                double result = MyUnit.ConvertLengthToApiFromVisibleStringValue( valueStr, document, ref parsed );

                // Zero is accepted; only strictly negative offsets are rejected.
                if ( parsed && result.IsLessAndNotEqual( 0 ) )
                    parsed = false;

                if ( !parsed )
                    return new ValidationResult( false, "Please enter non repeated and positive offset value" );
            }

            // A null value is treated as valid.
            return new ValidationResult( true, null );
        }
    }
}
