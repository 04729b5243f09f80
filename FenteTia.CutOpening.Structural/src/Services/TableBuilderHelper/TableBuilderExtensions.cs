/*
 * Adds extra string columns to the DataTables behind the read and modify opening forms, fills
 * them, and reads pair data back out of tables and grid rows. For each row, BidDataUtils yields an
 * ElementInfoCS whose AdditionalData holds the ElementPair and whose AdditionalElement holds the
 * cutting element. The fill methods turn pair properties, and for existing openings their
 * parameters, into display strings. Column helpers are layered: id columns, then read-form columns
 * on top, then modify-form columns, each adding only what is missing. The lookup helpers swallow
 * exceptions and return an empty list or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using FenteTia.Common;
using Autodesk.Revit.DB;
using FenteTia.ElementExtentions;
using FenteTia.Revit.UnitUtilities;
using FenteTia.Revit.Extentions.Common.Enums;
using FenteTia.ElementUtils;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.CutOpening.Structural.Models.CuttingElements;
using FenteTia.CommonControls;
using FenteTia.LoggingUtility;
using FenteTia.CutOpening.Mui;
using FenteTia.Utilities;
using FenteTia.Revit.Extentions;
using FenteTia.CutOpening.Domain.Enums;

namespace FenteTia.CutOpening.Structural.Services.TableBuilderHelper
{
    public static class TableBuilderExtensions
    {
        #region Helpers for Read Table
        /// <summary>
        /// Функция заполняет таблицу ReadForm дополнительными колонками и значениями
        /// </summary>
        public static void AddReadHtmlMainOpeningsData(DataTable dt, Document doc)
        {
            // A null table is ignored. For a non-null table the columns are added before the row
            // check, so an empty table still gains them.
            if (dt != null)
            {
                AddReaderAdditionalColumns(dt);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        // Rows without element info are skipped and get neither id.
                        ElementInfoCS info = BidDataUtils.GetElementInfoFromDataGridRow(r);
                        if (info != null)
                        {
                            // A fresh random id is written on each call, so running this twice
                            // gives a row a different COPseudoUID. The pair guid assumes
                            // AdditionalData holds an ElementPair, because the result of the
                            // as-cast is dereferenced directly.
                            r["COPseudoUID"] = Guid.NewGuid().ToString();
                            r[GlobalParametersOpenings.ColumnNamePairGuid] = (info.AdditionalData as ElementPair).PairGuid;

                            // Only rows whose AdditionalElement is a CuttingElement get the
                            // general opening data. Other rows keep what their cells held, which
                            // is DBNull for columns that were just added.
                            if (info.AdditionalElement is CuttingElement)
                            {
                                ElementPair pair = info.AdditionalData as ElementPair;

                                if (info.AdditionalElement is CuttingElement && pair != null)
                                {
                                    FillGeneralOpeningsData(doc, r, pair);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Функция заполняет таблицу ReadForm дополнительными колонками и значениями
        /// </summary>
        public static void AddStructuralOpeningsData(DataTable dt, Document doc)
        {
            // Same per-row pass as the read-form method, but only the two id columns are added and
            // filled; no opening data is written.
            if (dt != null)
            {
                AddGuidsAdditionalColumns(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        ElementInfoCS info = BidDataUtils.GetElementInfoFromDataGridRow(r);
                        if (info != null)
                        {
                            r["COPseudoUID"] = Guid.NewGuid().ToString();
                            r[GlobalParametersOpenings.ColumnNamePairGuid] = (info.AdditionalData as ElementPair).PairGuid;
                        }
                    }
                }
            }
        }
        #endregion

        # region 
        /// <summary>
        /// Функция заполняет таблицу ModifyForm дополнительными колонками и значениями
        /// </summary>
        public static void AddMainOpeningsData(DataTable dt, Document doc)
        {
            // Modify-form pass: adds the full column set, including elevation and level, then
            // fills each cutting-element row from the pair, then from an existing opening, then
            // with the modify-only values.
            if (dt != null)
            {
                AddModifyAdditionalColumns(dt);

                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        ElementInfoCS info = BidDataUtils.GetElementInfoFromDataGridRow(r);
                        if (info != null)
                        {
                            r["COPseudoUID"] = Guid.NewGuid().ToString();
                            r[GlobalParametersOpenings.ColumnNamePairGuid] = (info.AdditionalData as ElementPair).PairGuid;

                            if (info.AdditionalElement is CuttingElement)
                            {
                                ElementPair pair = info.AdditionalData as ElementPair;

                                if (info.AdditionalElement is CuttingElement && pair != null)
                                {
                                    FillGeneralOpeningsData(doc, r, pair);

                                    //   1  Использование существующих значений из проема (только для Request/Modify)
                                    //        - Если проем с заполненными полями геометрии уже существует
                                    //        -- Забрать из проема значения и заполнить строку "smth" Modify
                                    if (GlobalParametersOpenings.IsAnyValidOpening(pair.oElement))
                                    {
                                        // Runs after FillGeneralOpeningsData, so values read from
                                        // the existing opening overwrite the pair-derived cells
                                        // for shape, marking, offsets and elevation.
                                        RefillModifyOpeningsDataByOpening(r, pair);
                                    }

                                    // Runs for every cutting-element pair, whether or not an
                                    // opening exists. When an opening exists it writes the
                                    // calculated elevation cell again from the same parameter.
                                    FillModifyOpeningData(doc, r, pair);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Заполнение данных по генеральной части таблицы, затрагивает только ячейки таблицы, генерация в БД - в другом месте
        /// </summary>
        public static void FillGeneralOpeningsData(this Document doc, DataRow r, ElementPair pair)
        {
            //headColumnOpeningShape caption text
            r["globalCaptionOpeningShape"] = pair.CurrentElementForm.GetDescription();

            //headColumnOpeningDimensionsType text
            r["globalCaptionOpeningDimensionsType"] = pair.OpeningDimensionsType.GetDescription();

            //*headColumnCutOffset
            r["globalCaptionCutOffset"] =
                 MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.CutOffset, doc, false);

            // Lengths go into the row as strings produced by MyUnit for this document, not as
            // numbers. The depth offset is written only for floor cutting elements; for other
            // categories that cell is left as it was.
            if (pair.CuttingElement.ElementCategory == ElementCategory.Floor)
            {
                //*headColumnWallsInPlaneOffset
                r["globalCaptionDepthOffset"] =
                     MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.DepthOffset, doc, false);
            }

            // Round openings get no additional top or bottom offsets, so those cells stay as they
            // were. Diameter, width and height below are written for every shape.
            if (pair.CurrentElementForm != OpeningShape.Round)
            {
                //*headColumnAdditionalTopCutOffset     
                r["globalCaptionAdditionalTopCutOffset"] =
                     MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.AdditionalTopCutOffset, doc, false);

                //*headColumnAdditionalBottomCutOffset 
                r["globalCaptionAdditionalBottomCutOffset"] =
                     MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.AdditionalBottomCutOffset, doc, false);
            }

            //*headColumnRoundDimensions
            r["globalCaptionDiameterConstant"] =
                 MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.OpeningDiameterConst, doc, false);

            //*headColumnQuadDimW
            r["globalCaptionOpeningWidth"] =
                 MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.OpeningWidthConst, doc, false);

            //*headColumnQuadDimH
            r["globalCaptionOpeningHeight"] =
                 MyUnit.ConvertLengthFromApiToVisibleStringValue(pair.OpeningHeightConst, doc, false);

            //headColumnMark 
            r["globalCaptionMarking"] = pair.MarkingValue;

            //headColumnElevationCalculationType
            r["globalElevationCalculationType"] = pair.ElevationSystem.GetDescription();

            //headColumnElevationCalculationPosition
            r["globalElevationCalculationPosition"] = pair.ElevationPosition.GetDescription();

        }

        /// <summary>
        /// Функция заполняет "не Revit параметры" Modify таблицы
        /// </summary>
        public static void FillModifyOpeningData(this Document doc, DataRow r, ElementPair pair)
        {
            // Calculated elevation comes from the opening's elevation parameter, looked up by its
            // multi-language name. It is written only when the opening exists and has that
            // parameter.
            if (pair.oElement != null)
            {
                //headColumnCalculatedElevation
                Parameter param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameOpeningElevation);
                if (param != null)
                {
                    r["globalCalculatedElevation"] =
                    MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                }
            }               

            //ParameterInfoList нужен только для новых элементов, для существующих создается дополнительная ячейка
            if (pair.CuttingElement.oElement == null && pair.oElement == null)
            {
                // Set only when both pair.oElement and CuttingElement.oElement are null. No helper
                // in this class adds the ParameterInfoList column, so the table must already
                // contain it when this line runs.
                r["ParameterInfoList"] = pair.CuttingElement.ExportParameters;
            }
        }

        /// <summary>
        /// Функция умеет подгонять данные по существующему открытию и обновлять строку таблицы
        /// </summary>
        public static void RefillModifyOpeningsDataByOpening(this DataRow r, ElementPair pair)
        {
            // Without an opening element the row is left unchanged.
            if (pair.oElement != null)
            {
                // The document used for unit formatting is taken from the opening element itself,
                // since this method receives no document.
                Document doc = pair.oElement.Document;

                //нужно прописывать Raw-значения во все строки таблицы, если найдено существующее открытие
                Parameter param = 
                            ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameOpeningElevation);
                if (param != null)
                {
                    r["globalCalculatedElevation"] = MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                }

                // Shape, mark and level are copied as the parameter's string value. They replace
                // the enum descriptions and pair marking written by FillGeneralOpeningsData.
                param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameOpeningShape);
                if (param != null)
                {
                    r["globalCaptionOpeningShape"] = ParameterUtilsAc.GetParameterValueString(param, false);
                }

                param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameOpeningMark);
                if (param != null)
                {
                    r["globalCaptionMarking"] = ParameterUtilsAc.GetParameterValueString(param, false);
                }

                param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameOpeningLevel);
                if (param != null)
                {
                    r["globalCaptionOpeningLevel"] = ParameterUtilsAc.GetParameterValueString(param, false);
                }

                // Offsets are copied only when the parameter stores a double. A parameter with
                // another storage type leaves the pair-derived value in the cell.
                param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameCutOffset);
                if (param != null && param.StorageType == StorageType.Double)
                {
                    r["globalCaptionCutOffset"] =
                          MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                }

                param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameDepthOffset);
                if (param != null && param.StorageType == StorageType.Double)
                {
                    r["globalCaptionDepthOffset"] =
                          MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                }

                // The round check uses the pair's current shape, not the shape parameter read from
                // the opening above.
                if (pair.CurrentElementForm != OpeningShape.Round)
                {
                    param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameAdditionalTopCutOffset);
                    if (param != null && param.StorageType == StorageType.Double)
                    {
                        r["globalCaptionAdditionalTopCutOffset"] =
                              MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                    }

                    param = ParameterUtilsAc.GetMultiLanguageParameter(pair.oElement, GlobalParametersOpenings.ParameterNameAdditionalBottomCutOffset);
                    if (param != null && param.StorageType == StorageType.Double)
                    {
                        r["globalCaptionAdditionalBottomCutOffset"] =
                              MyUnit.ConvertLengthFromApiToVisibleStringValue(param.GetParameterValueAsDoubleNotNullable(), doc, false);
                    }
                }
            }
        }
        #endregion

        #region Table Revit Columns extensions

        /// <summary>
        /// Each column helper adds only missing columns. Calling it on a table that already has
        /// them does not raise a duplicate-name error and keeps the existing data.
        /// </summary>
        private static void AddGuidsAdditionalColumns(DataTable dt)
        {
            if (!dt.Columns.Contains("COPseudoUID"))
            {
                dt.Columns.Add("COPseudoUID", typeof(string));
            }

            if (!dt.Columns.Contains(GlobalParametersOpenings.ColumnNamePairGuid))
            {
                dt.Columns.Add(GlobalParametersOpenings.ColumnNamePairGuid, typeof(string));
            }
        }

        /// <summary>
        /// Read-form column set: the two id columns plus the general opening columns filled by
        /// FillGeneralOpeningsData, all typed as string.
        /// </summary>
        private static void AddReaderAdditionalColumns(DataTable dt)
        {
            AddGuidsAdditionalColumns(dt);

            if (!dt.Columns.Contains("globalCaptionOpeningShape"))
            {
                dt.Columns.Add("globalCaptionOpeningShape", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionOpeningDimensionsType"))
            {
                dt.Columns.Add("globalCaptionOpeningDimensionsType", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionCutOffset"))
            {
                dt.Columns.Add("globalCaptionCutOffset", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionAdditionalTopCutOffset"))
            {
                dt.Columns.Add("globalCaptionAdditionalTopCutOffset", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionAdditionalBottomCutOffset"))
            {
                dt.Columns.Add("globalCaptionAdditionalBottomCutOffset", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionDepthOffset"))
            {
                dt.Columns.Add("globalCaptionDepthOffset", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionDiameterConstant"))
            {
                dt.Columns.Add("globalCaptionDiameterConstant", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionOpeningWidth"))
            {
                dt.Columns.Add("globalCaptionOpeningWidth", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionOpeningHeight"))
            {
                dt.Columns.Add("globalCaptionOpeningHeight", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionMarking"))
            {
                dt.Columns.Add("globalCaptionMarking", typeof(string));
            }

            if (!dt.Columns.Contains("globalElevationCalculationType"))
            {
                dt.Columns.Add("globalElevationCalculationType", typeof(string));
            }

            if (!dt.Columns.Contains("globalElevationCalculationPosition"))
            {
                dt.Columns.Add("globalElevationCalculationPosition", typeof(string));
            }
        }

        /// <summary>
        /// Modify-form column set: the read-form set plus the calculated elevation and level
        /// columns written from existing openings.
        /// </summary>
        private static void AddModifyAdditionalColumns(DataTable dt)
        {
            AddReaderAdditionalColumns(dt);

            if (!dt.Columns.Contains("globalCalculatedElevation"))
            {
                dt.Columns.Add("globalCalculatedElevation", typeof(string));
            }

            if (!dt.Columns.Contains("globalCaptionOpeningLevel"))
            {
                dt.Columns.Add("globalCaptionOpeningLevel", typeof(string));
            }
        }
        #endregion

        #region Get Data from tables
        /// <summary>
        /// Collects the pair guids of every row, skipping DBNull and whitespace-only cells and
        /// removing duplicates. For example, cells a, a, blank, DBNull, b give a and b. A null
        /// table, a missing column or any exception gives an empty list.
        /// </summary>
        public static List<string> GetDistinctPairGuids(this DataTable dt)
        {
            List<string> resLst = new List<string>();

            try
            {
                if (dt != null && dt.Columns.Contains(GlobalParametersOpenings.ColumnNamePairGuid))
                {
                    resLst = dt.AsEnumerable().Where(r => !(r[GlobalParametersOpenings.ColumnNamePairGuid] is DBNull)
                                                    && !string.IsNullOrWhiteSpace(r[GlobalParametersOpenings.ColumnNamePairGuid].ToString()))
                                              .Select(r => r[GlobalParametersOpenings.ColumnNamePairGuid].ToString()).Distinct().ToList();
                }
            }
            catch { }

            return resLst;
        }
        public static List<string> GetDistinctPairGuids(this DataGridView dgv)
        {
            List<string> resLst = new List<string>();

            try
            {
                // A DataView source is used as is; otherwise the source is taken as a DataTable.
                // Any other source throws inside the try, and an empty list is returned.
                DataView Dv = dgv.DataSource as DataView;
                if (Dv == null)
                {
                    Dv = (dgv.DataSource as DataTable).DefaultView;
                }

                // Rows are read from the view's underlying table, so rows hidden by the view's
                // filter are still included.
                if (Dv != null && Dv.Table != null && Dv.Table.Columns.Contains(GlobalParametersOpenings.ColumnNamePairGuid))
                {
                    resLst = Dv.Table.AsEnumerable().Where(r => !(r[GlobalParametersOpenings.ColumnNamePairGuid] is DBNull)
                                                                && !string.IsNullOrWhiteSpace(r[GlobalParametersOpenings.ColumnNamePairGuid].ToString()))
                                              .Select(r => r[GlobalParametersOpenings.ColumnNamePairGuid].ToString()).Distinct().ToList();
                }
            }
            catch { }

            return resLst;
        }
        /// <summary>
        /// Works only on the given grid rows. Any exception, such as the pair guid column being
        /// absent, yields an empty list rather than a partial one.
        /// </summary>
        public static List<string> GetDistinctPairGuids(this List<DataGridViewRow> dgvRows)
        {
            List<string> resLst = new List<string>();

            try
            {
                if (!CollectionUtils.IsNullOrEmpty(dgvRows))
                {
                    resLst = dgvRows.Where(r => !(r.Cells[GlobalParametersOpenings.ColumnNamePairGuid].Value is DBNull)
                                                && !string.IsNullOrWhiteSpace(r.Cells[GlobalParametersOpenings.ColumnNamePairGuid].Value.ToString()))
                                              .Select(r => r.Cells[GlobalParametersOpenings.ColumnNamePairGuid].Value.ToString()).Distinct().ToList();
                }
            }
            catch { }

            return resLst;
        }

        //Interference Report
        public static DataRow GetInterferenceElementRow(this List<DataRow> rows, List<Type> interferenceElementTypes)
        {
            // Returns the first row whose AdditionalElement has exactly one of the given runtime
            // types; subclasses do not match. Returns null when no row matches, when the list is
            // empty, or on any exception, such as a null type list.
            try
            {
                if (!CollectionUtils.IsNullOrEmpty(rows))
                {
                    foreach (DataRow row in rows)
                    {
                        ElementInfoCS info = BidDataUtils.GetElementInfoFromDataGridRow(row);

                        if (info != null && info.AdditionalElement != null && interferenceElementTypes.Any(interferenceElementType => info.AdditionalElement.GetType() == interferenceElementType))
                        {
                            return row;
                        }
                    }
                }
            }
            catch
            { }

            return null;
        }
        /// <summary>
        /// Grid-row version of the DataRow lookup above, with the same exact-type rule and null
        /// result.
        /// </summary>
        public static DataGridViewRow GetInterferenceElementRow(this List<DataGridViewRow> rows, List<Type> interferenceElementTypes)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmpty(rows))
                {
                    foreach (DataGridViewRow row in rows)
                    {
                        ElementInfoCS info = BidDataUtils.GetElementInfoFromDataGridRow(row);

                        if (info != null && info.AdditionalElement != null && interferenceElementTypes.Any(interferenceElementType => info.AdditionalElement.GetType() == interferenceElementType))
                        {
                            return row;
                        }
                    }
                }
            }
            catch
            { }

            return null;
        }

        /// <summary>
        /// Filters the list in place, keeping only parameters whose BuiltinParam appears in the
        /// read form's predefined list. Exceptions are swallowed.
        /// </summary>
        public static void FilterOutParameterForReadForm(List<ParameterInfo> parameters)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmpty(parameters))
                {
                    parameters.RemoveAll(x => !GlobalParametersOpenings.ReadElementsPredefinedParameters.Any(p => p == x.BuiltinParam));
                }
            }
            catch
            {}
        }

        #endregion

        /// <summary>
        /// Returns the ElementPair stored as AdditionalData of each grid row that has one, fetching
        /// the element info up to three times per row. If any AdditionalData is not an ElementPair
        /// the cast throws, and the whole result is an empty list.
        /// </summary>
        public static List<ElementPair> ExtractElementPairs(this List<DataGridViewRow> dgvRows)
        {
            List<ElementPair> pairs = new List<ElementPair>();

            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(dgvRows))
                {
                    pairs = dgvRows.Where(x => BidDataUtils.GetElementInfoFromDataGridRow(x) != null && BidDataUtils.GetElementInfoFromDataGridRow(x).AdditionalData != null)
                                          .Select(x => BidDataUtils.GetElementInfoFromDataGridRow(x).AdditionalData).Cast<ElementPair>().ToList();
                }
            }
            catch
            { }

            return pairs;
        }
    }
}
