/*
 * Models one interference result tying an insert, a host and a cutter together, optionally
 * grouping joined sub-results under one parent result. Setting Insert, Host or Cutter stamps the
 * current Uid onto that element's CollectionUid, so Uid should be set before those properties.
 * Cutter, uid and result queries use this result's own Cutter when SubElements is empty and
 * otherwise draw from the sub-results. A host-and-cutter key built from element UniqueIds is
 * cached and rebuilt once a placeholder host gains an element.
 */
using FenteTia.CollectionExtensions;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.CutOpening.Domain.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.ElementExtentions;
using Autodesk.Revit.DB;
using System.Text;

namespace FenteTia.CutOpening.Domain.DataStructures.BimElements
{
    public class InterferenceResultBase : IInterferenceResult, IEquatable<IInterferenceResult>
    {
        /// <summary>
        /// Cached key from GetUidByHostAndCutter; it starts with "no_host" when the host had no
        /// element at the time it was built.
        /// </summary>
        private string _uidByHostAndCutter;
        private IInsert _insert;
        private IHost _host;
        private ICutter _cutter;

        public string Uid { get; protected set; }
        public string Id => Uid;
        /// <summary>
        /// A fresh GUID per instance, independent of Uid.
        /// </summary>
        public string InternalUid { get; private set; } = Guid.NewGuid().ToString();

        public ItemState State { get; set; }
        public ItemAction RequiredAction { get; set; }

        public IInsert Insert
        {
            get => _insert;
            set
            {
                _insert = value;
                if (_insert != null)
                {
                    // Copies Uid as it is at assignment time; a later change to Uid does not reach
                    // elements already assigned.
                    _insert.CollectionUid = Uid;
                }
            }
        }

        public IHost Host
        {
            get => _host;
            set
            {
                _host = value;
                if (_host != null)
                {
                    _host.CollectionUid = Uid;
                }
            }
        }

        public ICutter Cutter
        {
            get => _cutter;
            set
            {
                _cutter = value;
                if (_cutter != null)
                {
                    _cutter.CollectionUid = Uid;
                }
            }
        }

        public IInterferenceResult Parent { get; set; }
        public List<IInterferenceResult> SubElements { get; set; }
        public AnalysisResult AnalysisResult { get; set; } = new AnalysisResult();

        public AppliedConfiguration AppliedConfig { get; set; }

        public InterferenceResultDto PersistedResult { get; set; }


        public override bool Equals(object obj)
        {
            return Equals(obj as IInterferenceResult);
        }

        public bool Equals(IInterferenceResult other)
        {
            // Two results are equal when their hash codes match; a null other gives false, because
            // a null int? never equals an int.
            return GetHashCode() == other?.GetHashCode();
        }

        public List<ICutter> GetAllCutters()
        {
            // Example: with no sub-results this gives a one-item list holding this Cutter, even if
            // it is null; with three sub-results it gives their three cutters in order.
            return SubElements.IsEmpty()
                ? new List<ICutter> { Cutter }
                : SubElements.Select(x => x.Cutter).ToList();
        }

        public List<string> GetAllDependentUids(bool includeParentIfJoined = true)
        {
            List<string> uids = new List<string>();

            // Even when includeParentIfJoined is false, a result without sub-results still lists
            // its own Uid.
            if (includeParentIfJoined || SubElements.IsEmpty())
            {
                uids.Add(Uid);
            }

            SubElements?.ForEach(sub => uids.Add(sub.Uid));


            //In case we have a multi host, we must aggregate the the member.uid + cutter.uid as a dependent uid


            if (Host.Parent is MultiHostElement multiHost && multiHost.Members.IsNotEmpty())
            {
                // For each multi-host member, a key pairing that member with every cutter is
                // appended, skipping keys already present; Host must be non-null to reach this.
                multiHost.Members.ForEach(member =>
                {
                    foreach (ICutter cutter in GetAllCutters())
                    {
                        var cid = InterferenceResult.CreateUidByHostAndCutter(member, cutter);
                        if (!uids.Contains(cid))
                        {
                            uids.Add(cid);
                        }
                    }

                });
            }

            return uids;
        }

        public List<IBimElement> GetGeneratingElements()
        {
            // Insert and Host are added even when they are null.
            List<IBimElement> bimElements = new List<IBimElement>() { Insert, Host };
            bimElements.AddRange(GetAllCutters());
            return bimElements;
        }

        public IInterferenceResult GetParent()
        {
            // Follows Parent links recursively to the topmost result; a result without a parent
            // returns itself.
            return Parent == null ? this : Parent.GetParent();
        }

        public List<IBimElement> GetAllCuttersAsBim()
        {
            List<IBimElement> cutters = new List<IBimElement>();

            // Same selection rule as GetAllCutters, typed as IBimElement.
            if (SubElements.IsEmpty())
            {
                cutters.Add(Cutter);
            }
            else
            {
                SubElements.ForEach(x => cutters.Add(x.Cutter));
            }

            return cutters;
        }

        public List<IInterferenceResult> GetAll()
        {
            // ToList returns a copy, so callers can change the list without altering SubElements.
            return SubElements.IsEmpty()
                ? new List<IInterferenceResult> { this }
                : SubElements.ToList();
        }

        public string GetUidByHostAndCutter()
        {
            // A key built while the host had no element is discarded, so it gets rebuilt with the
            // host's real UniqueId.
            if (!string.IsNullOrWhiteSpace(_uidByHostAndCutter)
                && _uidByHostAndCutter.StartsWith("no_host")
                && Host.HasElement())
            {
                _uidByHostAndCutter = null;
            }

            if (string.IsNullOrWhiteSpace(_uidByHostAndCutter))
            {
                StringBuilder sb = new StringBuilder();

                // Example: host "H1" with cutters "C1" and one lacking an element gives
                // "H1C1no_cutter", with no separators.
                sb.Append(Host?.E?.UniqueId ?? "no_host");

                foreach (ICutter cutter in GetAllCutters())
                {
                    sb.Append(cutter.E?.UniqueId ?? "no_cutter");
                }

                // The cache stays until the placeholder check above clears it, so later changes to
                // Host or cutters do not refresh a key built with a real host.
                _uidByHostAndCutter = sb.ToString();
            }

            return _uidByHostAndCutter;
        }
    }
}
