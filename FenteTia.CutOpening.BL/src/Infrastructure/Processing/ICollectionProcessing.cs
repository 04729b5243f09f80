/*
 * Contract for turning a sequence of interference results into another sequence of them.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing;

public interface ICollectionProcessing
{
    IEnumerable<IInterferenceResult> Process(IEnumerable<IInterferenceResult> items);
}
