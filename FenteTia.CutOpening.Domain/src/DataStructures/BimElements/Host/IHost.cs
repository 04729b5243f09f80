/*
 * Host contract that adds an optional stacked parent and persisted host data.
 */
using FenteTia.CutOpening.Domain.DTO;


namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host { 
public interface IHost : IHostBase{
IMultiHost Parent { get; set; } 
HostDto ElementDto { get; set; }
}
}
