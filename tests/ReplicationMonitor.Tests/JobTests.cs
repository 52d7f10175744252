/*
 * Drives the started ReplicationMonitorForm as a user would, through menu clicks, typing and
 * tree-node context menus, then checks control states, open forms, tree text and the written
 * script and log files. Each read or action on a form goes through app.Run. Sharing the form
 * collection with RuleTests makes xUnit run these tests one at a time on one fixture, so a test
 * that changes the stored licence stores FormFixture.Licence again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// One test a job, through the started form as a user runs it.
/// </summary>
[Collection("form")]
public sealed class JobTests
{
	private readonly FormFixture app;

	public JobTests(FormFixture app)
	{
		this.app = app;
	}

	private bool InputsEnabled(Form form)
	{
		return app.Run(() => app.Field<Button>("buttonCompare", form).Enabled && app.Field<TextBox>("comboBoxSourceServerName", form).Enabled);
	}

	private ConnectionForm KeyForm()
	{
		// Takes the most recently opened key form, or null when none is open, which is how a
		// closed key form is proven.
		return app.Run(() => Application.OpenForms.OfType<ConnectionForm>().LastOrDefault());
	}

	private void EnterKey(ConnectionForm keyForm, string key)
	{
		app.Run(() =>
		{
			// Single throws unless the key form has exactly one text box and one button; the click
			// runs its OK handler, which stores the key and closes the form.
			keyForm.Controls.OfType<TextBox>().Single().Text = key;
			keyForm.Controls.OfType<Button>().Single().PerformClick();
		});
	}

	[Fact]
	public void StartWithoutLicenceDisablesInputsAndOpensKeyForm()
	{
		// Deletes the key that ConnectionForm writes, so the newly started form finds no licence;
		// DeleteSubKeyTree throws if that key is already gone.
		Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(StringLookup.Get(-761135871));
		try
		{
			ReplicationMonitorForm form = app.Start();
			ConnectionForm keyForm = KeyForm();
			Assert.False(InputsEnabled(form));
			Assert.NotNull(keyForm);
			app.Run(() => { keyForm.Close(); form.Close(); });
		}
		finally
		{
			// Runs even when an assertion fails, because later tests read the same registry key.
			FormFixture.StoreLicence(FormFixture.Licence);
		}
	}

	[Fact]
	public void KeyStoredInKeyFormEnablesInputsOnClose()
	{
		// A trial from 2000 is long past its seven days, so calling the form's close handler
		// directly re-runs the check and disables the inputs before the key form is used.
		FormFixture.StoreLicence("2000-01-01,ExtInfinity");
		app.Call("ConnectionForm_FormClosed", null, EventArgs.Empty);
		Assert.False(InputsEnabled(app.Form));

		app.Run(() => app.Field<ToolStripMenuItem>("ConnectSource").PerformClick());
		// Entering the valid licence must close the key form and re-enable the inputs through that
		// same handler.
		EnterKey(KeyForm(), FormFixture.Licence);

		Assert.True(InputsEnabled(app.Form));
		Assert.Null(KeyForm());
	}

	[Fact]
	public void AboutOpens()
	{
		app.Run(() => app.Field<ToolStripMenuItem>("About").PerformClick());
		AboutForm about = app.Run(() => Application.OpenForms.OfType<AboutForm>().Single());
		Assert.True(app.Run(() => about.Visible));
		app.Run(() => about.Close());
	}

	[Fact]
	public void TypingAServerClearsItsLists()
	{
		app.Pick("Source", "SRC", "Shop", "ShopPub");
		// Editing the server must empty both lists that came from the old server; the sum is zero
		// only when both are empty.
		app.Run(() => app.Field<TextBox>("comboBoxSourceServerName").Text = "SR");
		Assert.Equal(0, app.Run(() => app.Field<ComboBox>("comboBoxSourcePublDB").Items.Count + app.Field<ComboBox>("comboBoxSourcePublName").Items.Count));
	}

	[Fact]
	public void DatabaseListShowsOnlyDatabasesWithPublicationsAndPublicationListTheirPublications()
	{
		app.Pick("Source", "SRC", "Shop", "ShopPub");
		Assert.Equal(new object[] { "Shop" }, app.Run(() => app.Field<ComboBox>("comboBoxSourcePublDB").Items.Cast<object>().ToArray()));
		Assert.Equal(new object[] { "ShopPub", "OtherPub" }, app.Run(() => app.Field<ComboBox>("comboBoxSourcePublName").Items.Cast<object>().ToArray()));
	}

	[Fact]
	public void CompareDrawsTheTree()
	{
		TreeNode root = app.Compare();
		// Flattens each summary to "summary: group items; group items", so the whole tree's text
		// and order are checked in one assertion.
		string[] tree = app.Run(() => root.Nodes.Cast<TreeNode>().Select(summary => summary.Text + ": "
			+ string.Join("; ", summary.Nodes.Cast<TreeNode>().Select(g => g.Text + " " + string.Join(",", g.Nodes.Cast<TreeNode>().Select(i => i.Text))))).ToArray());
		Assert.Equal(new[]
		{
			"-7611452003-7611451662-761145175: -7611451392-761145175 Stock,O'Hara; -7611453051-761145175 Extra; -7611449601-761145175 Items",
			"-7611448433-7611451663-761145175: -7611450593-761145175 S2,S5,S4; -7611451391-761145175 S2; -7611453051-761145175 S4; -7611449601-761145175 S1"
		}, tree);
	}

	[Theory]
	[InlineData(new int[0], 0, "SRC", "exec sp_addpublication @publication = N'ShopPub'|exec sp_addarticle @publication = N'ShopPub', @article = N'Items'|exec sp_addarticle @publication = N'ShopPub', @article = N'Stock'|exec sp_addarticle @publication = N'ShopPub', @article = N'O''Hara'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S1', @destination_db = N'Copy'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S2', @destination_db = N'Copy'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S5', @destination_db = N'Copy'")]
	[InlineData(new int[0], 1, "TGT", "exec sp_addpublication @publication = N'ShopPub'|exec sp_addarticle @publication = N'ShopPub', @article = N'Items'|exec sp_addarticle @publication = N'ShopPub', @article = N'Extra'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S1', @destination_db = N'Copy2'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S4', @destination_db = N'Copy'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S5', @destination_db = N'Copy'")]
	[InlineData(new[] { 0 }, 1, "TGT", "exec sp_addarticle @publication = N'ShopPub', @article = N'Items'|-- pull subscription Pull2 in database Copy2: run at the subscriber|exec sp_reinitpullsubscription @publisher = N'TGT', @publisher_db = N'Shop', @publication = N'ShopPub'|exec sp_addarticle @publication = N'ShopPub', @article = N'Extra'|-- pull subscription Pull2 in database Copy2: run at the subscriber|exec sp_reinitpullsubscription @publisher = N'TGT', @publisher_db = N'Shop', @publication = N'ShopPub'")]
	[InlineData(new[] { 1 }, 0, "SRC", "exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S1'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S2'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S5'")]
	[InlineData(new[] { 1, 0 }, 1, "TGT", "exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S5'|exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S4'")]
	public void ScriptFromTheRootASummaryOrTheUnmatchedGroup(int[] path, int side, string server, string script)
	{
		// An empty path is the root; side picks the source (0) or target (1) entry. Example: the
		// unmatched group S2, S5, S4 scripted for the target keeps S5 and S4, the target's
		// subscribers.
		TreeNode node = path.Aggregate(app.Compare(), (n, i) => app.Run(() => n.Nodes[i]));
		Assert.Equal(script.Split('|'), app.Script(node, n => n.ContextMenu.MenuItems[0].MenuItems[side], server + "_Shop_ShopPub.sql"));
	}

	[Theory]
	[InlineData(new[] { 0, 0 }, "SRC", "exec sp_addarticle @publication = N'ShopPub', @article = N'Stock'|-- pull subscription Pull1 in database Copy: run at the subscriber|exec sp_reinitpullsubscription @publisher = N'src', @publisher_db = N'shop', @publication = N'SHOPPUB'|exec sp_addarticle @publication = N'ShopPub', @article = N'O''Hara'|-- pull subscription Pull1 in database Copy: run at the subscriber|exec sp_reinitpullsubscription @publisher = N'src', @publisher_db = N'shop', @publication = N'SHOPPUB'")]
	[InlineData(new[] { 1, 2, 0 }, "TGT", "exec sp_addsubscription @publication = N'ShopPub', @subscriber = N'S4'")]
	public void ScriptAGroupOrAnItem(int[] path, string server, string script)
	{
		TreeNode node = path.Aggregate(app.Compare(), (n, i) => app.Run(() => n.Nodes[i]));
		// Here entry 0 scripts directly for the side the group or item belongs to. Pull1's
		// publisher names go into the script as stored, in their own case.
		Assert.Equal(script.Split('|'), app.Script(node, n => n.ContextMenu.MenuItems[0], server + "_Shop_ShopPub.sql"));
	}

	[Fact]
	public void RemovedUnmatchedSubscriberIsLeftOutOfTheNextScript()
	{
		TreeNode root = app.Compare();
		TreeNode s2 = app.Run(() => root.Nodes[1].Nodes[0].Nodes[0]);
		// Entry 1 on S2 in the unmatched group removes it from the manager's lists, so the next
		// source subscriber script leaves S2 out but keeps S1.
		app.Script(s2, n => n.ContextMenu.MenuItems[1], "SRC_Shop_ShopPub.sql");
		string[] script = app.Script(app.Run(() => root.Nodes[1]), n => n.ContextMenu.MenuItems[0].MenuItems[0], "SRC_Shop_ShopPub.sql");
		Assert.DoesNotContain(script, line => line.Contains("N'S2'"));
		Assert.Contains(script, line => line.Contains("N'S1'"));
	}

	[Fact]
	public void FailingHandlerWritesTheLog()
	{
		string log = StringLookup.Get(-761135501);
		// Deleting first lets Single count only this run's line, since the logger appends;
		// File.Delete ignores a missing file.
		File.Delete(log);
		app.Run(() => app.Field<TreeView>("treeViewCombineResults").SelectedNode = null);
		// With no node selected, the copy handler fails, and the failure must reach the log
		// instead of the test.
		app.Run(() => app.Field<MenuItem>("CopyAllSource").PerformClick());
		Assert.Single(File.ReadAllLines(log));
	}
}
