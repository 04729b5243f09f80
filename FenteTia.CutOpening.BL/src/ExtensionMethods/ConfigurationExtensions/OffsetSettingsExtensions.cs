/*
 * Copies the opening shape, cut offsets, constant sizes and the size calculation mode from an
 * offset configuration onto the insert of an interference result.
 */
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using System;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    public static class OffsetSettingsExtensions
    {
        public static void AssignSettings(this OffsetsVM config, IInterferenceResult pair)
        {
            // Any exception, such as a missing insert or parent collection, is swallowed. Fields
            // assigned before it stay set, so the copy can be partial.
            try
            {
                pair.Insert.Shape = config.Shape;
                // Dimensions are created when missing, so the offset values always have a target
                // object.
                pair.Insert.Dimensions ??= new Domain.DTO.ItemDimensions();
                pair.Insert.Dimensions.CutOffset = config.CutOffset;
                pair.Insert.Dimensions.AdditionalBottomCutOffset = config.AdditionalBottomCutOffset;
                pair.Insert.Dimensions.AdditionalTopCutOffset = config.AdditionalTopCutOffset;
                pair.Insert.Dimensions.AdditionalLeftCutOffset = config.AdditionalLeftCutOffset;
                pair.Insert.Dimensions.AdditionalRightCutOffset = config.AdditionalRightCutOffset;
                pair.Insert.Dimensions.DimensionsType = config.ParentCollection.OpeningSizeCalculationBy;
                pair.Insert.Dimensions.DiameterConst = config.OpeningDiameterConst;
                pair.Insert.Dimensions.WidthConst = config.OpeningWidthConst;
                pair.Insert.Dimensions.HeightConst = config.OpeningHeightConst;
                
                
            }
            catch (Exception)
            {
            }
            
        }
    }
}
