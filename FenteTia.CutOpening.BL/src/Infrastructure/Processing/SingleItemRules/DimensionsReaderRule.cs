/*
 * Fills item.Insert.Dimensions by handing the insert element to the InsertDimensionsReader of a
 * MasterElementParsingController. Construction goes through Create, which exposes only Set, so the
 * controller is supplied before the rule is used:
 * DimensionsReaderRule.Create(docH).Set(controller). On failure, the existing AnalysisResult is
 * edited in place to an unexpected interference-processing error rather than being replaced.
 */
using FenteTia.Common.Processing.SingleItem;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Processing.SingleItemRules;

public class DimensionsReaderRule : IInterferenceItemProcessing, ISetMasterElementParsingController<DimensionsReaderRule>
{
    private readonly DocumentContainer _docH;
    private MasterElementParsingController _masterParser;

    private DimensionsReaderRule(DocumentContainer docH)
    {
        _docH = docH;
    }

    /// <summary>
    /// Returns the half-built rule typed as the setter interface; _masterParser stays null until
    /// Set is called.
    /// </summary>
    public static ISetMasterElementParsingController<DimensionsReaderRule> Create(DocumentContainer docH)
    {
        return new DimensionsReaderRule(docH);
    }

    public DimensionsReaderRule Set(MasterElementParsingController masterPatser)
    {
        _masterParser = masterPatser;
        return this;
    }

    public IInterferenceResult Process(IInterferenceResult item)
    {
        try
        {
            item.Insert.Dimensions = _masterParser.InsertDimensionsReader.GetInsertDimensions(item.Insert.E);
        }
        catch (Exception ex)
        {
            Logger.WriteLine(ex);
            item.AnalysisResult.Category = AnalysisCategory.UnexpectedError;
            item.AnalysisResult.Subgroup = AnalysisSubgroup.InterferenceProcessingError;
            item.AnalysisResult.Message = ex.ToString();
        }

        return item;
    }
}
