using System.Collections.Generic;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Common.Processing.SingleItem;

namespace FenteTia.CutOpening.BL.Infrastructure.ChangeDetection.Changes;

/// <summary>
/// Manipulates and processes changes for multi item pairs.
/// </summary>
public interface IChangeProviderBuilder
{
    /// <summary>
    /// Each call returns the builder, so calls can be chained before Build creates the provider.
    /// </summary>
    IChangeProviderBuilder Using(IInterferencePairChangeProvider provider);
    IChangeProviderBuilder SetStopProcessingOn(List<AnalysisSubgroup> changeAnalysisSubCategories);
    IChangeProviderBuilder AddStopProcessingOn(AnalysisSubgroup changeAnalysisSubgroup);
    IInterferencePairChangeProvider Build();
}

/// <summary>
/// Changes detector for a single item.
/// </summary>
public interface IInterferencePairChangeProvider : 
    IChangesProvider<IInterferenceResult, List<AnalysisSubgroup>>
{
    /// <summary>
    /// Identifies the provider.
    /// </summary>
    string GetUid();
}
