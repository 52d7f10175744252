using System;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Takes a licence key and stores it where ReplicationMonitorForm's check reads it. The main form
/// re-runs its check when this form closes.
/// </summary>
public sealed class ConnectionForm : Form
{
	private TextBox textBoxKey;
	private Button buttonOK;

	public ConnectionForm()
	{
		textBoxKey = new TextBox();
		textBoxKey.Location = new System.Drawing.Point(12, 12);
		textBoxKey.Size = new System.Drawing.Size(276, 20);
		buttonOK = new Button();
		buttonOK.Location = new System.Drawing.Point(213, 40);
		buttonOK.Text = "OK";
		buttonOK.Click += new EventHandler(buttonOK_Click);
		this.Controls.Add(textBoxKey);
		this.Controls.Add(buttonOK);
		this.AcceptButton = buttonOK;
		this.ClientSize = new System.Drawing.Size(300, 75);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.StartPosition = FormStartPosition.CenterScreen;
	}

	private void buttonOK_Click(object sender, EventArgs e)
	{
		RegistryStore reg = new RegistryStore(Registry.LocalMachine, StringLookup.Get(-761135871), StringLookup.Get(-761135789));
		reg.SetRegKeys(textBoxKey.Text);
		this.Close();
	}
}
