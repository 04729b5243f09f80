/*
 * Decides whether an opening's recorded structural host still matches the host the Revit instance
 * reports. It returns ChangeHost or NotFoundStructuralHost, or an empty list when nothing differs.
 * Branches depend on whether the host's document info has no link instance, meaning the same
 * document, or has one, meaning a linked model. For linked hosts the element is resolved through
 * the instance's HostFace reference. All exceptions are swallowed, leaving whatever was added so
 * far.
 */
using System.Collections.Generic;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.CutOpening.Structural.Models.Pair;
using Autodesk.Revit.DB;
using FenteTia.Common.Processing.SingleItem;
using FenteTia.ElementExtentions;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.HostChanges
{
    public class HostPairChangeProvider : IPairChangesProvider,IChangesProvider<ElementPair, List<ElementChangeType>>
    {
        private CoBimCoreManager _docH;

        public HostPairChangeProvider(CoBimCoreManager docH)
        {
            _docH = docH;
        }

        public List<ElementChangeType> Provide(ElementPair item)
        {
            var changeTypeList = new List<ElementChangeType>();
            try
            {
                ElementInfoCS hostDataFromInstance=null; ;
                // A null item.HostElement throws here; the catch then returns an empty list.
                if (item.oElement != null  &&
                    item.HostElement.DocInfo != null && item.HostElement.DocInfo.LinkDocInst==null)
                {
                    hostDataFromInstance = ElementInfoCS.GetHostData(item.oElement);
                    if (hostDataFromInstance?.HostElement != null)
                    {
                        // Compares the recorded GUID string with the host UniqueId read from the
                        // instance; any difference counts as a host change.
                        if (item.HostElement?.GUID!= hostDataFromInstance.HostElement.UniqueId)
                        {
                            changeTypeList.Add(ElementChangeType.ChangeHost);
                        }
                    }
                    else if (item?.HostElement?.oElement == null)
                    {
                        // Only reported when the instance gives no host and the pair has no
                        // resolved host element either.
                        changeTypeList.Add(ElementChangeType.NotFoundStructuralHost);
                    }
                }else if (item.oElement != null  &&
                          item.HostElement.DocInfo != null && item.HostElement.DocInfo.LinkDocInst != null)
                {
                    hostDataFromInstance = ElementInfoCS.GetHostData(item.oElement);
                    if (hostDataFromInstance?.HostElement!=null)
                    {
                        // Only family instances are checked further; other element types with host
                        // data add nothing in this branch.
                        if (item.oElement is FamilyInstance familyInstanceValue)
                        {
                            // A valid LinkedElementId means the face reference points into a
                            // linked model, so the host must be resolved through the link.
                            if (familyInstanceValue.HostFace != null &&
                                familyInstanceValue.HostFace.LinkedElementId != ElementId.InvalidElementId)
                            {
                                IBimElement bimElement = _docH.DocH.GetElementByLinkedReference(familyInstanceValue.HostFace);
                                if (bimElement==null)
                                {
                                    // The fallback lists every linked element matching the
                                    // reference's linked element id, for example the same element
                                    // seen through several link instances, and keeps only the one
                                    // whose UniqueId equals the recorded GUID.
                                    List<IBimElement> bimElements = _docH.DocH.GetAllLinkedElementsByReferenceLinkedElementId(familyInstanceValue.HostFace);
                                    if (!CollectionUtils.IsNullOrEmptyIList(bimElements))
                                    {
                                        bimElement = bimElements.Find(h => h.E.UniqueId == item.HostElement?.GUID);
                                    }
                                }

                                if (bimElement!=null)
                                {
                                    // A match from the fallback always has the recorded GUID, so
                                    // this test can only fire for an element from the direct
                                    // lookup.
                                    if (item.HostElement?.GUID!= bimElement.E.UniqueId)
                                    {
                                        changeTypeList.Add(ElementChangeType.ChangeHost);
                                        // Returns early so a host change is never reported
                                        // together with NotFoundStructuralHost.
                                        return changeTypeList;
                                    }
                                }

                                // Neither the direct lookup nor the GUID-filtered fallback found a
                                // host in the link.
                                if (bimElement == null)
                                {
                                    changeTypeList.Add(ElementChangeType.NotFoundStructuralHost);
                                }
                            }
                            else
                            {
                                // Without a linked face reference, the instance's own host data is
                                // compared as in the same-document case.
                                if (item.HostElement?.GUID!= hostDataFromInstance.HostElement.UniqueId)
                                {
                                    changeTypeList.Add(ElementChangeType.ChangeHost);
                                }
                            }
                        }
                    }
                    else if (item?.HostElement?.oElement == null)
                    {
                        changeTypeList.Add(ElementChangeType.NotFoundStructuralHost);
                    }
                }
                else if (item?.HostElement?.oElement == null)
                {
                    // Reached when oElement or DocInfo is null; a missing host element is then
                    // reported as not found.
                    changeTypeList.Add(ElementChangeType.NotFoundStructuralHost);
                }
            }
            catch
            {
                // ignored
            }

            return changeTypeList;
        }
    }
}
