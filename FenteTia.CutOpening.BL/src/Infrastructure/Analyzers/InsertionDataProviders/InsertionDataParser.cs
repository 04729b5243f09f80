/*
 * Picks the opening insertion data for one interference item by trying the registered rules in
 * order. The first rule whose predicate accepts the item and whose Construct returns non-null
 * wins. That result is stored in a dictionary keyed by the item's Uid and returned. If no rule
 * produces a result, or a rule throws, the method returns null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.ParsingResults;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders
{
	public class InsertionDataParser
	{
		private readonly DocumentContainer _docH;
		private readonly MasterElementParsingController _coParser;
		private Dictionary<string, InsertionParsingResult> _cache = new Dictionary<string, InsertionParsingResult>();
		private List<IInsertionDataParsingRule> _rules = new List<IInsertionDataParsingRule>();

		public InsertionDataParser(DocumentContainer docH, MasterElementParsingController coParser)
		{
			_docH = docH;
			_coParser = coParser;

			// The rule list holds only this rule, and its Predicate returns true for any item, so
			// it handles every call.
			_rules.Add(AnyHostAnyElementInsertionDataRule.Create(coParser));
		}

		public InsertionParsingResult Construct(IInterferenceResult item)
		{
			try
			{
				foreach (var rule in _rules)
				{
					if (rule.Predicate(item))
					{
						var result = rule.Construct(item);
						if (result != null)
						{
							// Keyed by Uid, so a second result for the same Uid replaces the
							// first.
							_cache[item.Uid] = result;
							return result;
						}
					}
				}
			}
			catch (Exception exception)
			{
				// An exception from any rule is logged with the item, and the method then returns
				// null, just as when no rule produced a result.
				Logger.WriteLine(MethodBase.GetCurrentMethod(), exception, item);
			}

			return null;
		}
	}
}
