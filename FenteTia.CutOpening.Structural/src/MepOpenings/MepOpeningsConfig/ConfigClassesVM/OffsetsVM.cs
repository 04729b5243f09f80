/*
 * Holds one size range, From to To, in a serialized, editable range list, with its opening shape,
 * clearances and optional constant opening sizes. Most setters go through SetProperty, so WPF
 * bindings and the owning collection see each edit. A change to To is the one the collection
 * reacts to, by renormalizing the bounds of every range in the list. The three constant sizes
 * treat zero as unset and resolve to To when read. The notification flag, selection flags and
 * parent link are left out of XML.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Enums;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using System.Xml.Serialization;


namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// One size range, From to To, with its opening shape, clearances and optional constant opening
    /// sizes.
    /// </summary>
    [XmlType("Offset")]
    public class OffsetsVM : BindableBase, IRangeItemWithInsulation
    {
        /// <summary>
        /// These defaults remain whenever the parameterless or six-argument constructor is used and
        /// nothing else sets the shape or size basis.
        /// </summary>
        private OpeningShape _shape = OpeningShape.Round;
        private OpeningSizeBy _openingSizeBy = OpeningSizeBy.Height;

        private bool _showNotificationCircle;
        private bool _isSelected;
        private bool _isSelectedEdited;
        /// <summary>
        /// When a range is auto-created for an element, only ranges whose insulation is at least
        /// the element's insulation thickness can be stretched to cover it.
        /// </summary>
        private double _insulation;
        private double _from;
        private double _to;
        private double _additionalBottomCutOffset;
        private double _additionalTopCutOffset;
        private double _additionalLeftCutOffset;
        private double _additionalRightCutOffset;
        private double _cutOffset;
        /// <summary>
        /// Zero means unset for all three constants, so an explicit zero can never be kept; it
        /// reads back as To.
        /// </summary>
        private double _openingDiameterConst;
        private double _openingWidthConst;
        private double _openingHeightConst;

        public string GUID { get; set; }

        #region properties

        /// <summary>
        /// Not serialized and raises no change notification, so the UI does not see updates.
        /// </summary>
        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get { return _showNotificationCircle; }
            set { _showNotificationCircle = value; }
        }

        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        /// <summary>
        /// Not serialized and raises no change notification.
        /// </summary>
        [XmlIgnore]
        public bool IsSelectedCellEdited
        {
            get { return _isSelectedEdited; }
            set { _isSelectedEdited = value; }
        }
        
        public OpeningShape Shape
        {
            get { return _shape; }
            set { SetProperty(ref _shape, value); }
        }

        public OpeningSizeBy OpeningSizeBy
        {
            get { return _openingSizeBy; }
            set { SetProperty(ref _openingSizeBy, value); }
        }

        public double Insulation
        {
            get { return _insulation; }
            set { SetProperty(ref _insulation, value); }
        }

        public double From
        {
            get { return _from; }
            set { SetProperty(ref _from, value); }
        }

        /// <summary>
        /// Mirrors To. Being get-only, it is skipped by XmlSerializer and is never written to the
        /// file.
        /// </summary>
        public double UpperRangeValue => To;

        /// <summary>
        /// Each set raises a change for "To", which the owning collection's handler catches to
        /// renormalize all ranges, but only while that collection is subscribed to this item.
        /// </summary>
        public double To
        {
            get { return _to; }
            set { SetProperty(ref _to, value); }
        }

        public double AdditionalBottomCutOffset
        {
            get { return _additionalBottomCutOffset; }
            set { SetProperty(ref _additionalBottomCutOffset, value); }
        }

        public double AdditionalTopCutOffset
        {
            get { return _additionalTopCutOffset; }
            set { SetProperty(ref _additionalTopCutOffset, value); }
        }

        /// <summary>
        /// Left and right are not among the values passed to the six-argument constructor, so a
        /// duplicated range starts with both at zero.
        /// </summary>
        public double AdditionalLeftCutOffset
        {
            get { return _additionalLeftCutOffset; }
            set { SetProperty(ref _additionalLeftCutOffset, value); }
        }

        public double AdditionalRightCutOffset
        {
            get { return _additionalRightCutOffset; }
            set { SetProperty(ref _additionalRightCutOffset, value); }
        }

        /// <summary>
        /// Stores the clearance without element insulation. In element-dimensions mode the
        /// element's insulation thickness is added on top when the range is applied.
        /// </summary>
        public double CutOffset
        {
            get { return _cutOffset; }
            set { SetProperty(ref _cutOffset, value); }
        }

        public double OpeningDiameterConst
        {
            get
            {
                // Zero means unset. The first read falls back to To and stores it, so later
                // changes to To no longer affect this value.
                if (_openingDiameterConst.IsDoublesEqual(0))
                {
                    // The fallback is written to the field directly, so no change notification is
                    // raised when it is stored.
                    _openingDiameterConst = _to;
                }

                return _openingDiameterConst;
            }
            set { SetProperty(ref _openingDiameterConst, value); }
        }

        public double OpeningWidthConst
        {
            get
            {
                if (_openingWidthConst.IsDoublesEqual(0))
                {
                    _openingWidthConst = _to;
                }
                return _openingWidthConst;
            }
            set { SetProperty(ref _openingWidthConst, value); }
        }

        public double OpeningHeightConst
        {
            get
            {
                if (_openingHeightConst.IsDoublesEqual(0))
                {
                    _openingHeightConst = _to;
                }
                return _openingHeightConst;
            }
            set { SetProperty(ref _openingHeightConst, value); }
        }

        /// <summary>
        /// Parent, used to access information when bind properties in XAML
        /// </summary>
        [XmlIgnore]
        public OffsetsCollectionVM ParentCollection { get; set; }
        #endregion properties

        /// <summary>
        /// XmlSerializer needs this constructor, and it leaves every field at its declared default.
        /// </summary>
        public OffsetsVM() : base()
        {

        }

        /// <summary>
        /// The field is assigned directly, so no change notification is raised. The bounds,
        /// clearances and insulation stay zero.
        /// </summary>
        public OffsetsVM(OpeningShape shape)
        {
            _shape = shape;
        }

        /// <summary>
        /// Insulation and the opening constants stay zero here, so the constants resolve to To on
        /// first read.
        /// </summary>
        public OffsetsVM(OpeningShape shape, double from, double to, double cutOffset, double bottom, double top)
        {
            // Fields are set without SetProperty, so the new item raises no changes. OpeningSizeBy
            // stays at Height.
            _shape = shape;
            _from = from;
            _to = to;
            _additionalBottomCutOffset = bottom;
            _additionalTopCutOffset = top;
            _cutOffset = cutOffset;
        }

        /// <summary>
        /// For example, From 0.5 and To 1 appear as "From - 152.4, To - 304.8".
        /// </summary>
        public override string ToString()
        {
            // Bounds are shown multiplied by 304.8, the number of millimetres in a foot.
            return $"From - {From * 304.8}, To - {To * 304.8}";
        }
    }
}
