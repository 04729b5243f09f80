/*
 * Bundles a Revit family symbol with a power and a length value, and renders the three as one
 * semicolon-separated string.
 */
using Autodesk.Revit.DB;

namespace FenteTia.Revit.Extentions.Calculate.Heating
{
    public class RadiatorSymbolInfo
    {
        public FamilySymbol symbol;
        public double Power;
        public double Length;

        public RadiatorSymbolInfo(FamilySymbol symbol, double Power, double Length)
        {
            this.symbol = symbol;
            this.Power = Power;
            this.Length = Length;
        }

        public override string ToString()
        {
            // Power and Length use current-culture formatting, so the decimal separator can differ
            // between machines.
            return "symbolId=" + symbol.Id.ToString() + ";Power=" + Power.ToString() + ";Length=" + Length.ToString();
        }

    }
}
