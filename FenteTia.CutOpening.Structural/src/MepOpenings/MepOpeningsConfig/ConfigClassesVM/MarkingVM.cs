/*
 * Holds one bindable marking rule: a mark text tied to an opening shape and a minimum width and
 * height, saved as Marking in XML with the selection state left out. The full constructor sets the
 * fields directly without change notices. The parameterless one, which XmlSerializer needs, keeps
 * shape Combined and zero minimums.
 */
using FenteTia.CutOpening.Domain.Enums;
using FenteTia.Utilities;
using FenteTia.Wpf.Extensions.Base;
using System.Xml.Serialization;

namespace FenteTia.CutOpening.Structural.MepOpenings.MepOpeningsConfig.ConfigClassesVM
{
    [XmlType("Marking")]
    public class MarkingVM : BindableBase
    {
        private OpeningShape _shape = OpeningShape.Combined;
        private double _minWidth;
        private double _minHeight;
        /// <summary>
        /// Stays null until it is set, because neither constructor path gives it a default when no
        /// value is passed.
        /// </summary>
        private string _mark;

        #region Properties
        [XmlIgnore]
        public bool IsSelected { get; set; }
        
        public OpeningShape Shape
        {
            get => _shape;
            set => SetProperty(ref _shape, value);
        }

        public double MinWidth
        {
            get => _minWidth;
            set => SetProperty(ref _minWidth, value);
        }

        public double MinHeight
        {
            get => _minHeight;
            set => SetProperty(ref _minHeight, value);
        }

        public string Mark
        {
            get => _mark;
            set => SetProperty(ref _mark, value);
        }
        #endregion

        #region Constructors

        public MarkingVM()
        {
        }

        public MarkingVM(OpeningShape shape, double minWidth, double minHeight, string mark)
        {
            _shape = shape;
            _minWidth = minWidth;
            _minHeight = minHeight;
            _mark = mark;
        }

        #endregion
    }
}
