/*
 * A fixed-border dialog, centred on the screen, whose one auto-sized label shows the product name
 * and version.
 */
using System.Windows.Forms;

/// <summary>
/// Shows the program's name and version.
/// </summary>
public sealed class AboutForm : Form
{
	public AboutForm()
	{
		Label labelProduct = new Label();
		labelProduct.AutoSize = true;
		labelProduct.Location = new System.Drawing.Point(20, 20);
		// Both values come from the assembly's product and version attributes.
		labelProduct.Text = Application.ProductName + " " + Application.ProductVersion;
		this.Controls.Add(labelProduct);
		this.AutoSize = true;
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.StartPosition = FormStartPosition.CenterScreen;
	}
}
