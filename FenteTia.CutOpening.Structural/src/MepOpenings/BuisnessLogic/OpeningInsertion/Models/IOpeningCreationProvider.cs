using FenteTia.Common.ValueProviders.Interfaces;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningInsertion.Models
{
    /// <summary>
    /// Places the opening instance described by the creation data.
    /// </summary>
    public interface IOpeningCreationProvider : IValueProvider<OpeningCreationData, OpeningCreationResult>
    {
    }
}
