/*
 * Provider that reports no changes, returns items unchanged from Undo, and identifies itself by
 * its own UID.
 */
using System.Collections.Generic;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes
{
    public class EmptyChangesProvider : IInterferencePairChangeProvider
    {
        public static string UID = "078044FA-15BF-453A-94F1-89DE85E58A56";
        private readonly string _uid;

        /// <summary>
        /// Each access constructs a new instance. The only state is the UID, so any two instances
        /// behave the same.
        /// </summary>
        public static EmptyChangesProvider Empty => new EmptyChangesProvider();

        EmptyChangesProvider()
        {
           _uid = UID;
        }

        public List<AnalysisSubgroup> Provide(IInterferenceResult item)
        {
            // A fresh list on every call, so a caller can add to it without affecting other
            // results.
            return new List<AnalysisSubgroup>();
        }

        public string GetUid()
        {
            return _uid;
        }

        public IInterferenceResult Undo(IInterferenceResult item)
        {
            // Returns the same item with nothing applied.
            return item;
        }
    }
}
