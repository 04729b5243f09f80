/*
 * Placeholder insulation collection with no rows: every lookup returns a new InsulationDummyVm
 * whatever the thickness or action, and the notification flag is a plain auto-property.
 */
using FenteTia.Global;
using FenteTia.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

[XmlType("InsulationDummy")]
public class InsulationsCollectionDummyVM : BindableBase, IInsulationsCollection
{
    public bool ShowNotificationCircle { get; set; }
    public IInsulation GetApropriateInsulation(double insTh, PerformAction action)
    {
        return new InsulationDummyVm();
    }

    public InsulationsCollectionDummyVM()
    {
    }
}
