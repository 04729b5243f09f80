/*
 * Keeps one persisted setting, Reversed, and saves or loads the whole object as XML under a fixed
 * file name through ApplicationData. GetLastSettings wraps DeSerialize so callers get an instance
 * in every case: the saved copy when loading works, or else a new one with Reversed true.
 */
using FenteTia.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;

namespace FenteTia.CutOpening.Structural.Persistance
{
    public class InsertDampersLastTreeViewController
    {
        #region fields
        /// <summary>
        /// Starts true, which is also the value GetLastSettings hands back when nothing could be
        /// loaded.
        /// </summary>
        private bool _reversed = true;
        #endregion

        public static string _configFileName = "DTreeView.xml";

        public bool Reversed { get => _reversed; set => _reversed = value; }
  
        public void Serialize()
        {
            try
            {
                // Any exception while writing is discarded, so callers get no signal that saving
                // failed.
                ApplicationData.SerializeXml(this, _configFileName);
            }
            catch {} 
        }

        public static InsertDampersLastTreeViewController GetLastSettings()
        {
            var settings = DeSerialize();
            if (settings == null)
                settings = new InsertDampersLastTreeViewController();
            return settings;
        }

        public static InsertDampersLastTreeViewController DeSerialize()
        {
            try
            {
                // The as cast gives null if the stored content is not this type, and a thrown
                // exception also ends as null below.
                return ApplicationData.DeserializeXml(typeof(InsertDampersLastTreeViewController), _configFileName) as InsertDampersLastTreeViewController;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
