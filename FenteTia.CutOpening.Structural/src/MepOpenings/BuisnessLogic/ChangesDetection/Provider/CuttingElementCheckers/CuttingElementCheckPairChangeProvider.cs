/*
 * Reports whether the cutting element behind an opening pair can no longer be found, asking
 * BimParser.IsCuttingElementMissing on the shared core manager. For a joined pair it walks the
 * sub-pairs and reports Unjoin as soon as one sub-pair's cutting element is missing. For a single
 * pair it reports CuttingElementNotFound. The result list is empty when nothing changed or when an
 * exception occurs, and otherwise holds exactly one entry.
 */
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using System.Collections.Generic;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.CuttingElementCheckers
{
    public class CuttingElementCheckPairChangeProvider : IPairChangesProvider
    {
        private CoBimCoreManager _coCore;

        public CuttingElementCheckPairChangeProvider(CoBimCoreManager coCore)
        {
            _coCore = coCore;
        }

        public List<ElementChangeType> Provide(ElementPair item)
        {

            var changeChekcingTypes = new List<ElementChangeType>();
            try
            {
                ElementChangeType check = ElementChangeType.None;


                // A joined opening is tested sub-pair by sub-pair. For example, with three
                // sub-pairs where only the second is missing, the loop stops at the second and the
                // result is [Unjoin].
                if (item.IsJoined)
                {
                    foreach (var subItem in item.SubElementPairs)
                    {
                        if (_coCore.BimParser.IsCuttingElementMissing(subItem.CuttingElement))
                        {
                            check = ElementChangeType.CuttingElementNotFound;
                        }
                        else
                        {
                            check = ElementChangeType.None;
                        }
                        // check is set on each pass, so only a missing cutting element in the
                        // current sub-pair ends the loop; a missing element in any sub-pair turns
                        // the whole joined opening into Unjoin.
                        if (check != ElementChangeType.None)
                        {
                            check = ElementChangeType.Unjoin;
                            break;
                        }

                    }
                }
                else
                {
                    if (_coCore.BimParser.IsCuttingElementMissing(item.CuttingElement))
                    {
                        check = ElementChangeType.CuttingElementNotFound;
                    }else
                    {
                        check = ElementChangeType.None;
                    }
                }
                // None is never added, so callers can treat an empty list as no change.
                if (check != ElementChangeType.None)
                {
                    changeChekcingTypes.Add(check);
                }

            }
            catch 
            {

            }
            return changeChekcingTypes;
        }
    }
}
