/*
 * Wraps one member wall of a stacked wall that lives inside a MultiHostElement. It gets its
 * interference result through the parent's SetMaster and keeps no link back to the parent, so
 * GetParentOrSelf returns itself.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host
{
    public class SubHostElement : BimElementAdapter , ISubHost
    {
        private IInterferenceResult _master;
        public SubHostDto ElementDto { get; set; }

        private SubHostElement(IBimElement bimElement)
        {
            _bim = bimElement;
        }

        /// <summary>
        /// The DTO is optional; MultiHostElement.Create passes none, so its members start with a
        /// null ElementDto.
        /// </summary>
        public static SubHostElement Create(IBimElement element, SubHostDto dto = null)
        {
            return new SubHostElement(element) { ElementDto = dto };
        }
        public IInterferenceResult GetMaster()
        {
            return _master;
        }

        public void SetMaster(IInterferenceResult master)
        {
            _master = master;
        }

        /// <summary>
        /// Requires a master to be set before the call, since _master is not null-checked.
        /// </summary>
        public IInterferenceResult GetTopMostMaster()
        {
            return _master.Parent != null ? _master.GetParent() : _master;
        }

        public IHostBase GetParentOrSelf()
        {
            return this;
        }
    }
}
