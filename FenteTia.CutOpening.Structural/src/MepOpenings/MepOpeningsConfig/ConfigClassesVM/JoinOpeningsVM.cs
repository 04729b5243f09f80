/*
 * Holds one bindable join-openings row: a From–To range with a shape, insulation, an auto-join
 * flag and an intersection offset. It is the row type that JoinOpeningsCollectionVM creates,
 * copies, widens and flags. Saved setters raise change notices through SetProperty. Selection, the
 * notification circle and the parent link are kept out of the XML written as JoinOpening.
 */
using FenteTia.CollectionExtensions.RangedCollection;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("JoinOpening")]
    public class JoinOpeningsVM : BindableBase, IRangeItemWithInsulation
    {
        private double _from;
        /// <summary>
        /// The default upper bound for rows built without a range; From starts at 0.
        /// </summary>
        private double _to = 0.328083989501312;
        private OpeningShape _shape = OpeningShape.Combined;
        private double _insulation;
        private bool _autoJoin = false;
        /// <summary>
        /// Applies unless the full constructor supplies an offset; the collection's copy path
        /// passes the source row's value.
        /// </summary>
        private double _intersectionOffsetFeet = 0.0984251968503937;
        private bool _showNotificationCircle;
        private bool _isSelectedEdited;

        #region Properties

        public string GUID { get; set; }

        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            // Set to true by the collection on rows it creates or widens, which makes
            // GetJoinOpeningSettings decline to return them.
            set => SetProperty(ref _showNotificationCircle, value);
        }
        
        [XmlIgnore]
        public bool IsSelected { get; set; }

        [XmlIgnore]
        public bool IsSelectedCellEdited { get => _isSelectedEdited; set => _isSelectedEdited = value; }

        public double From
        {
            get => _from;
            set => SetProperty(ref _from, value);
        }

        public double UpperRangeValue => To;

        public double To
        {
            get => _to;
            set => SetProperty(ref _to, value);
        }

        public OpeningShape Shape
        {
            get => _shape;
            set => SetProperty(ref _shape, value);
        }

        public double Insulation
        {
            get => _insulation;
            set => SetProperty(ref _insulation, value);
        }

        public bool AutoJoin
        {
            get => _autoJoin;
            set => SetProperty(ref _autoJoin, value);
        }

        public double IntersectionOffsetFeet
        {
            get { return _intersectionOffsetFeet; }
            set { SetProperty(ref _intersectionOffsetFeet, value); }
        }

        [XmlIgnore]
        public JoinOpeningsCollectionVM ParentCollection { get; set; }

        #endregion

        #region Constructors

        public JoinOpeningsVM()
        {
        }

        public JoinOpeningsVM(OpeningShape shape)
        {
            _shape = shape;
        }

        /// <summary>
        /// Writes the fields directly, so construction raises no notices; the collection uses it to
        /// copy rows.
        /// </summary>
        public JoinOpeningsVM(double @from, double to, OpeningShape shape, double insulation, bool autoJoin, double intersectionOffsetFeet)
        {
            _from = from;
            _to = to;
            _shape = shape;
            _insulation = insulation;
            _autoJoin = autoJoin;
            _intersectionOffsetFeet = intersectionOffsetFeet;
        }

        #endregion
    }
}
