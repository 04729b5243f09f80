namespace FenteTia.Revit.Extentions.BIDGUI.Interfaces
{
    /// <summary>Fills the tree of a grid control (the nodes and the rows of each node) from its table.</summary>
    public interface ITreeViewController
    {
        void UpdateTree();
    }

    /// <summary>A tree controller of a grid control (<see cref="UserControls.UcBidData"/>).</summary>
    public interface IBidDataTreeViewController : ITreeViewController
    {
        UserControls.UcBidData BidData { get; set; }
    }
}
