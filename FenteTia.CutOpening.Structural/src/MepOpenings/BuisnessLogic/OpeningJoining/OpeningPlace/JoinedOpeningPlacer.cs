/*
 * Places one family instance for a joined opening. It uses the insertion face reference, the
 * insertion point and the boundary's left-to-right vector as the direction. After creating the
 * instance in the current project document, it writes the boundary height and width into the
 * computed parameters.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.DTOs;
using FenteTia.ElementUtils;
using Autodesk.Revit.DB;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.OpeningPlace
{
    public class JoinedOpeningPlacer : IValueProvider<JoinOpeningInsertionData, FamilyInstance>
    {
        private CoBimCoreManager _docH;

        public JoinedOpeningPlacer(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public FamilyInstance Provide(JoinOpeningInsertionData insertionData)
        {
            FamilyInstance instance = null;
            try
            {
                var dir = insertionData.Boundary.LeftToRightV;
                var pt = insertionData.Point;
                var pnt1ByLin = insertionData.FaceReference;
                // A host with a document instance sits in a linked model, so its face reference is
                // converted to a link reference before placement in the host project.
                if (insertionData.Host.DocInst != null)
                {
                    pnt1ByLin = pnt1ByLin.CreateLinkReference(insertionData.Host.DocInst as RevitLinkInstance);
                }
                instance = ElementUtils.CreateElementUtils.CreateFamilyInstanceUtils.NewFamilyInstance(_docH.DocH.CurrentProjectDocument,
                pnt1ByLin, pt, dir, insertionData.FS);
                // Parameters are written and the document regenerated only when creation returned
                // an instance; any exception is swallowed and null is returned.
                if (instance != null)
                {
                    instance.SetParameterValue(GlobalParametersOpenings.ParameterNameHeightComputed, insertionData.Boundary.H);
                    instance.SetParameterValue(GlobalParametersOpenings.ParameterNameWidthComputed, insertionData.Boundary.W);
                    _docH.DocH.RegenerateDocument();
                }
            }
            catch { }
            return instance;
        }
    }
}
