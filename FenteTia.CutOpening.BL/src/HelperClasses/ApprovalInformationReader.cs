/*
 * Reads an insert's approval and decline state into an ApprovalInformation object through
 * calculated custom parameters. The parameter set is built once per document container at creation
 * and reused for every Read call. Read walks that set and dispatches on each parameter's uid to
 * the matching property. Integer flags become true only when equal to 1, and text values are cast
 * directly.
 */
using FenteTia.BimCore.Models.Parameters;
using FenteTia.CutOpening.BL.CustomParametes;
using FenteTia.CutOpening.BL.CustomParametes.Parameters;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.CutOpening.Domain.DataStructures.BimElements.Insert;
using FenteTia.CutOpening.Domain.DTO;
using FenteTia.ElementExtentions;
using FenteTia.LoggingUtility;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace FenteTia.CutOpening.BL.HelperClasses
{
    ///<inheritdoc/>
    public class ApprovalInformationReader
    {
        /// <summary>
        /// Built once in the constructor; Read ignores any parameter whose uid matches none of the
        /// known factories.
        /// </summary>
        private readonly IEnumerable<IParamInfo> _params;
        private ApprovalInformationReader(DocumentContainer docH)
        {
            // Depends on the document container given at creation, so a reader should not be
            // reused for another container.
            _params = AdditionalCalculatedParametersProvider.GenerateApprovalCustomParameters(docH);
        }

        /// <summary>
        /// Создает <see cref="ApprovalInformationReader"/>
        /// </summary>
        /// <param name="docH"></param>
        /// <returns></returns>
        public static ApprovalInformationReader Create(DocumentContainer docH)
        {
            return new ApprovalInformationReader(docH);
        }

        /// <summary>
        /// Получает информацию о согласовании элемента
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ApprovalInformation Read(IInsert item)
        {
            // Properties whose parameter is absent from the set keep their default values.
            ApprovalInformation result = new ApprovalInformation();
            try
            {
                // A failed read or cast ends the loop and is logged; fields filled before the
                // failure stay set, so a partial result can be returned.
                foreach(IParamInfo parameter in _params)
                {
                    if (parameter.Uid == ApprovedParamFactory.Uid)
                    {
                        // An unboxing cast: a stored 1 gives true, while 0 or 2 give false; a null
                        // or non-int value throws and ends the loop.
                        result.Approved = (int)parameter[item] == 1;
                    }
                    else if (parameter.Uid == ApprovedByParamFactory.Uid)
                    {
                        // Text is cast directly, so a null value stays null on the result.
                        result.ApprovedBy = (string)parameter[item];
                    }
                    else if (parameter.Uid == ApprovalCommentParamFactory.Uid)
                    {
                        result.ApprovedComment = (string)parameter[item];
                    }
                    else if (parameter.Uid == ApprovalCommentVisibleParamFactory.Uid)
                    {
                        result.ApprovalCommentVisible = (int)parameter[item] == 1;
                    }
                    else if (parameter.Uid == DeclinedParamFactory.Uid)
                    {
                        result.Declined = (int)parameter[item] == 1;
                    }
                    else if (parameter.Uid == DeclinedByParamFactory.Uid)
                    {
                        result.DeclinedBy = (string)parameter[item];
                    }
                    else if (parameter.Uid == DeclinedReasonParamFactory.Uid)
                    {
                        result.DeclinedReason = (string)parameter[item];
                    }
                    else if (parameter.Uid == DeclinedReasonVisibleParamFactory.Uid)
                    {
                        result.DeclinedReasonVisible = (int)parameter[item] == 1;
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.WriteLine(MethodBase.GetCurrentMethod(), ex, item);
            }
            // Never null; on error the partly filled object is returned.
            return result;
        }
    }
}
