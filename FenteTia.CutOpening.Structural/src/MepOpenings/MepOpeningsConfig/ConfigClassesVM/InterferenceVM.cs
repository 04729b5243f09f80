/*
 * Holds one bindable row of interference settings: a From–To range with an opening shape, an
 * insulation value, a full-interference flag and a depth offset, exposed as a range item through
 * IRangeItemWithInsulation. Each saved setter goes through SetProperty so bound views get change
 * notices. The XmlIgnore members stay out of the XML written under the Interference type name: the
 * selection state, the notification circle and the parent collection link.
 */
using FenteTia.CollectionExtensions.RangedCollection;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("Interference")]
    public class InterferenceVM : BindableBase, IRangeItemWithInsulation
    {
        private double _from;
        /// <summary>
        /// A row built by the parameterless or shape-only constructor starts with From at 0 and To
        /// at this value, so its range is not empty.
        /// </summary>
        private double _to = 0.328083989501312;
        private OpeningShape _shape = OpeningShape.Combined;
        private double _insulation;
        private bool _fullInterference = true;
        private double _depthOffset;
        private bool _showNotificationCircle;
        private bool _isSelectedEdited;

        #region Properties
        public string GUID { get; set; }

        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get { return _showNotificationCircle; }
            set { SetProperty(ref _showNotificationCircle, value); }
        }

        [XmlIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Uses plain field access, unlike the other editable properties, so changing it raises no
        /// property-change notice.
        /// </summary>
        [XmlIgnore]
        public bool IsSelectedCellEdited { get => _isSelectedEdited; set => _isSelectedEdited = value; }

        public double From
        {
            get { return _from; }
            set { SetProperty(ref _from, value); }
        }

        /// <summary>
        /// Exposes To as the upper bound the range interface reads; it has no setter and follows
        /// To.
        /// </summary>
        public double UpperRangeValue => To;

        public double To
        {
            get { return _to; }
            set { SetProperty(ref _to, value); }
        }

        public OpeningShape Shape
        {
            get { return _shape; }
            set { SetProperty(ref _shape, value); }
        }

        public double Insulation
        {
            get { return _insulation; }
            set { SetProperty(ref _insulation, value); }
        }

        public bool FullInterference
        {
            get { return _fullInterference; }
            set { SetProperty(ref _fullInterference, value); }
        }

        public double DepthOffset
        {
            get { return _depthOffset; }
            set { SetProperty(ref _depthOffset, value); }
        }

        [XmlIgnore]
        public InterferenceCheckCollection ParentCollection { get; set; }

        #endregion

        #region Constructors

        public InterferenceVM()
        {
        }

        public InterferenceVM(OpeningShape shape)
        {
            _shape = shape;
        }

        /// <summary>
        /// Writes the backing fields directly, so no change notices fire during construction, and
        /// DepthOffset keeps its default of zero.
        /// </summary>
        public InterferenceVM(double @from, double to, OpeningShape shape, double insulation, bool fullInterference)
        {
            _from = from;
            _to = to;
            _shape = shape;
            _insulation = insulation;
            _fullInterference = fullInterference;
        }
        #endregion
    }
}
