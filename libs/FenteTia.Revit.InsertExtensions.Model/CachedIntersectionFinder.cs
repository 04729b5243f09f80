/*
 * Wraps the base intersection finder so each of its two element queries runs the base search once
 * per instance, then returns the stored list on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using FenteTia.Revit.InsertExtensions.Model.Base;
using FenteTia.Revit.InsertExtensions.Searching.ElementSearchers;
using Autodesk.Revit.DB;

namespace FenteTia.Revit.InsertExtensions.Model
{
    public class CachedIntersectionFinder : IntersectionsFinder
    {
        private List<Tuple<Element, Transform, Line, XYZ, Line>> _cachedAroundElements;
        private List<Tuple<Element, Transform>> _cachedAroundElementsLight;

        public CachedIntersectionFinder(ElementHost elementHost, SDRule rule, IElementSearcher elementSearcher) : base(elementHost, rule, elementSearcher)
        {
        }

        protected override IEnumerable<Tuple<Element, Transform, Line, XYZ, Line>> GetIntesectingElements(Line intersectionLine, List<Plane> elementPlanes, List<XYZ> intersectionSearchDirections)
        {
            // Later calls ignore their arguments and return the first call's results. ToList runs
            // the base search once, and an empty result is cached too.
            _cachedAroundElements = _cachedAroundElements ?? base.GetIntesectingElements(intersectionLine, elementPlanes, intersectionSearchDirections).ToList();
            return _cachedAroundElements;
        }
        protected override IEnumerable<Tuple<Element, Transform>> GetIntersectingElementsLight()
        {
            // Nothing clears either cache, so fresh results need a new instance.
            _cachedAroundElementsLight = _cachedAroundElementsLight ?? base.GetIntersectingElementsLight().ToList();
            return _cachedAroundElementsLight;
        }
    }
}
