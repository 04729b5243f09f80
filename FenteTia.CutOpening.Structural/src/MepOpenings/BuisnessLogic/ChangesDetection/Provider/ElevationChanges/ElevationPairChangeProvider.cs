/*
 * Reports ChangeElevation when the opening's stored elevation parameter no longer matches a
 * freshly computed elevation. It uses ElementPairLevelProvider to choose the reference level for
 * the pair, then runs CalculateElevations with the pair's calculation code. The result list is
 * empty when the element or the parameter is missing, when the values match, or when any exception
 * is thrown.
 */
using System;
using System.Collections.Generic;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.ElementUtils;
using FenteTia.ElementUtils.Comparers;
using FenteTia.Geometry;
using FenteTia.Revit.Extentions.Common.Controls.Modify2MenuCommands;
using FenteTia.Utilities;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB;
using Level = Autodesk.Revit.DB.Level;
using Document = Autodesk.Revit.DB.Document;
using FenteTia.Common.Processing.SingleItem;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.ElevationChanges
{
    public class ElevationPairChangeProvider: IPairChangesProvider,IChangesProvider<ElementPair,List<ElementChangeType>>
    {
        private CoBimCoreManager _docH;
        /// <summary>
        /// Created once per provider, so its per-document level cache lasts as long as this
        /// provider.
        /// </summary>
        private ElementPairLevelProvider _elementPairLevelProvider;

        public ElevationPairChangeProvider(CoBimCoreManager docH)
        {
            _docH = docH;
            _elementPairLevelProvider = new ElementPairLevelProvider(_docH);
        }

        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeTypeList = new List<ElementChangeType>();
            try
            {
                var itemChange = ElementChangeType.None;
                if (item.oElement != null)
                {
                    var openingElevationParameter =
                        item.oElement.GetMultiLanguageParameter(GlobalParametersOpenings.ParameterNameOpeningElevation);
                    if (openingElevationParameter != null)
                    {
                        
                        var oldElevation = openingElevationParameter.GetParameterValueAsDoubleNotNullable();
                        // A stored zero on a temporarily unjoined pair is taken as not yet
                        // written, so the old value is recomputed instead of being compared as 0.
                        if (oldElevation.IsDoubleEqual(0)&& item.PairStateTypeInSession==ElementChangeType.TemporaryUnjoined)
                        {
                            oldElevation = item.CalculateElevation(_docH.DocH.UiApp, true);
                        }
                        // May be null when no level resolves; that null is passed on to the
                        // elevation calculation.
                        var level = _elementPairLevelProvider.Provide(item);

                        var newElevation = CalculateElevations.CalculateElevationss(item.ElevationCalculationCode,
                            new List<Element>() { item.oElement },
                            "",
                            _docH.DocH.UiApp, false
                            , level, 
                            false,true)
                            ;

                        // Compared with a tolerance, so tiny rounding differences between stored
                        // and computed values do not count as a change.
                        if (!DoubleUtilities.IsDoublesEqual(oldElevation, newElevation))
                        {
                            itemChange = ElementChangeType.ChangeElevation;
                        }
                    }
                }

                // At most one entry is ever added, so the list holds zero or one item.
                if (itemChange != ElementChangeType.None)
                {
                    changeTypeList.Add(itemChange);
                }
            }
            catch (Exception ex)
            {
                
            }

            return changeTypeList;
        }
    }

    
}
