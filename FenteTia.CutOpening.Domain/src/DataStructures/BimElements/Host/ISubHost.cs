/*
 * Member of a multi-host that carries its own persisted data.
 */
using FenteTia.CutOpening.Domain.DTO;


namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host 
{
    public interface ISubHost : IHostBase
    {
        SubHostDto ElementDto { get; set; }
    }
}
