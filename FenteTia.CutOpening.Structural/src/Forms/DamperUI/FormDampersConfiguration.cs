/*
 * A dialog that hosts a data grid control where each row's element can be paired with mapping
 * entries held in extra columns. On OK, those pairs are gathered and written into the project
 * document inside a transaction. Cancel closes the dialog without writing. The window's position,
 * size and splitter distance are kept in static fields, so the next instance reopens where the
 * last one closed. When shown, the dialog disables the controller's commands and colours the grid
 * cells.
 */
using FenteTia.CutOpening.Structural.Forms.Controllers;
using FenteTia.CutOpening.Structural.Persistance.DampersMapping;
using FenteTia.ElementExtentions;
using FenteTia.Revit.Extentions.BIDGUI.Interfaces;
using FenteTia.Revit.Extentions.BIDGUI.Utils;
using FenteTia.Revit.Extentions.Utilities;
using FenteTia.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenteTia.CutOpening.Structural.Forms.DamperUI
{
    public class FormDampersConfiguration : Form, IF1Help
    {
        /// <summary>
        /// These static fields are shared by every instance and keep their values for the life of
        /// the process, after each form is closed.
        /// </summary>
        static int _locationX;
        static int _locationY;
        public static int height;
        public static int width;
        static int _splitterDistance;

        private IContainer components;
        public UcBidDataDampersConfiguration bidData;

        public FormDampersConfiguration()
        {
            InitializeComponent();
            // Only the Cancel handler is subscribed here, and only when the form is not in the
            // designer.
            if (!DesignMode)
                this.bidData.CancelClick += bidData_CancelClick;
        }
        /// <summary>
        /// Transfer table columns and holders to mapping class and save it into the document
        /// </summary>
        /// <param name="sender">The Ok button</param>
        /// <param name="e">Nothing</param>
        public void bidData_OkClick(object sender, EventArgs e)
        {
            try
            {
                // Writing needs at least one row and one mapping column; otherwise the dialog
                // returns Cancel and nothing is saved.
                if (bidData.BidDataHolder != null &&
                   bidData.BidDataHolder.DT != null && bidData.BidDataHolder.DT.Rows != null &&
                   bidData.BidDataHolder.DT.Rows.Count > 0 &&
                   bidData.MappingColumnsData != null && bidData.MappingColumnsData.Count > 0)
                {
                    List<MappingElementInfo> mappingWeldList = new List<MappingElementInfo>();
                    foreach (DataRow dataRow in bidData.BidDataHolder.DT.Rows)
                    {
                        // Created on first need, so a row with no mapping cell keeps null and is
                        // left out of the saved list.
                        List<MappingElementInfo> extensionMappingWeldList = null;
                        foreach (var mapCol in bidData.MappingColumnsData)
                        {
                            // A mapping column missing from the table is skipped, and so is a cell
                            // that does not hold a MappingElementInfo (for example an empty cell).
                            if (bidData.BidDataHolder.DT.Columns.Contains(mapCol.AdditionalColumn.ColumnName))
                            {
                                var dataRowMapping = dataRow[mapCol.AdditionalColumn.ColumnName] as MappingElementInfo;
                                if (dataRowMapping != null)
                                {
                                    if (extensionMappingWeldList == null)
                                        extensionMappingWeldList = new List<MappingElementInfo>();
                                    // Sets the column name on the object stored in the cell
                                    // itself, so the saved entry records which column it came
                                    // from.
                                    dataRowMapping.MappingColumnName = mapCol.AdditionalColumn.ColumnName;
                                    extensionMappingWeldList.Add(dataRowMapping);
                                }
                            }
                        }
                        // For example, a row with two mapping columns, only one of which holds an
                        // entry, gives a one-item list; that list becomes mappedTo on a new info
                        // built from the row's own element.
                        var baseInfo = BidDataUtils.GetElementInfoFromDataGridRow(dataRow, null, false);
                        if (extensionMappingWeldList != null && baseInfo != null)
                        {
                            var mappingInfo = MappingElementInfo.CreateMappingElementInfo(baseInfo);
                            if (mappingInfo != null)
                            {
                                mappingInfo.mappedTo = extensionMappingWeldList;
                                mappingWeldList.Add(mappingInfo);
                            }
                        }
                    }
                    // The dialog's title text is used as the transaction name, and the mapping is
                    // written between start and commit.
                    bidData.BidDataHolder.DocumentHolder.StartTransaction(Text, null, null);
                    MappingInfo mappingInfo1 = new MappingInfo(mappingWeldList);
                    MappingPersistance.WriteElementPairCollectionForDocument(bidData.DocumentHolder.CurrentProjectDocument, mappingInfo1);
                    bidData.BidDataHolder.DocumentHolder.CommitTransaction(false, false);
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch
            {
                // An exception at any step, including the write, ends with Cancel.
                DialogResult = DialogResult.Cancel;
            }
            // Reached on every path, so the dialog always closes after OK.
            this.Close();
        }
        public void bidData_CancelClick(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }
        private void FormDampersConfiguration_Load(object sender, EventArgs e)
        {
            SetPosition();
        }
        private void FormDampersConfiguration_FormClosing(object sender, FormClosingEventArgs e)
        {
            SavePosition();
        }

        private void SavePosition()
        {
            _locationX = Location.X;
            _locationY = Location.Y;
            height = this.Height;
            width = this.Width;
            try
            {
                // If reading the splitter fails, the previously saved distance is kept.
                _splitterDistance = bidData.splitContainerTreeAndDataGridView.SplitterDistance;
            }
            catch { }
        }

        private void SetPosition()
        {
            // Zero means no position was saved yet. A window that was closed exactly at x = 0 is
            // therefore placed at (100, 100) with the designer size.
            if (_locationX != 0)
            {
                Location = new System.Drawing.Point(_locationX, _locationY);
                this.Size = new Size(width, height);
                try
                {
                    bidData.splitContainerTreeAndDataGridView.SplitterDistance = _splitterDistance;
                }
                catch { }
            }
            else
            {
                Location = new System.Drawing.Point(100, 100);
            }
        }
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
        /// <summary>
        /// Each step has its own try, so a failure in one does not stop the next; ColorCells is not
        /// guarded.
        /// </summary>
        protected virtual void FormDampersConfiguration_Shown(object sender, EventArgs e)
        {
            try
            {
                if (bidData.CommandsController != null)
                    bidData.CommandsController.EnableAllCommands(false);
            }
            catch { }
            try
            {
                if (bidData._elementViewControl != null)
                    bidData._elementViewControl.SelectElementsInProject(false);
            }
            catch { }
            bidData.ColorCells();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form disposes its child
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// StartPosition is Manual, so the Location that SetPosition assigns during Load is
        /// honoured instead of being recomputed by Windows Forms.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDampersConfiguration));
            this.bidData = new UcBidDataDampersConfiguration();
            this.SuspendLayout();
            // 
            // bidData
            // 
            this.bidData.AllowMultiCategory = true;
            this.bidData.Dock = DockStyle.Fill;
            this.bidData.DocumentHolder = (DocumentContainer)null;
            this.bidData.GroupFields = (List<string>)null;
            this.bidData.ITreeViewController = (ITreeViewController)null;
            this.bidData.Location = new System.Drawing.Point(6, 6);
            this.bidData.MappingColumnsData = null;
            this.bidData.Margin = new Padding(15);
            this.bidData.Name = "bidData";
            this.bidData.Size = new Size(1052, 340);
            this.bidData.TabIndex = 0;
            this.bidData.TreeRows = (Dictionary<TreeNode, List<DataRow>>)null;
            this.bidData.TreeViewRootName = (string)null;
            // 
            // FormDampersConfiguration
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1064, 352);
            this.Controls.Add(this.bidData);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Location = new System.Drawing.Point(100, 100);
            this.MinimumSize = new Size(603, 184);
            this.Name = "FormDampersConfiguration";
            this.Padding = new Padding(6);
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Insert/Modify Openings";
            this.FormClosing += new FormClosingEventHandler(this.FormDampersConfiguration_FormClosing);
            this.Load += new EventHandler(this.FormDampersConfiguration_Load);
            this.Shown += new EventHandler(this.FormDampersConfiguration_Shown);
            this.ResumeLayout(false);
        }
    }
}
