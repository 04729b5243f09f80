namespace FenteTia.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    /// <summary>A field a grid can group by: its column name, caption, text key and the group it is listed under.</summary>
    public class Field
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string mlCode { get; set; }

        public List<string> GroupCollection { get; set; } = new List<string>();
    }
}
