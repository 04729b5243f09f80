/*
 * Host made of member sub-hosts, with its own persisted data object.
 */
using FenteTia.CutOpening.Domain.DTO;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host
{
    public interface IMultiHost : IHostBase
    {
        List<ISubHost> Members { get; set; }
        MultiHostDto ElementDto { get; set; }
    }
}
