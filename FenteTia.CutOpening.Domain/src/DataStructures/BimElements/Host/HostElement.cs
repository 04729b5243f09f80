/*
 * Wraps the host element a cutter passes through. When Create(IBimElement) gets a wall that is a
 * member of a stacked wall, it also builds a MultiHostElement for the stacked wall parent, and
 * that parent holds every member wall. GetParentOrSelf then returns that parent, so callers can
 * treat the whole stack as one host. SetMaster stores the interference result and hands it to the
 * parent, which passes it on to each member.
 */
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host
{
    public class HostElement : BimElementAdapter , IHost
    {
        private IInterferenceResult _master;
        public IMultiHost Parent { get; set; }
        public HostDto ElementDto { get; set; }

        protected HostElement(IBimElement bimElement)
        {
            _bim = bimElement;
        }


        public static IHost Create(IBimElement element)
        {
            HostElement hostElement = new HostElement(element);
            // Only a Wall flagged as a stacked wall member gets a parent; for any other element
            // Parent stays null.
            if (element.E is Wall { IsStackedWallMember: true })
            {
                IBimElement parent = element.GetStackedWallParent();
                hostElement.Parent = MultiHostElement.Create(parent);
            }

            return hostElement;
        }

        /// <summary>
        /// The DTO overload builds no stacked parent, so Parent stays null unless it is assigned
        /// afterwards.
        /// </summary>
        public static HostElement Create(IBimElement bimElement, HostDto dto)
        {
            return new HostElement(bimElement) { ElementDto = dto };
        }


        public IHostBase GetParentOrSelf()
        {
            return Parent == null ? this : Parent;
        }

        public IInterferenceResult GetMaster()
        {
            return _master;
        }

        public void SetMaster(IInterferenceResult master)
        {
            _master = master;
            if (Parent != null)
            {
                Parent.SetMaster(master);
            }
        }

        /// <summary>
        /// Requires SetMaster to have been called first, because _master is dereferenced without a
        /// null check.
        /// </summary>
        public IInterferenceResult GetTopMostMaster()
        {
            return _master.Parent != null ? _master.GetParent() : _master;
        }
    }
}
