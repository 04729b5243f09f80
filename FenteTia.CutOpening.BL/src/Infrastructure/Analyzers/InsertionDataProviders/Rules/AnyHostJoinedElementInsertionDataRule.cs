/*
 * Parsing rule that accepts every interference result and builds its insertion data by passing the
 * result's sub-elements to the join calculation of an any-host/any-element rule. The inner rule is
 * created once, from the parser given to Create. SetMasterParser later replaces only this rule's
 * MasterParser, so the inner rule keeps the parser it was built with.
 */
using System;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Common.Excecutors.Interfaces;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;

public class AnyHostJoinedElementInsertionDataRule : IInsertionDataParsingRule
{
    private readonly AnyHostAnyElementInsertionDataRule _anyHostAnyElementInsertionDataRule;
    public string Uid { get; set; }
    public IExecutor<Action> TaskExecutor { get; set; }
    public MasterElementParsingController MasterParser { get; set; }
    private AnyHostJoinedElementInsertionDataRule(MasterElementParsingController masterParser)
    {
        MasterParser = masterParser;
        _anyHostAnyElementInsertionDataRule = AnyHostAnyElementInsertionDataRule.Create(masterParser);
    }

    public void SetMasterParser(MasterElementParsingController parser)
    {
        MasterParser = parser;
    }

    public static AnyHostJoinedElementInsertionDataRule Create(MasterElementParsingController masterParser)
    {
        return new AnyHostJoinedElementInsertionDataRule(masterParser);
    }

    public InsertionParsingResult Construct(IInterferenceResult item)
    {
        return _anyHostAnyElementInsertionDataRule.CalculateForJoin(item.SubElements);
    }

    public bool Predicate(IInterferenceResult item)
    {
        // Always true, so this rule matches any interference result it is offered.
        return true;
    }
}
