/*
 * Joins a ranged-collection item, a selectable view-model item and property-change notification
 * into one contract that also exposes an insulation value.
 */
using FenteTia.CollectionExtensions.RangedCollection;
using FenteTia.Wpf.Extensions.Base;

using System.ComponentModel;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM;

public interface IRangeItemWithInsulation: IRangeCollectionItem, ISelectedItemVM, INotifyPropertyChanged {
    /// <summary>
    /// Get or set insulation value (RangedValue).
    /// </summary>
    public double Insulation { get; set; }
}
