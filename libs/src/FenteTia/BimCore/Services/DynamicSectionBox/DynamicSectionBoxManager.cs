using Autodesk.Revit.DB;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.ElementExtentions;

namespace FenteTia.BimCore.Services.DynamicSectionBox
{
    /// <summary>
    /// Fits the section box of the active 3D view around elements (linked ones where their link puts them), and puts back
    /// the box the view had before.
    /// </summary>
    public class DynamicSectionBoxManager
    {
        private readonly DocumentContainer _docH;
        private View3D _view;
        private BoundingBoxXYZ _originalBox;
        private bool _originalActive;

        public DynamicSectionBoxManager(DocumentContainer docH)
        {
            _docH = docH;
        }

        public void SetSectionBoxForElements(List<IBimElement> elements)
        {
            if (!(_docH.ActiveView is View3D view))
            {
                return;
            }

            var points = new List<XYZ>();
            foreach (IBimElement element in elements.Where(e => e?.E != null))
            {
                BoundingBoxXYZ box = element.E.get_BoundingBox(null);
                if (box != null)
                {
                    points.Add(element.DocInfo?.OfPointInMainDocument(box.Min) ?? box.Min);
                    points.Add(element.DocInfo?.OfPointInMainDocument(box.Max) ?? box.Max);
                }
            }

            if (points.Count == 0)
            {
                return;
            }

            if (_view == null)
            {
                _view = view;
                _originalBox = view.GetSectionBox();
                _originalActive = view.IsSectionBoxActive;
            }

            var fitted = new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
            };
            Change(() => view.SetSectionBox(fitted));
        }

        /// <summary>Puts back the section box the view had before the first fit.</summary>
        public void ResetSectionBox()
        {
            if (_view == null)
            {
                return;
            }

            View3D view = _view;
            Change(() =>
            {
                view.SetSectionBox(_originalBox);
                view.IsSectionBoxActive = _originalActive;
            });
            _view = null;
        }

        private void Change(Action change)
        {
            _docH.StartTransaction("Section Box");
            change();
            _docH.CommitTransaction();
        }
    }
}
