using FenteTia.Utilities.AppDomainUtils;

namespace FenteTia.CutOpening.Structural.Persistance
{
    /// <summary>
    /// The last tree order of the structural-openings form (by host element when reversed), kept between sessions in
    /// an XML file under application data, as <see cref="InsertDampersLastTreeViewController"/> keeps the dampers'.
    /// </summary>
    public class InsertStructuralLastTreeViewController
    {
        public static string _configFileName = "STreeView.xml";

        public bool Reversed { get; set; } = true;

        public void Serialize()
        {
            try
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
            catch { }
        }

        public static InsertStructuralLastTreeViewController GetLastSettings() =>
            Read<InsertStructuralLastTreeViewController>(_configFileName) ?? new InsertStructuralLastTreeViewController();

        internal static T Read<T>(string fileName) where T : class
        {
            try
            {
                return ApplicationData.DeserializeXml(typeof(T), fileName) as T;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    /// <summary>The last tree order of the openings read from an interference report, kept as the structural one.</summary>
    public class ReadElementsLastTreeViewController
    {
        public static string _configFileName = "RTreeView.xml";

        public bool Reversed { get; set; } = true;

        public void Serialize()
        {
            try
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
            catch { }
        }

        public static ReadElementsLastTreeViewController GetLastSettings() =>
            InsertStructuralLastTreeViewController.Read<ReadElementsLastTreeViewController>(_configFileName) ?? new ReadElementsLastTreeViewController();
    }

    /// <summary>The last tree order of the insert/modify openings form, kept as the structural one.</summary>
    public class InsertElementsLastTreeViewController
    {
        public static string _configFileName = "ITreeView.xml";

        public bool Reversed { get; set; } = true;

        public void Serialize()
        {
            try
            {
                ApplicationData.SerializeXml(this, _configFileName);
            }
            catch { }
        }

        public static InsertElementsLastTreeViewController GetLastSettings() =>
            InsertStructuralLastTreeViewController.Read<InsertElementsLastTreeViewController>(_configFileName) ?? new InsertElementsLastTreeViewController();
    }
}
