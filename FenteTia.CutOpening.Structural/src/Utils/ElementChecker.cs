using Autodesk.Revit.DB;
using FenteTia.Utilities.Extensions;
using Autodesk.Revit.DB.Structure;
using System;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Revit.Extentions.IFC;


namespace FenteTia.CutOpening.Structural.Utils
{
	/// <summary>
	/// Decides which elements may cut openings and which hosts count as horizontal. Each check
	/// swallows exceptions and returns false instead.
	/// </summary>
	public class ElementChecker
	{
		/// <summary>
		/// Checks whether this element's type is supported.
		/// </summary>
		/// <param name="oElement"></param>
		/// <returns></returns>
		public static bool IsTypeSupported(Element oElement)
		{
			try
			{
				// Ducts, pipes, cable trays and conduits are always supported.
				if (
								oElement is Autodesk.Revit.DB.Mechanical.Duct ||
								oElement is Autodesk.Revit.DB.Plumbing.Pipe ||
								oElement is Autodesk.Revit.DB.Electrical.CableTray ||
								oElement is Autodesk.Revit.DB.Electrical.Conduit)

				{
					return true;
				}

				// A family instance passes only if its category id matches this value; other
				// family instances still go on to the IFC check.
				if (oElement is FamilyInstance && oElement.Category.Id.IntOrLong() == -2001320)
				{
					return true;
				}
			}
			catch { }


			// A separate try, so an exception in the first check still lets the IFC check run.
			try
			{
				// We can return if element is from part ifc elements.
				if (IsElementIFCElement(oElement))
					return true;

			}
			catch { }


			return false;
		}
		public static bool IsElementIFCElement(Element el)
		{
			try
			{
				// Both the IFC flag and a cutting category are needed before the costlier
				// insert-data lookup runs.
				if (el.IsIfcElement() &&
								GlobalParametersOpenings.PredefinedCategoriesCutting.Contains(el.Category.Id.IntOrLong()))
				{
					// The category id is cast straight to BuiltInCategory, which only works
					// because the list above holds built-in category ids.
					var eCategory = (BuiltInCategory)el.Category.Id.IntOrLong();

					// If we can get insert data, this is a true IFC element.
					var vInsertData = IfcGeometry.GetInsertElementData(el, eCategory, false, true);
					if (vInsertData != null)
					{
						return true;
					}
				}
			}
			catch { }

			return false;
		}


		/// <summary>
		/// Returns false for a null host or a host without a category, not an exception.
		/// </summary>
		public static bool IsHostHorizontalCategory(Element host)
		{
			try
			{
				if (host != null && host.Category != null)
				{
					if (GlobalParametersOpenings.PredefinedHorizontalHostCategotries.Contains(host.Category.Id.IntOrLong()))
					{
						return true;
					}
				}
			}
			catch { }

			return false;
		}
	}

}
