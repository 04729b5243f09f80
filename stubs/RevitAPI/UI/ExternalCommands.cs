// Stand-in for the Revit API (Autodesk.Revit.UI, Autodesk.Revit.DB): external commands, the data the host passes to them,
// and the element and category sets they take.
using System.Collections;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB
{
    /// <summary>A set of elements: each element once, in the order inserted.</summary>
    public class ElementSet : IEnumerable
    {
        private readonly List<Element> _elements = new List<Element>();

        public int Size => _elements.Count;

        /// <summary>Adds the element; false when it is in the set already.</summary>
        public bool Insert(Element element)
        {
            if (element == null || _elements.Contains(element))
            {
                return false;
            }

            _elements.Add(element);
            return true;
        }

        public IEnumerator GetEnumerator() => _elements.GetEnumerator();
    }

    /// <summary>The categories of the elements selected when the host asks whether a command is available.</summary>
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> _categories = new List<Category>();

        public IEnumerator GetEnumerator() => _categories.GetEnumerator();
    }
}

namespace Autodesk.Revit.UI
{
    /// <summary>What the host gives a command it runs: the application, with the active document.</summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }

    /// <summary>
    /// A command of an add-in. The host calls <see cref="Execute"/>; on failure the command may set
    /// <paramref name="message"/> and put the elements concerned in <paramref name="elements"/>.
    /// </summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>Tells the host whether a command's button can be pressed, given the selected categories.</summary>
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }
}
