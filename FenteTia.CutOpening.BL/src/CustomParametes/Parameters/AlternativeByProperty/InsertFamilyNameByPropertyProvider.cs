/*
 * Value getter for Revit elements that returns the TypeName of elements implementing IInsert, and
 * null for any other element. SetValue always returns false and changes nothing, so values are
 * read-only through this provider. ParameterProvider is a plain settable property that this class
 * never reads.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Structural;
using FenteTia.GeometryAnalyzer.ValueObjects;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters.AlternativeByProperty
{
    public class InsertFamilyNameByPropertyProvider : IValueGeterAndSetter<Element, Parameter, object>
    {
        public object Provide(Element e)
            => (e as IInsert)?.TypeName;

        public bool SetValue(Element e, object value) => false;
        public IValueProvider<Element, Parameter> ParameterProvider { get; set; }
    }
}
