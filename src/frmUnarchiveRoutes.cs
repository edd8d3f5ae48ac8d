/*
 * Shows a form whose only control is a Close button; clicking it closes the form, and nothing else
 * happens.
 */
using System;
using System.Windows.Forms;

namespace PriteTra
{
	/// <summary>
	/// Summary description for frmUnarchiveRoutes.
	/// </summary>
	public partial class frmUnarchiveRoutes : System.Windows.Forms.Form
	{
		public frmUnarchiveRoutes()
		{
			InitializeComponent();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
            Close();
		}
	}
}
