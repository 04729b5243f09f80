/*
 * Carries out view requests raised on the Prism event aggregator: isolating elements, revealing
 * hidden ones, and showing and selecting a list of BIM elements. Isolate and reveal are passed to
 * an ElementViewControl through the executor's external event. Showing splits the elements into
 * those of the current document and linked ones. Current-document elements are shown by id. Linked
 * elements are framed through temporary direct shapes, built from bounding-box or complete solids
 * inside a transaction that is then rolled back. Solids come from a SolidExtractorController,
 * which is either injected or created for the document.
 */
using FenteTia.BimCore.Models.BimElement;
using FenteTia.BimTreeCore.UI.Events;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;
using FenteTia.Common.Excecutors.Interfaces;
using Autodesk.Revit.DB;
using FenteTia.Revit.Extentions.BIDGUI.ElementViewController;
using FenteTia.ElementUtils;
using FenteTia.Wpf.Extensions;
using Prism.Events;
using System;
using System.Linq;
using System.Collections.Generic;
using FenteTia.Global;
using FenteTia.LoggingUtility;
using FenteTia.BimCore.ExtensionMethods;
using FenteTia.CollectionExtensions;

namespace FenteTia.CutOpening.UI.Controllers
{
    internal class ElementsViewController
    {
        DocumentContainer _docH;
        IExecutor<Action> _taskExecutor;
        readonly ElementViewControl _elementViewControl;
        private readonly IEventAggregator _eventAggregator;
        private readonly SolidExtractorController _solidExtractor;

        public ElementsViewController(DocumentContainer docH, IEventAggregator eventAggregator,
            IExecutor<Action> taskExecutor, SolidExtractorController solidExtractor)
        {
            _docH = docH;
            _taskExecutor = taskExecutor;
            _eventAggregator = eventAggregator;
            // A null extractor argument is replaced by one created for the same document.
            _solidExtractor = solidExtractor ?? SolidExtractorController.Create(_docH);
            _elementViewControl = new ElementViewControl(_docH)
            {
                FormDialogType = FormDialogType.MineWindow
            };
            // The subscriptions are made in the constructor, so the three handlers are active as
            // soon as the controller exists.
            SubscribeEvents(eventAggregator);
        }
        private void SubscribeEvents(IEventAggregator eventAggregator)
        {
            _eventAggregator.GetEvent<RevealHiddenElementsEvent>().Subscribe(RevealElements);
            _eventAggregator.GetEvent<IsolateElementsEvent>().Subscribe(IsolateElements);
            _eventAggregator.GetEvent<ShowElementsByIdEvent>().Subscribe(ShowElements);
        }

        public void IsolateElements(List<Element> elements)
        {
            _taskExecutor.ExecuteWithExternalEvent(() => { _elementViewControl.InitIsolateElements(elements); });
        }

        public void RevealElements()
        {
            _taskExecutor.ExecuteWithExternalEvent(() => { _elementViewControl.UnhideHiddenElements(); });
        }

        private void ShowElements(List<IBimElement> elements)
        {
            // An empty list returns immediately, and elements without an underlying element are
            // dropped next.
            if (elements.IsEmpty())
            {
                return;
            }
            try
            {
                var validElements = elements.FindAll(x => x.HasElement());
                // All is also true for an empty list, so when no element survives the filter,
                // ShowAndSelectElements is called with an empty id list.
                if (validElements.All(e => e.IsLinkedElement == false))
                {
                    var elementsIds = validElements.Select(x => x.E).ToList();
                    ViewUtils.ShowAndSelectElements(elementsIds);
                    return;
                }
                var currentDocumentElements = validElements.FindAll(x => x.IsLinkedElement == false);
                var linkedElementsToShow = validElements.FindAll(x => x.IsLinkedElement == true);
                // Linked elements are shown through solids, and any linked element that produces
                // no solid is left out of the shown set.
                var linkedWithSolids = CollectSolidsForElements(linkedElementsToShow);
                // If no linked element yields a solid, only current-document elements are shown,
                // and nothing happens when there are none.
                if (linkedWithSolids.IsEmpty())
                {
                    if (currentDocumentElements.IsEmpty())
                    {
                        return;
                    }
                    var elementsIds = currentDocumentElements.Select(x => x.E).ToList();
                    ViewUtils.ShowAndSelectElements(elementsIds);
                    return;
                }
                // The transaction work has its own try block because the lambda is handed to the
                // executor, and the surrounding handler would not catch its exceptions if the
                // lambda runs later.
                _taskExecutor.ExecuteWithExternalEvent(() =>
                {
                    try
                    {
                        // Direct shapes are created as generic models only so that ShowElements
                        // can frame the linked geometry together with the current-document ids.
                        // Regeneration comes before showing, and the rollback afterwards removes
                        // the shapes from the model.
                        _docH.StartTransaction("Show Elements");
                        var directShapeIds = new List<ElementId>();
                        if (currentDocumentElements.IsNotEmpty())
                        {
                            directShapeIds.AddRange(currentDocumentElements.Select(x => x.E.Id).ToList());
                        }
                        foreach (var (elem, solid) in linkedWithSolids)
                        {
                            var shape = _docH.Doc.CreateDirectShape(solid, BuiltInCategory.OST_GenericModel);
                            if (shape != null)
                            {
                                directShapeIds.Add(shape.Id);
                            }
                        }
                        _docH.RegenerateDocument();
                        _docH.UiDoc.ShowElements(directShapeIds);
                        _docH.RollBackTransaction();
                        // Selection is set after the rollback, from references built from every
                        // valid element, linked ones included, rather than from the temporary
                        // shapes.
                        var lst = validElements.CollectReferencesForCurrentDocument();
                        _docH.UiDoc.Selection.SetReferences(lst);
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLine("Unexpected error during show elements command by id", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Unexpected error during show elements command by id", ex);
            }
        }

        /// <summary>
        /// Each element has its own try block, so a failing extraction is logged and skipped while
        /// the rest continue. Null solids are also skipped, and the returned list pairs each
        /// element with its solid in input order.
        /// </summary>
        private List<(IBimElement, Solid)> CollectSolidsForElements(List<IBimElement> elements)
        {
            var lst = new List<(IBimElement, Solid)>();
            try
            {
                foreach (var item in elements)
                {
                    try
                    {
                        var boxSolid = _solidExtractor
                            .GetBoundingBoxSolidOrComplete(item, _docH.CurrentProjectDocumentInfo);
                        if (boxSolid != null)
                        {
                            lst.Add((item, boxSolid));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLine("Linked element boundary solid for show extraction error", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Unexpected error during show elements command by id for linked elements", ex);
            }
            return lst;
        }
    }
}
