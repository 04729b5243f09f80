namespace FenteTia.Revit.Extentions.Common.Controls
{
    /// <summary>The tag of a grid tree node: the field the node groups by, its value there, and the node's caption.</summary>
    public class BidBrowserTreeViewTag
    {
        public BidBrowserTreeViewTag()
        {
        }

        public BidBrowserTreeViewTag(string fieldName, object fieldValue, string caption = null)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            Caption = caption;
        }

        public string FieldName { get; set; }

        public object FieldValue { get; set; }

        public string Caption { get; set; }
    }
}
