/*
 * Hosts a UcBidDataCO control that fills the form, and closes with a Cancel result when that
 * control raises CancelClick. Position, size and splitter distance are kept in static fields, so
 * they carry over from one instance to the next in the same process. Geometry is restored on Load
 * and saved on FormClosing. On Shown, the control's commands are disabled, element selection in
 * the project is switched off and cells are colored.
 */
using FenteTia.CollectionExtensions;
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.OpeningJoining.Chain;
using FenteTia.Revit.Extentions.Common.Forms;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using FenteTia.Wpf.Extensions;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.OpeningInterferenceReader
{
    public partial class FormInsertModifyOpenings : Form, IF1Help
    {
        private UCSelectedFile _ucFileSelection;
        private UCSelectedFamily _ucFamilySelectionSelection;

        /// <summary>
        /// Processor chains received by the constructor and kept for the form's lifetime.
        /// </summary>
        IOpeningProcessorChain  _autoOpeningJoiner;
        IOpeningProcessorChain  _openingsJoiner;
        IOpeningProcessorChain  _openingsUnjoiner;

        /// <summary>
        /// Static, so every instance shares them; an X of 0 counts as nothing saved yet.
        /// </summary>
        private static int _locationX = 0;
        private static int _locationY = 0;

        public static int height = 0;

        public static int width = 0;
        private static int _splitterDistance;
        public FormInsertModifyOpenings(IOpeningProcessorChain autoOpeningJoiner, IOpeningProcessorChain openingsJoiner, IOpeningProcessorChain openingsUnjoiner)
        {
            InitializeComponent();
            // Subscribes only at runtime, so the designer does not wire the handler.
            if (!this.DesignMode)
            {
                this.bidData.CancelClick += new System.EventHandler(bidData_CancelClick);
                
               
            }

           
            this._autoOpeningJoiner = autoOpeningJoiner;
            this._openingsJoiner=openingsJoiner;
            this._openingsUnjoiner=openingsUnjoiner;

        }



        public virtual void buttonAgreeAndProceed_Click(object sender, EventArgs e)
        {


          

        }
        public virtual void buttonUndoAndProceed_Click(object sender, EventArgs e)
        {
           

        }
        public void JoinOpenings_Click(object sender, System.EventArgs e)
        {
        }
        public void UnjointOpenings_Click(object sender, System.EventArgs e)
        {
        }
        public void bidData_CancelClick(object sender, EventArgs e)
        {
         

            // Setting DialogResult before Close lets a ShowDialog caller read Cancel.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        private void FormInsertModifyOpenings_Load(object sender, EventArgs e)
        {
            SetPosition();
        }
        private void FormInsertModifyOpenings_FormClosing(object sender, FormClosingEventArgs e)
        {
            SavePosition();

        }
        private void SavePosition()
        {
            // Runs on FormClosing; SetPosition reads these values when the next instance loads.
            _locationX = Location.X;
            _locationY = Location.Y;
            FormInsertModifyOpenings.height = this.Height;
            FormInsertModifyOpenings.width = this.Width;

            // A failure reading the splitter is ignored so closing continues, and the previously
            // saved distance stays.
            try
            {
                _splitterDistance = this.bidData.splitContainerTreeAndDataGridView.SplitterDistance;
            }
            catch
            {

            }

        }
        private void SetPosition()
        {
            // A form last saved at exactly X=0 fails this check and opens at (100,100) with its
            // designer size.
            if (_locationX != 0)
            {
                this.Location = new Point(_locationX, _locationY);
                this.Size = new Size(width, height);
                try
                {
                    // Applied after the size so the distance fits the restored layout.
                    this.bidData.splitContainerTreeAndDataGridView.SplitterDistance = _splitterDistance;
                }
                catch
                {

                }
            }
            else
            {
                this.Location = new Point(100, 100);
            }
        }

        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }

        protected virtual void FormHtmlReader_Shown(object sender, EventArgs e)
        {
            // Each step has its own try so a failure in one still lets the next run; ColorCells is
            // outside them, so its exceptions propagate.
            try
            {
                if (this.bidData.CommandsController != null)
                {
                    this.bidData.CommandsController.EnableAllCommands(false);
                }
            }
            catch
            {

            }
            try
            {
                if (this.bidData._elementViewControl != null)
                {
                    this.bidData._elementViewControl.SelectElementsInProject(false);
                }
            }
            catch
            {

            }

            bidData.ColorCells();
        }
    }
}
