/*
 * Identifier used to find this component in the product package.
 */
namespace FenteTia.CutOpening
{
    class CurrentComponentId
    {
        public static string Id = "7D2BF08D-9D7B-42C9-9A32-8BD58E976203";
	}
}
