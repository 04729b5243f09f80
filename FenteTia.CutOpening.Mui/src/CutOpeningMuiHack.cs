/*
 * Holds an empty class whose only member is a parameterless constructor that does nothing.
 */
namespace FenteTia.CutOpening.Mui
{
    public class CutOpeningMuiHack
    {
        public CutOpeningMuiHack()
        {
        }
    }
}
