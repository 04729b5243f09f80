/*
 * Builds an image-type descriptor that shows a per-row marker for a group member, with no Revit
 * parameter behind it. GetValue picks the marker by the element's runtime type. Inserts that have
 * an element get a shape icon, and other inserts get the clash icon. Hosts, cutters and anything
 * else get a localized abbreviation string. Writes are discarded, and the parameter and value
 * providers are the empty implementations.
 */
using FenteTia.BimCore.Enums;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.BimCore.Services.Parameters;
using FenteTia.BimCore.Services.Parameters.ValueConverter;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Mui;
using FenteTia.Common.ValueProviders.Implementations;
using FenteTia.Wpf.Controls;
using FenteTia.ElementExtentions;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.BL.CustomParametes.Parameters
{
    public class GroupMemberDescriptionParamFactory
    {
        #region Attributes

        public static string Uid = "91B6E924-94C4-401C-8C19-D1F061BA2678";
        /// <summary>
        /// The three icon resources are fetched once from SharedResources when the type is first
        /// initialized, and the same object is then returned for every element.
        /// </summary>
        private static readonly object _clashTemplate = SharedResources.GetResource("Icon_Clash");
        private static readonly object _squareTemplate = SharedResources.GetResource("Icon_Square");
        private static readonly object _circleTemplate = SharedResources.GetResource("Icon_Circle");

        #endregion

        #region Static Methods

        public static IParamInfo Construct(DocumentContainer docH)
        {
            // EmptyValueProvider and EmptyParameterProvider stand in for Revit parameter access,
            // since the descriptor's value comes only from GetValue.
            var provider = new EmptyValueProvider<Element, Parameter, object>
            {
                ParameterProvider = new EmptyParameterProvider()
            };
            // The Name is empty, there are no alternative names, and the validity check accepts
            // every element, including null, so the descriptor applies to any row regardless of
            // type.
            return new ParamInfoCustom
            {
                Name = "",
                AlternativeNames = new System.Collections.Generic.List<string>(),
                Uid = Uid,
                Source = ParameterSource.Global,
                ValueType = ParameterValueType.ImageType,
                ParamStorageType = StorageType.None,
                Type = SpecTypeId.Custom,
                UT = SpecTypeId.Custom,
                DUT = UnitTypeId.Custom,
                IsParamValidForElement = e => true,
                PropertyValueProvider = GetValue,
                PropertyValueSetter = SetValue,
                ValueConverterFromApi = new EmptyValueConverter(),
                ValueConverterToApi = new EmptyValueConverter(),
                ParameterProvider = provider
            };
        }

        /// <summary>
        /// Cases are tested in order, so an element that implements both IInsert and IHostBase
        /// takes the insert branch. The return value is either an icon resource object or a string,
        /// depending on the branch.
        /// </summary>
        private static object GetValue(IBimElement e)
        {
            switch (e)
            {
                case IInsert openingElement:
                {
                    // A Round insert with an element yields the circle icon and a Square one the
                    // square icon. Any other shape, or an insert without an element, falls through
                    // to the clash icon.
                    if (e.HasElement())
                        switch (openingElement.Shape)
                        {
                            case OpeningShape.Round:
                                return _circleTemplate;
                            case OpeningShape.Square:
                                return _squareTemplate;
                        }

                    return _clashTemplate;
                }

                // Each caption comes from CutOpeningMui.GetString with a resource key and a second
                // string argument, here "H" for hosts, "C.E." for cutters and "N.I." for anything
                // unmatched.
                case IHostBase _:
                    return CutOpeningMui.GetString("globalCaptionHostElementAbbreviation", "H");
                case ICutter _:
                    return CutOpeningMui.GetString("globalCaptionCuttingElementAbbreviation", "C.E.");
                default:
                    return CutOpeningMui.GetString("globalCaptionNotIdentifiedAbbreviation", "N.I.");
            }
        }
        /// <summary>
        /// Both arguments are ignored, so the marker cannot be changed through this descriptor.
        /// </summary>
        private static void SetValue(IBimElement e, object value)
        {
        }

        #endregion
    }
}
