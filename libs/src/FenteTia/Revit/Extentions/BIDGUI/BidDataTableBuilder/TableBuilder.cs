using System.Data;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.UserControls;
using FenteTia.Revit.Extentions.BIDGUI.Utils;

namespace FenteTia.Revit.Extentions.BIDGUI.BidDataTableBuilder
{
    /// <summary>
    /// Columns and values of a grid table: the element column, the grouping columns of an element's identity
    /// (<see cref="GlobalConstantsBid.BidGroupingParameters"/>), the parameters read from the element
    /// (column <see cref="ParameterInfoListColumnName"/>) and a column per shown parameter.
    /// </summary>
    public static class TableBuilder
    {
        public const string ParameterInfoListColumnName = "ParameterInfoList";

        /// <summary>Adds a text column for each parameter the table lacks.</summary>
        public static void CreateTableColumns(List<ParameterInfo> parameters, DataTable dt)
        {
            foreach (ParameterInfo pi in parameters ?? new List<ParameterInfo>())
            {
                if (pi != null && !dt.Columns.Contains(pi.Name))
                {
                    dt.Columns.Add(pi.Name, typeof(string));
                }
            }
        }

        /// <summary>Sets the row's value of <paramref name="columnName"/>, when the table has that column.</summary>
        public static void AddValue(DataRow row, string columnName, object value)
        {
            if (row.Table.Columns.Contains(columnName))
            {
                row[columnName] = value ?? DBNull.Value;
            }
        }

        /// <summary>Puts the element and its identity in the row: the element column, the grouping columns and the parameters read from it.</summary>
        public static void AddBidGroupingValuesToRow(ElementInfoCS info, ref DataRow row)
        {
            if (info == null)
            {
                return;
            }

            DataTable dt = row.Table;
            if (!dt.Columns.Contains(BidDataHolder.ElementInfoColumnName)) dt.Columns.Add(BidDataHolder.ElementInfoColumnName, typeof(ElementInfoCS));
            if (!dt.Columns.Contains(ParameterInfoListColumnName)) dt.Columns.Add(ParameterInfoListColumnName, typeof(object));
            row[BidDataHolder.ElementInfoColumnName] = info;
            row[ParameterInfoListColumnName] = ReadParameters(info);
            var values = new Dictionary<string, string>
            {
                ["Mark"] = info.Mark, ["Type Mark"] = info.TypeMark, ["Document"] = info.Document, ["Id"] = info.Id.ToString(),
                ["Category"] = info.Category, ["Phase"] = info.Phase, ["Family"] = info.Family, ["Type"] = info.Type, ["Level"] = info.Level,
                ["System Name"] = info.SystemName, ["System Type"] = info.SystemType, ["Space Name"] = info.SpaceName,
                ["Space Number"] = info.SpaceNumber, ["Zone Name"] = info.ZoneName
            };
            foreach (KeyValuePair<string, string> value in values)
            {
                if (!dt.Columns.Contains(value.Key)) dt.Columns.Add(value.Key, typeof(string));
                row[value.Key] = value.Value ?? string.Empty;
            }
        }

        public static void AddMissingValues(List<ParameterInfo> parameters, DataRow row) => BidDataUtils.AddMissingValues(parameters, row);

        /// <summary>Reads <paramref name="parameters"/> of the element again into the row's columns of them.</summary>
        public static void RefillReadParametersForDataRow(this DataRow row, ElementInfoCS info, List<ParameterInfo> parameters)
        {
            foreach (ParameterInfo pi in parameters ?? new List<ParameterInfo>())
            {
                if (row.Table.Columns.Contains(pi.Name))
                {
                    row[pi.Name] = DBNull.Value;
                }
            }

            if (row.Table.Columns.Contains(ParameterInfoListColumnName))
            {
                row[ParameterInfoListColumnName] = ReadParameters(info);
            }

            BidDataUtils.AddMissingValues(parameters, row);
        }

        private static List<ParameterInfo> ReadParameters(ElementInfoCS info) =>
            info?.Element?.Parameters?.Cast<Autodesk.Revit.DB.Parameter>().Select(p => new ParameterInfo(p, true)).ToList() ?? new List<ParameterInfo>();
    }
}
