using Autodesk.Revit.DB;
using FenteTia.Common.ChainedRules.Implementations;
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.GeometryAnalyzer.ValueObjects;

namespace FenteTia.GeometryAnalyzer.Providers.FrameVectorsProviders
{
    /// <summary>
    /// Builds the provider of a host's frame vectors: walls by <see cref="WallFrameVectorsProvider"/>, floors,
    /// ceilings and roofs by <see cref="HorizontalHostFrameVectorsProvider"/>; null for any other element.
    /// </summary>
    public class HostObjectFrameVectorsProviderChainedFactory
    {
        public IValueProvider<Element, FrameVectorBase> Construct()
        {
            var horizontalHosts = new ChainValueProvider<Element, FrameVectorBase>
            {
                Predicate = e => e is CeilingAndFloor || e is RoofBase,
                ValueProvider = new HorizontalHostFrameVectorsProvider()
            };

            return new ChainValueProvider<Element, FrameVectorBase>
            {
                Predicate = e => e is Wall,
                ValueProvider = new WallFrameVectorsProvider(),
                NextValueProvider = horizontalHosts
            };
        }
    }
}
