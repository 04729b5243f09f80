/*
 * Wraps a stacked wall parent as a single host and holds one SubHostElement for each member
 * returned by GetStackedWallMembers. SetMaster stores the interference result and passes it to
 * every member, so all parts of the stack point at the same result. GetParentOrSelf returns the
 * instance itself because nothing sits above it in the host hierarchy.
 */
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CollectionExtensions;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements.Host
{
    public class MultiHostElement : BimElementAdapter , IMultiHost
    {
        private IInterferenceResult _master;
        public MultiHostDto ElementDto { get; set; }
        public List<ISubHost> Members { get; set; } = new();

        private MultiHostElement(IBimElement bimElement)
        {
            _bim = bimElement;
        }

        public static MultiHostElement Create(IBimElement element)
        {
            MultiHostElement multiHost = new MultiHostElement(element);
            // Members are built without a DTO, so each member's ElementDto starts as null.
            foreach (IBimElement stackedWallMember in element.GetStackedWallMembers())
            {
                multiHost.Members.Add(SubHostElement.Create(stackedWallMember));
            }

            return multiHost;
        }

        public IInterferenceResult GetMaster()
        {
            return _master;
        }

        public void SetMaster(IInterferenceResult master)
        {
            _master = master;
            // The null-conditional call skips the members if a caller has set Members to null.
            Members?.ForEachExt(member => member.SetMaster(master));
        }

        /// <summary>
        /// Requires a master to be set; with none, reading _master.Parent throws.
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
