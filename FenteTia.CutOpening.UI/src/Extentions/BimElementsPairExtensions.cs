/*
 * Turns interference results into flat, ordered grid rows and back again. Each result expands into
 * consecutive BimElementDisplayModel rows for its host, cutters and insert, tagged with the
 * result's Uid. OrderByComponent decides which kind comes first, and GetCollectionItemOrderIndex
 * gives each row its rank. The last row of each group is flagged LastInGroup, except the final row
 * overall. ToCutOpeningBimElement maps rows back by grouping them on GroupId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Clipper;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Host;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.UI.Extentions
{
  public static class BimElementsPairExtensions
  {
    #region Display Model extensions

    /// <summary>
    /// Null or empty input gives an empty list. Example with Host priority: a result with two
    /// cutters and an insert gives host, cutter, cutter, insert rows, and only the insert is
    /// flagged. The host row wraps the host's parent or the host itself.
    /// </summary>
    public static List<BimElementDisplayModel> ToBimElementDisplayModelList(
      this IEnumerable<IInterferenceResult> elements, OrderByComponent orderPriority)
    {
      var groupedModels = new List<BimElementDisplayModel>();
      // On an exception the rows built so far are returned, and the final row's flag is still
      // cleared.
      try
      {
        if (elements != null && elements.Any())
        {
          foreach (var element in elements)
          {
            switch (orderPriority)
            {
              case OrderByComponent.Host:
                groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Host.UID,
                  element.Host.UID, element.Host.GetCollectionItemOrderIndex(orderPriority), element.Host.GetParentOrSelf()));
                groupedModels.AddRange(CollectAllCutters(element, orderPriority));
                if (element.Insert != null)
                {
                  groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Insert.UID,
                    element.Insert.UID, element.Insert.GetCollectionItemOrderIndex(orderPriority), element.Insert));
                }
                // Last() is the insert row, else the last cutter, else the host.
                groupedModels.Last().LastInGroup = true;
                break;
              case OrderByComponent.Cutter:
                groupedModels.AddRange(CollectAllCutters(element, orderPriority));
                groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Host.UID,
                    element.Host.UID, element.Host.GetCollectionItemOrderIndex(orderPriority), element.Host.GetParentOrSelf()));
                if (element.Insert != null)
                {
                  groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Insert.UID, 
                    element.Insert.UID,element.Insert.GetCollectionItemOrderIndex(orderPriority), element.Insert));
                }
                groupedModels.Last().LastInGroup = true;
                break;
              // An insert-first group ends with its cutters, so the flag lands on the last cutter,
              // or on the host if there are none.
              case OrderByComponent.Insert:
                if (element.Insert != null)
                {
                  groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Insert.UID, 
                    element.Insert.UID, element.Insert.GetCollectionItemOrderIndex(orderPriority), element.Insert));
                }
                groupedModels.Add(new BimElementDisplayModel(element.Uid, element.Host.UID,
                  element.Host.UID, element.Host.GetCollectionItemOrderIndex(orderPriority), element.Host.GetParentOrSelf()));
                groupedModels.AddRange(CollectAllCutters(element, orderPriority));
                groupedModels.Last().LastInGroup = true;
                break;
            }
          }
        }
      }
      catch (Exception)
      {
      }

      // A single result therefore ends up with no flagged row.
      if (groupedModels.IsNotEmpty())
        groupedModels.Last().LastInGroup = false;

      return groupedModels;
    }

    private static List<BimElementDisplayModel> CollectAllCutters(IInterferenceResult element,
      OrderByComponent orderPriority) 
    {
      var collection = new List<BimElementDisplayModel>();
      foreach (var cutter in element.GetAllCutters())
      {
        collection.Add(new BimElementDisplayModel(element.Uid, cutter.UID,
          cutter.UID, cutter.GetCollectionItemOrderIndex(orderPriority), cutter));
      }
      return collection;
    }

    /// <summary>
    /// The kind named by the priority ranks 1, and the other two rank 2 and 3. Anything that is
    /// neither host nor cutter ranks as an insert; for example, a cutter under Insert priority gets
    /// 3. A priority outside the three cases gives 0.
    /// </summary>
    public static int GetCollectionItemOrderIndex(this IBimElement element,
      OrderByComponent orderPriority)
    {
      switch (orderPriority)
      {
        case OrderByComponent.Host:
          if (element is IHostBase)
            return 1;
          if (element is ICutter)
            return 2;
          else
            return 3;
        case OrderByComponent.Cutter:
          if (element is IHostBase)
            return 2;
          if (element is ICutter)
            return 1;
          return 3;
        case OrderByComponent.Insert:
          if (element is IHostBase)
            return 2;
          if (element is ICutter)
            return 3;
          return 1;
      }
      return 0;
    }

    /// <summary>
    /// Cutter priority returns all cutters, and an unknown priority falls back to the host. Under
    /// Insert priority the list holds Insert even when it is null.
    /// </summary>
    public static List<IBimElement> GetOrderingItems(this IInterferenceResult pair,
      OrderByComponent orderPriority)
    {
      switch (orderPriority)
      {
        case OrderByComponent.Host:
          return new List<IBimElement> { pair.Host };
        case OrderByComponent.Cutter:
          return pair.GetAllCuttersAsBim();
        case OrderByComponent.Insert:
          return new List<IBimElement> { pair.Insert };
        default:
          return new List<IBimElement> { pair.Host };
      }
    }

    public static bool IsRejectedElement(this AnalysisCategory analysisResult)
    {
      return analysisResult == AnalysisCategory.OutsideOpening ||
               analysisResult == AnalysisCategory.Misaligned ||
               analysisResult == AnalysisCategory.TooSmall ||
               analysisResult == AnalysisCategory.WithInsert ||
               analysisResult == AnalysisCategory.Corrupt ||
               analysisResult == AnalysisCategory.NeedsInsert;
    }
    #endregion

    /// <summary>
    /// Groups whose first row is not an IInterferenceComponent are dropped. Each remaining group
    /// yields its first row's top-most master, so two groups with the same master return it twice.
    /// The query is deferred and reruns on each enumeration.
    /// </summary>
    public static IEnumerable<IInterferenceResult> ToCutOpeningBimElement(this IEnumerable<BimElementDisplayModel> elements)
    {
      return elements.GroupBy(vm => vm.GroupId)               // get display models bundled by selection group
        .Where(grp => grp.First().Value is IInterferenceComponent)
        .Select((grp) => ((IInterferenceComponent)grp.First().Value).GetTopMostMaster());
    }
  }
}
