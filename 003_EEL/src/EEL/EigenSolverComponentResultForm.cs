/*
 * Shows the results held in the condition taken from the attributes passed to the constructor, and
 * lets the user edit its mode display settings and degree-of-freedom check boxes. On Load,
 * UpdateControlValues fills the eigenvalue and eigenvector grids and copies the condition's
 * settings into the controls. SaveControlValues copies those settings back. Apply saves and then
 * calls ExpireSolution(true) on the attributes' Owner; OK saves and closes without that call.
 * Cancel closes without writing back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EEL
{
    public partial class EigenSolverComponentResultForm : Form
    {
        FEMEigenCondition condition;
        EigenSolverComponentCustomAttributes attributes;

        public EigenSolverComponentResultForm(EigenSolverComponentCustomAttributes attributes)
        {
            this.InitializeComponent();
            this.attributes = attributes;
            this.condition = attributes.Condition;
        }
        
        void UpdateControlValues()
        {
            // Both grid fills read ModesCount entries, so EigenValues needs at least ModesCount
            // items and EigenVectorsValues needs ModesCount times NodeCount, or indexing fails.
            this.UpdateEigenValuesGridViewValues(condition.ModesCount);
            this.UpdateEigenVectorsGridViewValues(condition.ModesCount, condition.NodeCount);
            // Setting NumericUpDown.Value outside the control's Minimum and Maximum throws
            // ArgumentOutOfRangeException, so stored settings must lie in the designer's ranges,
            // such as 0 to 6 for digits.
            this.EigenModesDisplayFactorUpDown.Value = (decimal)condition.eigenModesDisplayFactor;
            this.EigenModesDisplayBaseValueUpDown.Value = (decimal)condition.eigenModesDisplayBaseValue;
            this.EigenModesFontSizeUpDown.Value = (decimal)condition.eigenModesFontSize;
            this.EigenModesDigitsUpDown.Value = (decimal)condition.eigenModesDigits;
            this.FreedomDX.Checked = this.condition.FreedomDX;
            this.FreedomDY.Checked = this.condition.FreedomDY;
            this.FreedomDZ.Checked = this.condition.FreedomDZ;
            this.FreedomRX.Checked = this.condition.FreedomRX;
            this.FreedomRY.Checked = this.condition.FreedomRY;
            this.FreedomRZ.Checked = this.condition.FreedomRZ;
        }
        
        void SaveControlValues()
        {
            condition.eigenModesDisplayFactor = (double)this.EigenModesDisplayFactorUpDown.Value; 
            condition.eigenModesDisplayBaseValue = (double)this.EigenModesDisplayBaseValueUpDown.Value;
            condition.eigenModesFontSize = (double)this.EigenModesFontSizeUpDown.Value;
            condition.eigenModesDigits = (int)this.EigenModesDigitsUpDown.Value; 
            this.condition.FreedomDX = this.FreedomDX.Checked;
            this.condition.FreedomDY = this.FreedomDY.Checked;
            this.condition.FreedomDZ = this.FreedomDZ.Checked;
            this.condition.FreedomRX = this.FreedomRX.Checked;
            this.condition.FreedomRY = this.FreedomRY.Checked;
            this.condition.FreedomRZ = this.FreedomRZ.Checked;
        }
        
        private void UpdateEigenValuesGridViewValues(int modesCount)
        {
            // Clearing first stops a repeated fill from appending duplicate rows; with modesCount
            // 0 the grid stays empty.
            this.eigenValuesGridView.Rows.Clear();
            for (int i = 0; i < modesCount; i++)
            {
                var tableData = new List<string>();
                // Each row has four strings in the grid's column order: the 1-based mode number,
                // then Value1 to Value3 in "#0.000", which rounds to three decimals and keeps a
                // leading zero, so 0.5 shows as 0.500.
                tableData.Add((i + 1).ToString());
                tableData.Add(this.condition.EigenValues[i].Value1.ToString("#0.000")); ;
                tableData.Add(this.condition.EigenValues[i].Value2.ToString("#0.000"));
                tableData.Add(this.condition.EigenValues[i].Value3.ToString("#0.000"));

                this.eigenValuesGridView.Rows.Add(tableData.ToArray());
            }
        }

        private void UpdateEigenVectorsGridViewValues(int modesCount, int nodeCount)
        {
            this.eigenVectorsGridView.Rows.Clear();
            for (int i = 0; i < modesCount; i++)
            {
                for (int j = 0; j < nodeCount; j++)
                {
                    var tableData = new List<string>();
                    tableData.Add((i + 1).ToString());
                    tableData.Add((j + 1).ToString()); 

                    // Vectors are stored mode by mode in one flat sequence, with nodeCount entries
                    // per mode; with nodeCount 10, mode 2 node 3 (i 1, j 2) reads index 12.
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value1.ToString("#0.000"));
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value2.ToString("#0.000"));
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value3.ToString("#0.000"));
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value4.ToString("#0.000"));
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value5.ToString("#0.000"));
                    tableData.Add(this.condition.EigenVectorsValues[i * nodeCount + j].Value6.ToString("#0.000"));
                    this.eigenVectorsGridView.Rows.Add(tableData.ToArray());
                }
            }
        }

        private void AnalysisConditionForm_Load(object sender, EventArgs e)
        {
            this.UpdateControlValues();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            // The save comes first, so the condition already holds the edited values when
            // ExpireSolution(true) is called.
            this.attributes.Owner.ExpireSolution(true);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            this.SaveControlValues();
            this.Hide();
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written back, but values saved by an earlier Apply remain in the
            // condition.
            this.Close();
        }

        private void EigenModesDigitsLabel_Click(object sender, EventArgs e)
        {

        }

        private void eigenValuesGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
