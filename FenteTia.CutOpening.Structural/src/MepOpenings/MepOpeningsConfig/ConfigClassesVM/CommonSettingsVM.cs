/*
 * Holds one element category's opening settings as a bindable view model that XmlSerializer also
 * reads and writes, and applies those settings to element pairs. CheckDimensions returns false
 * when a pair's relevant dimension falls below the configured minimum for its shape, and a minimum
 * of zero turns that check off. AssignMarkingAndElevationParameters copies the mark text and the
 * elevation calculation system for the pair's current shape onto the pair.
 */
using System.Xml.Serialization;
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.CutOpening.Structural.Models;
using FenteTia.CutOpening.Structural.Models.Pair;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    /// <summary>
    /// The XmlType name sets the serialized element name; properties without XmlElement, such as
    /// the marks and elevation systems, are written under their own property names.
    /// </summary>
    [XmlType( "CommonSettings" )]
    public class CommonSettingsVM : BindableBase
    {
        #region Fields

        private bool _showNotificationCircle;
        /// <summary>
        /// These initializer defaults stay in place when a loaded XML file lacks the matching
        /// element, because XmlSerializer only overwrites elements it finds.
        /// </summary>
        private RecDimmensionPriority _recDimPriority = RecDimmensionPriority.HeightWidth;
        private RoundDimmensionPriority _roundDimPriority = RoundDimmensionPriority.Diameter;
        private ElementCategory _elementCat;

        /// <summary>
        /// A value of zero, within IsDoublesEqual tolerance, means no minimum, and
        /// IsDimmensionValid then skips the check for that shape.
        /// </summary>
        private double _minWidthHeight;
        private string _markRectangle;
        private double _minDiameter;
        private string _markRound;

        private CalculationSystem _elevationCalculationSystem = CalculationSystem.HExtAbove;
        private CalculationSystem _elevationRoundCalculationSystem = CalculationSystem.HExtAbove;

        #endregion

        #region Properties

        /// <summary>
        /// This is UI-only state and is never written to or read from the configuration file.
        /// </summary>
        [XmlIgnore]
        public bool ShowNotificationCircle
        {
            get { return _showNotificationCircle; }
            set { SetProperty( ref _showNotificationCircle, value ); }
        }

        /// <summary>
        /// The setter assigns the field directly instead of calling SetProperty, so changing
        /// ElementCat raises no property-changed notification.
        /// </summary>
        [XmlElement( "ElementType" )]
        public ElementCategory ElementCat
        {
            get { return _elementCat; }
            set { _elementCat = value; }
        }

        [XmlElement( "RectangleDimmensionPriority" )]
        public RecDimmensionPriority RectanleDimPriority
        {
            get { return _recDimPriority; }
            set { SetProperty( ref _recDimPriority, value ); }
        }

        [XmlElement( "MinimumWidthHeight" )]
        public double MinWidthHeight
        {
            get { return _minWidthHeight; }
            set { SetProperty( ref _minWidthHeight, value ); }
        }

        public string MarkRectangle
        {
            get { return _markRectangle; }
            set { SetProperty( ref _markRectangle, value ); }
        }

        [XmlElement( "RoundDimmensionPriority" )]
        public RoundDimmensionPriority RoundDimPriority
        {
            get { return _roundDimPriority; }
            set { SetProperty( ref _roundDimPriority, value ); }
        }

        [XmlElement( "MinimumDiameter" )]
        public double MinDiameter
        {
            get { return _minDiameter; }
            set { SetProperty( ref _minDiameter, value ); }
        }

        public string MarkRound
        {
            get { return _markRound; }
            set { SetProperty( ref _markRound, value ); }
        }

        public CalculationSystem ElevationCalculationSystem
        {
            get { return _elevationCalculationSystem; }
            set { SetProperty( ref _elevationCalculationSystem, value ); }
        }

        public CalculationSystem ElevationRoundCalculationSystem
        {
            get { return _elevationRoundCalculationSystem; }
            set { SetProperty( ref _elevationRoundCalculationSystem, value ); }
        }

        #endregion

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances during
        /// deserialization.
        /// </summary>
        public CommonSettingsVM()
        {

        }

        public CommonSettingsVM( ElementCategory elementCat )
        {
            _elementCat = elementCat;
        }

        /// <summary>
        /// Returns true when the pair passes the minimum-size rules for its shape.
        /// </summary>
        public bool CheckDimensions( ElementPair cutElement )
        {
            return IsDimmensionValid( cutElement );
        }

        /// <summary>
        /// Any exception thrown while reading the pair, including a null pair or null Dimentions,
        /// is swallowed and the pair counts as valid.
        /// </summary>
        private bool IsDimmensionValid( ElementPair cutElement )
        {
            try
            {
                // This uses ElementForm, so any shape other than Rectangle is checked against the
                // round rules.
                if ( cutElement.ElementForm == OpeningShape.Rectangle )
                {
                    if ( !MinWidthHeight.IsDoublesEqual( 0 ) )
                    {
                        switch ( RectanleDimPriority )
                        {
                            case RecDimmensionPriority.Height:
                                {
                                    if ( cutElement.Dimentions.HeightOrOuterDiameter < MinWidthHeight )
                                        return false;
                                    break;
                                }
                            case RecDimmensionPriority.Width:
                                {
                                    if ( cutElement.Dimentions.WidthOrInnerDiameter < MinWidthHeight )
                                        return false;
                                    break;
                                }
                            // Example: with MinWidthHeight 0.5, a pair with height 0.6 and width
                            // 0.4 is rejected because its width alone is below the minimum.
                            case RecDimmensionPriority.HeightWidth:
                                {
                                    if ( cutElement.Dimentions.HeightOrOuterDiameter < MinWidthHeight || cutElement.Dimentions.WidthOrInnerDiameter < MinWidthHeight )
                                        return false;
                                    break;
                                }
                        }
                    }
                }
                else
                {
                    // Only the Diameter priority is checked here; any other
                    // RoundDimmensionPriority value leaves the pair valid.
                    if ( !MinDiameter.IsDoublesEqual( 0 ) )
                    {
                        switch ( RoundDimPriority )
                        {
                            case RoundDimmensionPriority.Diameter:
                                {
                                    // For round pairs, the diameter is read from
                                    // HeightOrOuterDiameter.
                                    if ( cutElement.Dimentions.HeightOrOuterDiameter < MinDiameter )
                                        return false;
                                    break;
                                }
                        }
                    }
                }
            }
            catch
            {

            }
            // Reached when no rule rejected the pair, or after an exception was swallowed.
            return true;
        }

        /// <summary>
        /// Shape is taken from CurrentElementForm, not ElementForm. A null pair, or a shape other
        /// than Round or Rectangle, leaves the pair unchanged.
        /// </summary>
        public void AssignMarkingAndElevationParameters( ElementPair cutElement )
        {
            if ( cutElement != null )
            {
                switch ( cutElement.CurrentElementForm )
                {
                    case OpeningShape.Round:
                        cutElement.MarkingValue = MarkRound;
                        cutElement.ElevationSystem = ElevationRoundCalculationSystem;
                        break;
                    case OpeningShape.Rectangle:
                        cutElement.MarkingValue = MarkRectangle;
                        cutElement.ElevationSystem = ElevationCalculationSystem;
                        break;
                }
            }
        }
    }
}
