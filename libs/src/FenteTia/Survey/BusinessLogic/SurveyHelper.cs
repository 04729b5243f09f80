// Stand-in for the user survey service: no survey is asked for or shown.
namespace FenteTia.Survey.BusinessLogic
{
    public static class SurveyHelper
    {
        public static void InitializeSurvey()
        {
        }
    }
}
