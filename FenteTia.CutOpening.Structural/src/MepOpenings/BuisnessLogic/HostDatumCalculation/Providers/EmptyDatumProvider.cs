/*
 * Provides no datum at all: Provide returns null for every pair, and the cache methods do nothing.
 * It fills the IHostDatumProvider role where no datum should be calculated.
 */
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.HostDatumCalculation.Providers
{
    public class EmptyDatumProvider : IHostDatumProvider, IValueProvider<ElementPair, IHostDatumInfo>
    {
        /// <summary>
        /// Under CachedDatumProvider these null results are never stored, so every call reaches
        /// this method again.
        /// </summary>
        public IHostDatumInfo Provide(ElementPair item)
        {
            return null;
        }


        public void ClearCache()
        {
               
        }

        public void RemoveItem(string guid)
        {
               
        }
    }
}
