// Stand-in for the Revit API (Autodesk.Revit.UI): the user interface of the host, printing to the console.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    /// <summary>The host seen from an add-in: the application and the document the user works in.</summary>
    public class UIApplication
    {
        public UIApplication(ApplicationServices.Application application)
        {
            Application = application;
            Current = this;
        }

        /// <summary>The application made last: the one the host runs external events with.</summary>
        internal static UIApplication Current { get; private set; }

        public ApplicationServices.Application Application { get; }

        /// <summary>The active document's UI; null when no document is open.</summary>
        public UIDocument ActiveUIDocument { get; set; }

        public event EventHandler<Events.IdlingEventArgs> Idling;

        /// <summary>Raises <see cref="Idling"/>, as the host does when it has nothing else to do.</summary>
        public void RaiseIdling() => Idling?.Invoke(this, new Events.IdlingEventArgs());
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public DB.View ActiveView { get => Document.ActiveView; set => Document.ActiveView = value; }

        /// <summary>The elements last shown (zoomed to) in the view.</summary>
        public IList<ElementId> ShownElementIds { get; private set; } = new List<ElementId>();

        public void ShowElements(Element element) => ShowElements(new List<ElementId> { element.Id });

        public void ShowElements(ICollection<ElementId> elementIds)
        {
            ShownElementIds = elementIds.ToList();
            Console.WriteLine($"[Revit] show elements {string.Join(", ", ShownElementIds)}");
        }

        public void RefreshActiveView()
        {
        }
    }

    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Retry = 4,
        Yes = 6,
        No = 7,
        Close = 8,
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003,
        CommandLink4 = 1004
    }

    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Retry = 16,
        Close = 32
    }

    /// <summary>A message box of the host. The stand-in prints it and answers with the first button it shows.</summary>
    public class TaskDialog
    {
        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string FooterText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Ok;
        public TaskDialogResult DefaultButton { get; set; }

        public TaskDialogResult Show()
        {
            Console.WriteLine($"[TaskDialog] {Title}: {MainInstruction} {MainContent}".TrimEnd());
            if (DefaultButton != TaskDialogResult.None)
            {
                return DefaultButton;
            }

            foreach (TaskDialogCommonButtons button in new[] { TaskDialogCommonButtons.Ok, TaskDialogCommonButtons.Yes, TaskDialogCommonButtons.No, TaskDialogCommonButtons.Cancel, TaskDialogCommonButtons.Retry, TaskDialogCommonButtons.Close })
            {
                if (CommonButtons.HasFlag(button))
                {
                    return (TaskDialogResult)Enum.Parse(typeof(TaskDialogResult), button.ToString());
                }
            }

            return TaskDialogResult.Ok;
        }

        public static TaskDialogResult Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons }.Show();
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        public void SetRaiseWithoutDelay()
        {
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing = 0,
        Element = 1,
        PointOnElement = 2,
        Edge = 3,
        Face = 4,
        LinkedElement = 5,
        Subelement = 6
    }

    public interface ISelectionFilter
    {
        bool AllowElement(Element element);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>The elements the user has selected. A test sets them; picking takes the current selection.</summary>
    public class Selection
    {
        private readonly Document _document;
        private List<ElementId> _ids = new List<ElementId>();
        private List<Reference> _references = new List<Reference>();

        public Selection(Document document)
        {
            _document = document;
        }

        public ICollection<ElementId> GetElementIds() => _ids.ToList();

        public void SetElementIds(ICollection<ElementId> ids)
        {
            _ids = ids.ToList();
            _references = _ids.Select(id => new Reference(_document.GetElement(id))).ToList();
        }

        public IList<Reference> GetReferences() => _references.ToList();

        public void SetReferences(IList<Reference> references)
        {
            _references = references.ToList();
            _ids = _references.Select(r => r.ElementId).Distinct().ToList();
        }

        /// <summary>The selected elements that pass the filter, as picking them would give.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter filter = null, string prompt = null)
        {
            Console.WriteLine($"[Revit] pick: {prompt}");
            return _references.Where(r => filter == null || filter.AllowElement(_document.GetElement(r.ElementId))).ToList();
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter filter = null, string prompt = null) =>
            PickObjects(objectType, filter, prompt).FirstOrDefault() ?? throw new Exceptions.OperationCanceledException("Nothing picked.");

        public IList<Element> PickElementsByRectangle(ISelectionFilter filter = null, string prompt = null) =>
            PickObjects(ObjectType.Element, filter, prompt).Select(r => _document.GetElement(r.ElementId)).ToList();
    }
}
