/*
 * Shared host contract: an interference component and sub-component that can resolve its parent or
 * itself.
 */
using FenteTia.BimCore.Models.BimElement;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host
{
    public interface IHostBase : IBimElement, IInterferenceComponent, ISubComponent<IInterferenceResult>
    {
        IHostBase GetParentOrSelf();
    }
}
