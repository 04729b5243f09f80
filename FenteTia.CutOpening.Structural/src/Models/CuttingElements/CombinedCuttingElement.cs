/*
 * Groups several cutting elements into one cutting element that gets its own new GUID, and
 * compares two groups by their members rather than by that GUID.
 */
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.Models.CuttingElements
{
    public class CombinedCuttingElement : CuttingElement
    {
        private List<CuttingElement> _cuttingElements;
        public List<CuttingElement> CuttingElements
        {
            get
            {
                // Created lazily, so callers never get null, even after null was assigned through
                // the setter.
                if (_cuttingElements == null)
                {
                    _cuttingElements = new List<CuttingElement>();
                }
                return _cuttingElements;
            }
            set { _cuttingElements = value; }
        }

        /// <summary>
        /// Each instance gets a new random GUID, and GetHashCode below is built from it.
        /// </summary>
        public CombinedCuttingElement() 
        {
            GUID = Guid.NewGuid().ToString();
        }

        public CombinedCuttingElement(List<CuttingElement> cuttingElements) : this()
        {
            this.CuttingElements = cuttingElements;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as CombinedCuttingElement);
        }

        public bool Equals(CombinedCuttingElement other)
        {
            try
            {
                // Lists of different length are never equal. With equal length, each member here
                // needs some member in other with the same hash code. Any exception thrown during
                // the comparison gives false.
                if (other != null && CuttingElements.Count == other.CuttingElements.Count)
                {
                    return CuttingElements.All(x => other.CuttingElements.Any(y => y.GetHashCode() == x.GetHashCode()));
                }
            }
            catch (Exception) { }
            return false;
        }

        public override int GetHashCode()
        {
            return (GUID ?? "").GetHashCode();
        }
    }
}
