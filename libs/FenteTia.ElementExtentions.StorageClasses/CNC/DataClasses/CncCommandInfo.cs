/*
 * Holds the data for one CNC command: the command itself, its code text, a dimension measured from
 * the start or end, a length and a tolerance. Values come either from the five-argument
 * constructor or from the properties afterwards.
 */
using System.ComponentModel;

namespace FenteTia.ElementExtentions.StorageClasses.CNC.DataClasses
{
    public class CncCommandInfo : INotifyPropertyChanged
    {
        #region Private fields

        private string commandCode = "";
        private CncCommand command;
        private double commandLength;
        private double dimensionFromStartEnd;
        private double commandTolerance;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the three doubles at zero and Command at its type's default, for callers that
        /// fill the properties one by one.
        /// </summary>
        public CncCommandInfo()
        {

        }

        /// <summary>
        /// Arguments run command, code, dimension, length, tolerance; dimension and length are both
        /// doubles, so swapping them still compiles.
        /// </summary>
        public CncCommandInfo(CncCommand command , string commandCode  ,double dimensionFromStartEnd ,double commandLength,double commandTolerance)
        {
            this.command = command;
            this.commandCode = commandCode;
            this.dimensionFromStartEnd = dimensionFromStartEnd;
            this.commandLength = commandLength;
            this.commandTolerance = commandTolerance;
        }

        #endregion

        #region Properies
        /// <summary>
        /// Each property reads and writes its field directly, with no range checks on values such
        /// as negative lengths or tolerances.
        /// </summary>
        public CncCommand Command { get => command; set => command = value; }
        public string CommandCode { get => commandCode; set => commandCode = value; }
        public double DimensionFromStartEnd { get => dimensionFromStartEnd; set => dimensionFromStartEnd = value; }
        public double CommandTolerance { get => commandTolerance; set => commandTolerance = value; }
        public double CommandLength { get => commandLength; set => commandLength = value; }
        #endregion
        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Member required by INotifyPropertyChanged, which binding clients subscribe to.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
