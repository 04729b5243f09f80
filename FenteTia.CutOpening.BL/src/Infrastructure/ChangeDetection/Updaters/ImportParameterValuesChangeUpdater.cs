/*
 * Writes imported identity-data parameter values onto inserts. This happens in Undo, while Apply
 * passes the list through. For items flagged Parameters that are InterferenceImport instances with
 * pending pairs, Undo writes each pair through the insert's indexer and then removes the flag. Any
 * exception is logged, and the item is still kept in the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Updaters
{
    public class ImportParameterValuesChangeUpdater : ItemUpdater
    {
        private List<IParamInfo> _parameters;
        private List<AnalysisSubgroup> _validSubCategories = new List<AnalysisSubgroup>() { AnalysisSubgroup.Parameters };

        /// <summary>
        /// Private constructor. Instances come only from Create, which returns them typed as the
        /// base ItemUpdater.
        /// </summary>
        private ImportParameterValuesChangeUpdater(DocumentContainer docH) : base(docH)
        {
        }

        public static ItemUpdater Create(DocumentContainer docH)
        {
            return new ImportParameterValuesChangeUpdater(docH);
        }

        public override List<IInterferenceResult> Apply(List<IInterferenceResult> items)
        {
            return items;
        }

        public override List<IInterferenceResult> Undo(List<IInterferenceResult> items)
        {
            var result = new List<IInterferenceResult>();
            foreach (var item in items)
            {
                if (!ValidForUpdate(item))
                {
                    result.Add(item);
                    continue;
                }

                try
                {
                    // An item that is not an InterferenceImport, or has no pending pairs, still
                    // has its Parameters flag removed.
                    if (item is InterferenceImport importItem &&
                        importItem.IdentityDataParametersForUpdate.IsNotEmpty())
                    {
                        foreach (var parameter in importItem.IdentityDataParametersForUpdate)
                        {
                            // Item1 is the parameter key and Item2 the value. Because the try
                            // covers the whole block, a throw on one pair skips the remaining
                            // pairs and the flag removal. The item then stays eligible for a later
                            // pass.
                            importItem.Insert[parameter.Item1] = parameter.Item2;
                        }
                    }

                    _validSubCategories.ForEach(item.AnalysisResult.RemoveSubCategry);
                }
                catch (Exception e)
                {
                    // The exception is not rethrown, and the item is still added below, so a
                    // failure drops nothing from the list.
                    Logger.WriteLine("Could not update parameter values on import", e);
                }

                result.Add(item);
            }

            return result;
        }

        public override bool ValidForUpdate(IInterferenceResult item)
        {
            return item.AnalysisResult.AllSubCategories.Any(x => _validSubCategories.Any(valid => valid == x));
        }
    }
}
