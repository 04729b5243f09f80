/*
 * Contract for host data objects that carry a bounding box outline.
 */
namespace FenteTia.CutOpening.Domain.DTO
{
    public interface IHostGeometryBaseDto
    {
        BoundingBoxDto BoundingOutline { get; set; }
    }
}
