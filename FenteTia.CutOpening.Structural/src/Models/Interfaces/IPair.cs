/*
 * A pair identified by a string GUID and a numeric Id, holding an inserted point and a calculated
 * one, and comparable with other pairs.
 */
using FenteTia.ElementUtils.StorageClasses;

using System;

namespace FenteTia.CutOpening.Structural.Models.Interfaces {
    public interface IPair :IEquatable<IPair>
    {
        public string GUID { get; set; }

        public long Id { get; set; }


        public XYZPoint InsertedPoint { get; set; }

        /// <summary>
        /// CalculatedInsertPoint represents center of the CuttingElement
        /// </summary>
        public XYZPoint CalculatedInsertPoint { get; set; }

    }
}
