/*
 * Keeps an opening's insertion point and its Revit element location in step once any change
 * provider reports a change. Undo or XML import moves the element to the stored InsertedPoint, and
 * any other mode records the element's current point on the pair. Both branches treat the
 * element's Location as a LocationPoint.
 */
namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningsUpdater;

using System.Collections.Generic;
using System.Linq;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider;
using FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;
using FenteTia.CutOpening.Structural.Models.Pair;
using ElementUtils;
using ElementUtils.StorageClasses;
using Common.ValueProviders.Interfaces;
using Utilities;

public class OpeningPositionUpdater : IOpeningUpdateProvider
{
    private CoBimCoreManager _docH;
    private OpeningUpdaterFactoryArgs _args;
    private List<IPairChangesProvider> _changeProviders;

    public OpeningPositionUpdater(CoBimCoreManager docH, ConfigurationVM config, OpeningUpdaterFactoryArgs args, List<IPairChangesProvider> changeProviders)
    {
        this._docH = docH;
        this._args = args;
        this._changeProviders = changeProviders;
    }
    public IOpeningUpdateResult Provide(ElementPair item)
    {
        IOpeningUpdateResult pair = null;
        // With no reported changes the method returns null and the location is left alone.
        if (this._changeProviders.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.Provide(item))))
        {
            if (this._args.Undo || this._args.Mode == WorkMode.UpdateFromXmlImport)
            {
                (item.oElement.Location as Autodesk.Revit.DB.LocationPoint).Point = item.InsertedPoint.GetXYZ();
            }
            else
            {
                item.InsertedPoint = new XYZPoint((item.oElement.Location as Autodesk.Revit.DB.LocationPoint).Point);
            }

            // Updated is reported in both branches once a change was detected.
            pair = new OpeningUpdateResult { Pair = item, UpdateResult = ElementChangeTypeResult.Updated };
        }

        return pair;

    }


}
