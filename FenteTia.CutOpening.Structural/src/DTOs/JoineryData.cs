/*
 * Bundles the joinery settings as public fields: insulation thickness from the configuration, an
 * intersection offset tolerance and an auto-join switch. The parameterless constructor leaves them
 * at 0, 0 and false.
 */
namespace FenteTia.CutOpening.Structural.DTOs
{
    public class JoineryData
    {
        public bool AutoJoin;
        public double InsulationThicknessByConfig;
        public double IntersectionOffsetTollerance;

        public JoineryData()
        {
        }

        public JoineryData(double insulationThicknessByConfiguration,
                           double intersectionOffsetTollerance,
                           bool autoJoin)
        {
            InsulationThicknessByConfig = insulationThicknessByConfiguration;
            IntersectionOffsetTollerance = intersectionOffsetTollerance;
            AutoJoin = autoJoin;
        }        
    }
}
