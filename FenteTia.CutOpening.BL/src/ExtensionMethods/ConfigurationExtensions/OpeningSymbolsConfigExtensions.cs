/*
 * Chooses the configured opening symbol name for a shape: Round returns the round name, and every
 * other shape value returns the rectangular name.
 */
using FenteTia.CutOpening.Domain.DTO.OpeningSymbols;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.BL.ExtensionMethods.ConfigurationExtensions
{
    internal static class OpeningSymbolsConfigExtensions
    {
        public static string GetNameByShape(this OpeningSymbolsConfiguration configuratio, OpeningShape shape) => shape switch
        {
            OpeningShape.Round => configuratio.RoundOpeningName,
            _ => configuratio.RectOpeningName
        };
    }
}
