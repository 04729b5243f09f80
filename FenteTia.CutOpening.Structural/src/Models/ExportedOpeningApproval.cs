/*
 * Writes exported approval and other parameter values back onto a Revit element, and holds the
 * approval and decline values of an opening as serializable properties.
 * AssignExportedParameterValues walks a list of ParameterInfo entries, resolves each one through
 * GetParameter, and sets it according to the parameter's data type, with a separate path that
 * finds a level by id or by name. GetParameter retries the lookup without a leading marker prefix
 * when the plain name finds nothing.
 */
using System;
using System.Collections.Generic;

using FenteTia.ElementExtentions;
using Autodesk.Revit.DB;

using System.Xml.Serialization;

using FenteTia.ElementUtils;

namespace FenteTia.CutOpening.Structural.Models
{
    public class ExportedOpeningApproval
    {
        /// <summary>
        /// Nine shared parameter names, one for each approval and decline property below; the list
        /// is static and marked XmlIgnore, so it is not part of a serialized approval.
        /// </summary>
        [XmlIgnore]
        public static List<string> ApprovalParameterNames = new List<string>() {
            GlobalParametersOpenings.ParameterNameApproved, GlobalParametersOpenings.ParameterNameApprovedBy,
            GlobalParametersOpenings.ParameterNameApprovalComment,
            GlobalParametersOpenings.ParameterNameApprovalCommentVisible,
            GlobalParametersOpenings.ParameterNameCommentsVisible, GlobalParametersOpenings.ParameterNameDeclined,
            GlobalParametersOpenings.ParameterNameDeclinedBy, GlobalParametersOpenings.ParameterNameDeclineReason,
            GlobalParametersOpenings.ParameterNameDeclineReasonVisible,
        };

        public bool Approved { get; set; }
        public string Approved_by { get; set; }
        public string Approval_Comment { get; set; }
        public bool Approval_Comment_Visible { get; set; }
        public bool Comments_Visible { get; set; }

        public bool Declined { get; set; }
        public string Declined_by { get; set; }
        public string Decline_Reason { get; set; }
        public bool Decline_Reason_Visible { get; set; }

        /// <summary>
        /// Each entry has its own try block, so a failed lookup or Set skips only that entry.
        /// Parameter.Set needs an open Revit transaction. The data-type checks come first, so the
        /// id branch is reached only for parameters that are not Yes/No, text or number.
        /// </summary>
        internal static void AssignExportedParameterValues(Element oElement, List<ParameterInfo> approvalParams, string startsWithSymbol="##")
        {
            foreach (ParameterInfo pi in approvalParams)
            {
                try
                {
                    Parameter oParameter = GetParameter(oElement, pi, startsWithSymbol);
                    if (oParameter != null)
                    {
                        if (oParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo)
                        {
                            bool bValue = false;
                            // bool.TryParse accepts only "true" or "false" in any letter case; a
                            // value such as "1" or an empty string fails the parse and leaves the
                            // parameter unchanged.
                            if (!oParameter.IsReadOnly && bool.TryParse(pi.Value, out bValue))
                            {
                                oParameter.Set((bValue) ? 1 : 0);
                            }
                        }
                        else if (oParameter.Definition.GetDataType() == SpecTypeId.String.Text)
                        {
                            if (!oParameter.IsReadOnly)
                            {
                                oParameter.Set(pi.Value);
                            }
                        }
                        else if (oParameter.Definition.GetDataType() == SpecTypeId.Number)
                        {
                            // Uses the numeric ApiValueDouble rather than the display string, and
                            // makes no read-only check.
                            oParameter.Set(pi.ApiValueDouble);
                        }
                        else if (pi.ParameterId==-1001365)
                        {
                            try
                            {
                                //this is level parameter
                                Element oLevel = null;
                                int levelId = -1;
                                // ApiValue is tried first as an integer element id; if it does not
                                // parse or no element is found, the display Value is used as a
                                // level name.
                                if (int.TryParse(pi.ApiValue, out levelId))
                                {
                                    oLevel = CollectorUtils.GetElement(oElement.Document, levelId);
                                }
                                if (oLevel == null)
                                {
                                    oLevel = LevelUtils.GetLevelByName(oElement.Document, pi.Value);
                                }
                                if (oLevel != null)
                                {
                                    oParameter.Set(oLevel.Id);
                                }
                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }
        }

        internal static Autodesk.Revit.DB.Parameter GetParameter(Autodesk.Revit.DB.Element oElement, FenteTia.ElementExtentions.ParameterInfo pi, string startsWithSymbol="##")
        {
            Parameter oParameter = null;
            try
            {
                oParameter = ParameterInfo.GetParameter(oElement, pi);
                if (oParameter == null)
                {
                    // With the default marker, "## Approved" finds nothing, so the name becomes
                    // "Approved" and the lookup runs again; Substring(2) always removes two
                    // characters.
                    if (pi.Name.StartsWith(startsWithSymbol))
                    {
                        string sName = pi.Name;
                        pi.Name = pi.Name.Substring(2).Trim();
                        oParameter = ParameterInfo.GetParameter(oElement, pi);
                        // pi belongs to the caller, so its name is put back after the retry.
                        pi.Name = sName;
                    }
                }
            }
            catch (Exception)
            {
            }

            return oParameter;
        }

    }

}
