/*
 * Reads each AdType's Name and Style, shows the names as a checklist in a modal dialog, and copies
 * the Styles of the checked rows into a static list when it closes.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataAccessServices;

namespace TVAMS.PresentationServices.Forms.OtherFrms
{
    /// <summary>
    /// Lets the user pick the ad types that a report covers; Styles holds the Style of each type left
    /// checked when the dialog closed.
    /// </summary>
    public class TVCTypesChoosenFrm : Form
    {
        /// <summary>
        /// Shared result that each Display call replaces; it is empty when nothing is checked.
        /// </summary>
        public static IList<string> Styles = new List<string>();

        private readonly CheckedListBox adTypesList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly DataTable adTypes;

        public TVCTypesChoosenFrm()
        {
            DataSet dataSet;
            DBAccess.CreateInstance().ExecuteQuery("SELECT Name, Style FROM AdType ORDER BY Style, Name", out dataSet);
            adTypes = dataSet.Tables[0];
            // Items follow adTypes' row order, so a checked index is also a row index, which
            // Display relies on.
            foreach (DataRow row in adTypes.Rows) adTypesList.Items.Add(row["Name"]);
            Button okButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(adTypesList);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }

        public static void Display()
        {
            using (TVCTypesChoosenFrm form = new TVCTypesChoosenFrm())
            {
                form.ShowDialog();
                // Read after ShowDialog returns, whatever the dialog result, and before the form
                // is disposed.
                Styles = form.adTypesList.CheckedIndices.Cast<int>()
                    .Select(i => form.adTypes.Rows[i]["Style"].ToString()).ToList();
            }
        }
    }
}
