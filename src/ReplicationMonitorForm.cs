/*
 * Compares two SQL Server transactional publications, a source and a target, and lets the user
 * script or remove the differences from a tree of results. The user types each server name, then
 * opens the database list, which offers databases that have publications, and then the publication
 * list. Choosing a publication stores the server, database and publication in a shared
 * ReplicationManager. Compare runs the manager's article and subscriber comparisons, and its
 * worker's completion handler rebuilds the tree. Right-clicking a node selects it and opens a
 * context menu whose handlers branch on the node's Tag to choose what goes to ScriptExecutor. The
 * input controls stay disabled unless a term string read from the registry allows them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Replication;
using Microsoft.Win32;
using System.Windows;

public sealed class ReplicationMonitorForm : Form
{
	#region Fields

	/// <summary>
	/// Log name passed to every ErrorLogger.WriteToLog call in this form.
	/// </summary>
	private string LogName;

	/// <summary>
	/// Holds the selected source and target server, database and publication, plus the comparison
	/// results. The selection handlers fill it, CompareResults reads the results, and the copy and
	/// delete handlers read both back.
	/// </summary>
	private ReplicationManager comPubServer;

	/// <summary>
	/// Three icons used by the results tree: index 0 for the root and summary nodes, 1 for category
	/// nodes and 2 for leaf nodes.
	/// </summary>
	private ImageList treeViewImageList;
	/// <summary>
	/// Registry store opened under LocalMachine in the Load handler; CheckRegistryForKey reads the
	/// term string from it.
	/// </summary>
	private RegistryStore reg;

	/// <summary>
	/// Context menu for unmatched-subscriber leaf nodes. It holds a copy submenu with source and
	/// target entries, plus a delete entry.
	/// </summary>
	private ContextMenu DeleteSingleArticle;
	private MenuItem DelSingleArtMenu;
	private MenuItem CopyScriptsMenu;
	private MenuItem CopySourceMenu;
	private MenuItem CopyTargetMenu;

	/// <summary>
	/// Context menu for the root, the two summary nodes and the unmatched-subscriber category. It
	/// holds only the copy submenu with source and target entries.
	/// </summary>
	private ContextMenu CompareAll;
	private MenuItem CopyAll;
	private MenuItem CopyAllSource;
	private MenuItem CopyAllTarget;

	/// <summary>
	/// Single-entry context menu for the other category and leaf nodes; its handler works out
	/// source or target from the node's Tag.
	/// </summary>
	private ContextMenu Copy_Single_Item;
	private MenuItem CopySingleItem;

	private ToolStripMenuItem File;
	private ToolStripMenuItem Options;
	private ToolStripMenuItem Exit;
	private ToolStripMenuItem ConnectSource;
	private ToolStripMenuItem About;

	private IContainer components;

	private Label labelSource;
	private Label labelTarget;
	private TextBox comboBoxSourceServerName;
	private TextBox comboBoxTargetServerName;
	private ComboBox comboBoxSourcePublDB;
	private ComboBox comboBoxTargetPublDB;
	private Label labelServer;
	private Label labelDatabase;
	private ComboBox comboBoxSourcePublName;
	private ComboBox comboBoxTargetPublName;
	private Label labelPublication;
	private Button buttonCompare;
	private TreeView treeViewCombineResults;
	private MenuStrip menuStripMain;

	#endregion Fields

	#region Constructors

	public ReplicationMonitorForm()
	{
		// The splash image is loaded as a resource name, and Show(false) keeps the splash up until
		// the explicit Close below.
		SplashScreen ScreenBox = new SplashScreen("splash1.png");
		ScreenBox.Show(false);
		// Blocks the calling thread for three seconds so the splash stays visible, then fades it
		// out over 0.3 seconds before the form's controls are built.
		System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
		ScreenBox.Close(TimeSpan.FromSeconds(.3));
		InitializeComponent();
	}

	#endregion Constructors

	#region Methods

	/// <summary>
	/// Runs when the form first loads. It builds the menus, the image list and the context menus in
	/// code, then decides from the registry whether the inputs start enabled.
	/// </summary>
	private void ReplicationMonitorForm_Load(object sender, EventArgs e)
	{
		// Assigned before the try so that the catch below can log under this name.
		LogName = StringLookup.Get(-761135501);
		try
		{
			reg = new RegistryStore(Registry.LocalMachine, StringLookup.Get(-761135871), StringLookup.Get(-761135789));
			reg.EnsureKey(string.Empty);

			comPubServer = new ReplicationManager();
			// Ties the end of each comparison to the tree: Worker_RunWorkerCompleted re-enables
			// the inputs and calls CompareResults.
			comPubServer.Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);

			// The order of Add fixes the ImageIndex values used in CompareResults: the first icon
			// is 0, the second 1 and the third 2. Icon(string) loads each icon from a file path.
			treeViewImageList = new ImageList();
			treeViewImageList.Images.Add(new Icon(StringLookup.Get(-761144394)));
			treeViewImageList.Images.Add(new Icon(StringLookup.Get(-761144406)));
			treeViewImageList.Images.Add(new Icon(StringLookup.Get(-761144384)));

			// This copy submenu shares its label with the copy entries of the other two menus. Its
			// source and target entries go to the same handlers as CompareAll's, which tell the
			// cases apart only by the selected node's Tag.
			CopyScriptsMenu = new MenuItem(StringLookup.Get(-761144328));
			DelSingleArtMenu = new MenuItem(StringLookup.Get(-761144339));
			DelSingleArtMenu.Click += new EventHandler(DelSingleArtMenu_Click);
			CopySourceMenu = new MenuItem(StringLookup.Get(-761144545));
			CopySourceMenu.Click += new EventHandler(CopySourceScripts_Click);
			CopyTargetMenu = new MenuItem(StringLookup.Get(-761144576));
			CopyTargetMenu.Click += new EventHandler(CopyTargetScripts_Click);
			CopyScriptsMenu.MenuItems.Add(CopySourceMenu);
			CopyScriptsMenu.MenuItems.Add(CopyTargetMenu);
			DeleteSingleArticle = new ContextMenu();
			DeleteSingleArticle.MenuItems.Add(CopyScriptsMenu);
			DeleteSingleArticle.MenuItems.Add(DelSingleArtMenu);

			CopyAll = new MenuItem(StringLookup.Get(-761144328));
			CopyAllSource = new MenuItem(StringLookup.Get(-761144545));
			CopyAllSource.Click += new EventHandler(CopySourceScripts_Click);
			CopyAllTarget = new MenuItem(StringLookup.Get(-761144576));
			CopyAllTarget.Click += new EventHandler(CopyTargetScripts_Click);
			CopyAll.MenuItems.Add(CopyAllSource);
			CopyAll.MenuItems.Add(CopyAllTarget);
			CompareAll = new ContextMenu();
			CompareAll.MenuItems.Add(CopyAll);

			CopySingleItem = new MenuItem(StringLookup.Get(-761144328));
			CopySingleItem.Click += new EventHandler(CopySingleItem_Click);
			Copy_Single_Item = new ContextMenu();
			Copy_Single_Item.MenuItems.Add(CopySingleItem);

			treeViewCombineResults.ShowNodeToolTips = false;
			// A right-click selects the node under the pointer before its context menu opens, so
			// the handlers that read SelectedNode act on the clicked node.
			treeViewCombineResults.MouseDown += new MouseEventHandler(treeViewCombineResults_MouseDown);
			treeViewCombineResults.ImageList = treeViewImageList;

			File = new ToolStripMenuItem(StringLookup.Get(-761144514));
			menuStripMain.Items.Add(File);
			Exit = new ToolStripMenuItem(StringLookup.Get(-761144539));
			Exit.Click += new EventHandler(Exit_Click);
			File.DropDownItems.Add(Exit);

			Options = new ToolStripMenuItem(StringLookup.Get(-761144536));
			menuStripMain.Items.Add(Options);
			ConnectSource = new ToolStripMenuItem(StringLookup.Get(-761136099));
			ConnectSource.Click += new EventHandler(ConnectSource_Click);
			Options.DropDownItems.Add(ConnectSource);
			About = new ToolStripMenuItem(StringLookup.Get(-761136563));
			About.Click += new EventHandler(About_Click);
			Options.DropDownItems.Add(About);

			// When the term is not accepted, the connection form is shown modeless. Closing it
			// re-runs CheckRegistryForKey through ConnectionForm_FormClosed, with no restart
			// needed.
			bool IsExempt = CheckRegistryForKey();
			if (!IsExempt)
			{
				ConnectionForm Frm_Connect = new ConnectionForm();
				Frm_Connect.FormClosed += new FormClosedEventHandler(ConnectionForm_FormClosed);
				Frm_Connect.Show();
			}
		}
		catch (Exception exc)
		{
			// A failure anywhere above skips the rest of setup. It is logged, and the inputs are
			// disabled, since what they lead to was not set up.
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
			Buttons(false);
		}
	}

	/// <summary>
	/// Reads a comma-separated value from the registry, with a start date before the comma and a
	/// term after it. It enables the inputs only when today falls inside the window the term
	/// allows. The three term forms are exclusive, because neither text term parses as an int. It
	/// returns the final decision and also applies it through ActivateControls.
	/// </summary>
	private bool CheckRegistryForKey()
	{
		bool IsExempt = false;
		// Refused until a term allows it, so a value that matches no term or can't be read
		// leaves the inputs disabled.
		ActivateControls(IsExempt);
		string FullKey = reg.GetRegKeys();
		// Only the first two fields are read. A value with no comma leaves lines with one element,
		// so lines[1] throws IndexOutOfRangeException out of this method.
		string[] lines = FullKey.Split(',');

		// The text terms are compared exactly and case-sensitively, so a space after the comma
		// makes them match nothing. int.TryParse below does accept surrounding spaces.
		if (lines[1] == "ExtInfinity")
		{
			DateTime result;
			bool isValidDate;

			if (!DateTime.TryParse(lines[0], out result))
				isValidDate = false;
			else
				isValidDate = true;

			if (isValidDate == true)
			{
				// The window is inclusive at both ends: a start on day D passes from D through
				// D+7, which is eight calendar days. DateTime.Now.Date has no time part, so a
				// start stored with a time of day fails on D itself but still passes on D+7.
				if (DateTime.Now.Date >= result && DateTime.Now.Date <= result.AddDays(7))
				{
					IsExempt = true;

					ActivateControls(IsExempt);
				}
				else
				{
					IsExempt = false;

					ActivateControls(IsExempt);
				}
			}
			else
			{
				IsExempt = false;

				ActivateControls(IsExempt);
			}
		}

		// This term enables the inputs without any date check; lines[0] is not read.
		if (lines[1] == "Auth")
		{
			IsExempt = true;

			ActivateControls(IsExempt);
		}

		int ExpireFromNow;

		// ExpireFromNow counts months. A negative value puts the end before the start, so no day
		// passes. A count far enough out makes AddMonths throw ArgumentOutOfRangeException.
		bool IsNumeric = int.TryParse(lines[1], out ExpireFromNow);

		if (IsNumeric == true)
		{
			DateTime result;
			bool isValidDate;

			if (!DateTime.TryParse(lines[0], out result))
				isValidDate = false;
			else
				isValidDate = true;

			if (isValidDate == true)
			{
				// Example: a term of 3 with a start on the 10th of a month passes from that day
				// through the 10th three months later. AddMonths clamps, so a start on the 31st
				// with a term of 1 ends on the last day of a shorter following month.
				if (DateTime.Now.Date >= result && DateTime.Now.Date <= result.AddMonths(ExpireFromNow))
				{
					IsExempt = true;

					ActivateControls(IsExempt);
				}
				else
				{
					IsExempt = false;

					ActivateControls(IsExempt);
				}
			}
			else
			{
				IsExempt = false;

				ActivateControls(IsExempt);
			}
		}
		// Also returns false when the term matches none of the three forms.
		return IsExempt;
	}

	/// <summary>
	/// Sets Enabled on the two server boxes, the four lists and the Compare button together. It
	/// does not touch the menus, so Options stays reachable while the inputs are disabled.
	/// </summary>
	private void ActivateControls(bool IsExempt)
	{
		comboBoxSourceServerName.Enabled = IsExempt;
		comboBoxTargetServerName.Enabled = IsExempt;
		comboBoxSourcePublDB.Enabled = IsExempt;
		comboBoxTargetPublDB.Enabled = IsExempt;
		comboBoxSourcePublName.Enabled = IsExempt;
		comboBoxTargetPublName.Enabled = IsExempt;
		buttonCompare.Enabled = IsExempt;
	}

	/// <summary>
	/// Application.Exit closes every open form, including any connection or About window, and ends
	/// the message loop.
	/// </summary>
	private void Exit_Click(object sender, EventArgs e)
	{
		try
		{
			System.Windows.Forms.Application.Exit();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// The About form is shown modeless, so each click opens another instance.
	/// </summary>
	private void About_Click(object sender, EventArgs e)
	{
		try
		{
			AboutForm Frm_About = new AboutForm();
			Frm_About.Show();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Shows the same modeless connection form as the Load handler. Each click opens a new form and
	/// subscribes its own close handler.
	/// </summary>
	private void ConnectSource_Click(object sender, EventArgs e)
	{
		try
		{
			ConnectionForm Frm_Connect = new ConnectionForm();
			Frm_Connect.FormClosed += new FormClosedEventHandler(ConnectionForm_FormClosed);
			Frm_Connect.Show();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Re-applies the registry check whenever a connection form closes. The returned decision is
	/// dropped, because CheckRegistryForKey has already enabled or disabled the inputs itself.
	/// </summary>
	private void ConnectionForm_FormClosed(object sender, EventArgs e)
	{
		CheckRegistryForKey();
		this.Refresh();
	}

	/// <summary>
	/// Wired to TextChanged on the source server box, so each keystroke empties the database and
	/// publication lists. They must then be reopened to refill them against the new server name.
	/// </summary>
	private void comboBoxSourceServerName_Clear(object sender, EventArgs e)
	{
		try
		{
			comboBoxSourcePublName.Text = string.Empty;
			comboBoxSourcePublName.Items.Clear();
			comboBoxSourcePublDB.Text = string.Empty;
			comboBoxSourcePublDB.Items.Clear();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Wired to SelectedValueChanged on the source database list, so choosing another database
	/// drops the publications listed for the previous one.
	/// </summary>
	private void comboBoxSourcePublDB_Clear(object sender, EventArgs e)
	{
		try
		{
			comboBoxSourcePublName.Text = string.Empty;
			comboBoxSourcePublName.Items.Clear();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Refills the database list each time it opens, using a fresh connection, so the list follows
	/// the current server text. It does nothing while the server box is empty.
	/// </summary>
	private void comboBoxSourcePublDB_DropDown(object sender, EventArgs e)
	{
		try
		{
			if (comboBoxSourceServerName.Text != string.Empty)
			{
				comboBoxSourcePublDB.Text = string.Empty;
				comboBoxSourcePublDB.Items.Clear();

				ServerConnection sqlConn;
				ReplicationServer repSvr;

				sqlConn = new ServerConnection();
				// ConnectTimeout is in seconds, so an unreachable server fails after about one
				// second with ConnectionFailureException. That is the only failure shown to the
				// user; other failures are only logged.
				sqlConn.ConnectTimeout = 1;
				sqlConn.ServerInstance = comboBoxSourceServerName.Text;
				repSvr = new ReplicationServer(sqlConn);
				sqlConn.Connect();
				ReplicationDatabaseCollection databases = repSvr.ReplicationDatabases;

				foreach (ReplicationDatabase odatabase in databases)
				{
					if (odatabase.HasPublications == true)
						comboBoxSourcePublDB.Items.Add(odatabase.Name);
				}
				sqlConn.Disconnect();

				comboBoxSourcePublName.Text = string.Empty;
			}
		}
		catch (ConnectionFailureException exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
			System.Windows.Forms.MessageBox.Show(exc.Message);
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Target mirror of comboBoxSourcePublDB_DropDown.
	/// </summary>
	private void comboBoxTargetPublDB_DropDown(object sender, EventArgs e)
	{
		try
		{
			if (comboBoxTargetServerName.Text != string.Empty)
			{
				comboBoxTargetPublDB.Text = string.Empty;
				comboBoxTargetPublDB.Items.Clear();

				ServerConnection sqlConn;
				ReplicationServer repSvr;

				sqlConn = new ServerConnection();
				// Same steps as the source version. ServerInstance is set before ConnectTimeout
				// here, which changes nothing, since both are set before Connect.
				sqlConn.ServerInstance = comboBoxTargetServerName.Text;
				sqlConn.ConnectTimeout = 1;
				repSvr = new ReplicationServer(sqlConn);
				sqlConn.Connect();
				ReplicationDatabaseCollection databases = repSvr.ReplicationDatabases;

				foreach (ReplicationDatabase odatabase in databases)
				{
					if (odatabase.HasPublications == true)
						comboBoxTargetPublDB.Items.Add(odatabase.Name);

				}
				sqlConn.Disconnect();
				comboBoxTargetPublName.Text = string.Empty;
			}
		}
		catch (ConnectionFailureException exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
			System.Windows.Forms.MessageBox.Show(exc.Message);
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Target counterpart of comboBoxSourcePublDB_Clear, wired to SelectedValueChanged on the
	/// target database list.
	/// </summary>
	private void comboBoxTargetPublDB_Clear(object sender, EventArgs e)
	{
		try
		{
			comboBoxTargetPublName.Text = string.Empty;
			comboBoxTargetPublName.Items.Clear();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Target counterpart of comboBoxSourceServerName_Clear, run on every change to the target
	/// server text.
	/// </summary>
	private void comboBoxTargetServerName_Clear(object sender, EventArgs e)
	{
		try
		{
			comboBoxTargetPublDB.Text = string.Empty;
			comboBoxTargetPublDB.Items.Clear();
			comboBoxTargetPublName.Text = string.Empty;
			comboBoxTargetPublName.Items.Clear();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Lists the transactional publications of the chosen database; both the server and the
	/// database must be filled first. Merge publications are not offered, because only
	/// TransPublications is read.
	/// </summary>
	private void comboBoxSourcePublName_DropDown(object sender, EventArgs e)
	{
		// Starts as null so the finally block can tell whether a connection was ever created.
		ServerConnection sqlConn = null;
		ReplicationServer repSvr;
		ReplicationDatabase odatabase;
		TransPublicationCollection publications;

		try
		{
			if (comboBoxSourceServerName.Text != string.Empty && comboBoxSourcePublDB.Text != string.Empty)
			{
				comboBoxSourcePublName.Text = string.Empty;
				comboBoxSourcePublName.Items.Clear();

				sqlConn = new ServerConnection();
				sqlConn.ConnectTimeout = 1;
				sqlConn.ServerInstance = comboBoxSourceServerName.Text;
				repSvr = new ReplicationServer(sqlConn);
				sqlConn.Connect();
				odatabase = repSvr.ReplicationDatabases[comboBoxSourcePublDB.Text];
				publications = odatabase.TransPublications;

				foreach (TransPublication oPublication in publications)
				{
					comboBoxSourcePublName.Items.Add(oPublication.Name);
				}
			}
		}
		catch (ConnectionFailureException exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
			System.Windows.Forms.MessageBox.Show(exc.Message);
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
		finally
		{
			// Runs after a failure too, so no connection is left open.
			if (sqlConn != null)
				sqlConn.Disconnect();
		}
	}

	/// <summary>
	/// Wired to SelectedValueChanged. It copies the current server, database and publication into
	/// comPubServer, and the copy handlers later read them back through GetSourceServer,
	/// GetSourcePubDB and GetSourcePublication.
	/// </summary>
	private void comboBoxSourcePublName_SelectedRowChanged(object sender, EventArgs e)
	{
		try
		{
			comPubServer.SetSourceServer(comboBoxSourceServerName.Text);
			comPubServer.SetSourcePubDB(comboBoxSourcePublDB.Text);
			comPubServer.SetSourcePublication(comboBoxSourcePublName.Text);

			comPubServer.GetSourceConnStrings();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Target counterpart of comboBoxSourcePublName_DropDown, with the same preconditions and the
	/// same disconnect in finally.
	/// </summary>
	private void comboBoxTargetPublName_DropDown(object sender, EventArgs e)
	{
		ServerConnection sqlConn = null;
		ReplicationServer repSvr;
		ReplicationDatabase odatabase;
		TransPublicationCollection publications;

		try
		{
			if (comboBoxTargetServerName.Text != string.Empty && comboBoxTargetPublDB.Text != string.Empty)
			{
				comboBoxTargetPublName.Text = string.Empty;
				comboBoxTargetPublName.Items.Clear();

				sqlConn = new ServerConnection();
				sqlConn.ServerInstance = comboBoxTargetServerName.Text;
				sqlConn.ConnectTimeout = 1;
				repSvr = new ReplicationServer(sqlConn);
				sqlConn.Connect();
				odatabase = repSvr.ReplicationDatabases[comboBoxTargetPublDB.Text];
				publications = odatabase.TransPublications;

				foreach (TransPublication oPublication in publications)
				{
					comboBoxTargetPublName.Items.Add(oPublication.Name);
				}
			}
		}
		catch (ConnectionFailureException exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
			System.Windows.Forms.MessageBox.Show(exc.Message);
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
		finally
		{
			// Runs after a failure too, so no connection is left open.
			if (sqlConn != null)
				sqlConn.Disconnect();
		}
	}

	/// <summary>
	/// Target counterpart of comboBoxSourcePublName_SelectedRowChanged, which feeds the Get Target
	/// getters used by the copy handlers.
	/// </summary>
	private void comboBoxTargetPublName_SelectedRowChanged(object sender, EventArgs e)
	{
		try
		{
			comPubServer.SetTargetServer(comboBoxTargetServerName.Text);
			comPubServer.SetTargetPubDB(comboBoxTargetPublDB.Text);
			comPubServer.SetTargetPublication(comboBoxTargetPublName.Text);

			comPubServer.GetTargetConnStrings();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Runs a comparison only when the fields it checks are non-empty. Otherwise the click does
	/// nothing and nothing is logged.
	/// </summary>
	private void buttonCompare_Click(object sender, EventArgs e)
	{
		try
		{
			if (comboBoxSourceServerName.Text != string.Empty && comboBoxSourceServerName.Text != string.Empty
				&& comboBoxSourcePublDB.Text != string.Empty && comboBoxTargetPublDB.Text != string.Empty
				&& comboBoxSourcePublName.Text != string.Empty && comboBoxTargetPublName.Text != string.Empty)
			{
				// Old results and nodes are cleared before the new run. The inputs stay disabled
				// until Worker_RunWorkerCompleted turns them back on.
				comPubServer.ClearResults();
				treeViewCombineResults.Nodes.Clear();
				Buttons(false);
				// Articles are compared before subscribers; the tree is built later from the
				// results that both calls leave in comPubServer.
				comPubServer.CompareArticles();
				comPubServer.CompareSubscribers();
			}
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Completion handler of the manager's worker. It does not read e, so a run that failed still
	/// re-enables the inputs and draws whatever results the manager holds.
	/// </summary>
	private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		try
		{
			Buttons(true);
			CompareResults();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Toggles the same seven controls as ActivateControls and logs any failure. It locks the
	/// inputs during a comparison and after a failed Load.
	/// </summary>
	private void Buttons(bool activity)
	{
		try
		{
			comboBoxSourceServerName.Enabled = activity;
			comboBoxTargetServerName.Enabled = activity;
			comboBoxSourcePublDB.Enabled = activity;
			comboBoxTargetPublDB.Enabled = activity;
			comboBoxSourcePublName.Enabled = activity;
			comboBoxTargetPublName.Enabled = activity;
			buttonCompare.Enabled = activity;
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Rebuilds the results tree from comPubServer. A root holds an article summary and a
	/// subscriber summary; each has category nodes, added only when non-empty, and each category
	/// has one leaf per item. Every node gets a Tag string from StringLookup that the copy and
	/// delete handlers match, so a new kind of node needs matching branches there.
	/// </summary>
	private void CompareResults()
	{
		System.Windows.Forms.TreeNode trNode, trNode1, trNode2, trNode3, trNode4, trNode5, trNode6;
		try
		{
			treeViewCombineResults.Nodes.Clear();
			trNode = new System.Windows.Forms.TreeNode(StringLookup.Get(-761144481));
			trNode.ImageIndex = 0;
			trNode.Tag = StringLookup.Get(-761144478);
			trNode.ContextMenu = CompareAll;
			treeViewCombineResults.Nodes.Add(trNode);

			// The summary text joins a prefix, the source count, a separator, the target count and
			// a suffix. With 5 source and 4 target articles, 5 and then 4 appear between those
			// looked-up strings.
			trNode1 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145200), comPubServer.GetSourceArticles().Count,
				StringLookup.Get(-761145166), comPubServer.GetTargetArticles().Count, StringLookup.Get(-761145175)));
			trNode1.ImageIndex = 0;
			trNode1.Tag = StringLookup.Get(-761145135);
			trNode1.ContextMenu = CompareAll;
			trNode.Nodes.Add(trNode1);

			// Each category getter is called up to three times: for this test, for the count in
			// the label and for the loop.
			if (comPubServer.GetSourceOnlyArticles().Count() > 0)
			{
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145139), comPubServer.GetSourceOnlyArticles().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761145114);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode1.Nodes.Add(trNode2);

				foreach (SubscriptionInfo PubArticle in comPubServer.GetSourceOnlyArticles())
				{
					// Leaves show only SubscriptionInfo.Article. CopySingleItem_Click builds a new
					// SubscriptionInfo from this text.
					trNode3 = new System.Windows.Forms.TreeNode(PubArticle.Article);
					trNode3.ImageIndex = 2;
					trNode3.Tag = StringLookup.Get(-761145337);
					trNode3.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode3);
				}
			}

			if (comPubServer.GetTargetOnlyArticles().Count() > 0)
			{
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145305), comPubServer.GetTargetOnlyArticles().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761145251);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode1.Nodes.Add(trNode2);

				foreach (SubscriptionInfo PubArticle in comPubServer.GetTargetOnlyArticles())
				{
					trNode3 = new System.Windows.Forms.TreeNode(PubArticle.Article);
					trNode3.ImageIndex = 2;
					trNode3.Tag = StringLookup.Get(-761145241);
					trNode3.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode3);
				}
			}

			if (comPubServer.GetDifferentArticles().Count() > 0)
			{
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761144960), comPubServer.GetDifferentArticles().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761144898);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode1.Nodes.Add(trNode2);

				foreach (SubscriptionInfo PubArticle in comPubServer.GetDifferentArticles())
				{
					trNode3 = new System.Windows.Forms.TreeNode(PubArticle.Article);
					trNode3.ImageIndex = 2;
					trNode3.Tag = StringLookup.Get(-761144880);
					trNode3.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode3);
				}
			}

			trNode4 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761144843), comPubServer.GetSourceSubscribers().Count,
				StringLookup.Get(-761145166), comPubServer.GetTargetSubscribers().Count, StringLookup.Get(-761145175)));
			trNode4.ImageIndex = 0;
			trNode4.Tag = StringLookup.Get(-761144854);
			trNode4.ContextMenu = CompareAll;
			trNode.Nodes.Add(trNode4);

			// Unmatched subscribers are the only category that uses CompareAll as its menu, and
			// the only leaves given DeleteSingleArticle. That routes them to
			// CopySourceScripts_Click, CopyTargetScripts_Click and DelSingleArtMenu_Click instead
			// of CopySingleItem_Click.
			if (comPubServer.GetUnmatchedSubscribers().Count() > 0)
			{
				trNode5 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145059), comPubServer.GetUnmatchedSubscribers().Count, StringLookup.Get(-761145175)));
				trNode5.ImageIndex = 1;
				trNode5.Tag = StringLookup.Get(-761145035);
				trNode5.ContextMenu = CompareAll;
				trNode4.Nodes.Add(trNode5);

				foreach (string PubTargServer in comPubServer.GetUnmatchedSubscribers())
				{
					trNode6 = new System.Windows.Forms.TreeNode(PubTargServer);
					trNode6.ImageIndex = 2;
					trNode6.Tag = StringLookup.Get(-761145004);
					trNode6.ContextMenu = DeleteSingleArticle;
					trNode5.Nodes.Add(trNode6);
				}
			}

			if (comPubServer.GetSourceOnlySubscribers().Count() > 0)
			{
				// These subscriber categories reuse the label prefixes of the matching article
				// categories, so only their Tag values tell them apart.
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145139), comPubServer.GetSourceOnlySubscribers().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761144970);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode4.Nodes.Add(trNode2);

				foreach (string PubTargServer in comPubServer.GetSourceOnlySubscribers())
				{
					trNode6 = new System.Windows.Forms.TreeNode(PubTargServer);
					trNode6.ImageIndex = 2;
					trNode6.Tag = StringLookup.Get(-761144982);
					trNode6.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode6);
				}
			}

			if (comPubServer.GetTargetOnlySubscribers().Count() > 0)
			{
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761145305), comPubServer.GetTargetOnlySubscribers().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761145727);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode4.Nodes.Add(trNode2);

				foreach (string PubTargServer in comPubServer.GetTargetOnlySubscribers())
				{
					trNode6 = new System.Windows.Forms.TreeNode(PubTargServer);
					trNode6.ImageIndex = 2;
					trNode6.Tag = StringLookup.Get(-761145682);
					trNode6.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode6);
				}
			}

			if (comPubServer.GetDifferentSubscribers().Count() > 0)
			{
				trNode2 = new System.Windows.Forms.TreeNode(string.Concat(StringLookup.Get(-761144960), comPubServer.GetDifferentSubscribers().Count, StringLookup.Get(-761145175)));
				trNode2.ImageIndex = 1;
				trNode2.Tag = StringLookup.Get(-761145650);
				trNode2.ContextMenu = Copy_Single_Item;
				trNode4.Nodes.Add(trNode2);

				foreach (string PubTargServer in comPubServer.GetDifferentSubscribers())
				{
					trNode6 = new System.Windows.Forms.TreeNode(PubTargServer);
					trNode6.ImageIndex = 2;
					trNode6.Tag = StringLookup.Get(-761145625);
					trNode6.ContextMenu = Copy_Single_Item;
					trNode2.Nodes.Add(trNode6);
				}
			}

			treeViewCombineResults.Refresh();
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Handles the source entry of both copy submenus. The selected node's Tag picks which source
	/// lists go to ScriptExecutor, and a Tag that matches none of the five branches does nothing.
	/// </summary>
	private void CopySourceScripts_Click(object sender, EventArgs e)
	{
		string server, database, publication;
		System.Windows.Forms.TreeNode node;
		ScriptExecutor executor;
		List<string> items;

		try
		{
			// The server name is rewritten with a replacement pair from StringLookup. Every copy
			// handler applies the same pair before passing the name to ScriptExecutor.
			server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
			database = comPubServer.GetSourcePubDB();
			publication = comPubServer.GetSourcePublication();
			node = treeViewCombineResults.SelectedNode;
			items = new List<string>();
			// SelectedNode is set by the right-click MouseDown handler. With no node selected,
			// this line throws and the catch logs the error.
			string tag = node.Tag.ToString();

			if (tag == StringLookup.Get(-761144478))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetSourcePublicationInfo());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145135))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetSourceArticles(), comPubServer.GetSourcePullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144854))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145004))
			{
				items.Add(node.Text);
				executor = new ScriptExecutor(server, database, publication, items, comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145035))
			{
				// Both sides use the same unmatched-subscriber list. Source and target copies
				// differ only in the server, database, publication and subscriber list passed with
				// it.
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetUnmatchedSubscribers(), comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Target twin of CopySourceScripts_Click, with the same five Tag branches, reading the target
	/// server, database, publication and lists instead.
	/// </summary>
	private void CopyTargetScripts_Click(object sender, EventArgs e)
	{
		string server, database, publication;
		System.Windows.Forms.TreeNode node;
		ScriptExecutor executor;
		List<string> items;

		try
		{
			server = comPubServer.GetTargetServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
			database = comPubServer.GetTargetPubDB();
			publication = comPubServer.GetTargetPublication();
			node = treeViewCombineResults.SelectedNode;
			items = new List<string>();
			string tag = node.Tag.ToString();

			if (tag == StringLookup.Get(-761144478))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetTargetPublicationInfo());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145135))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetTargetArticles(), comPubServer.GetTargetPullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144854))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetTargetSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145004))
			{
				items.Add(node.Text);
				executor = new ScriptExecutor(server, database, publication, items, comPubServer.GetTargetSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145035))
			{
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetUnmatchedSubscribers(), comPubServer.GetTargetSubscribers());
				executor.Execute();
			}
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Acts only on an unmatched-subscriber leaf. It passes the single leaf text to ArticleRemover
	/// together with both sides' subscriber lists.
	/// </summary>
	private void DelSingleArtMenu_Click(object sender, EventArgs e)
	{
		System.Windows.Forms.TreeNode node = treeViewCombineResults.SelectedNode;
		ArticleRemover remover;
		List<string> items = new List<string>();

		if (node.Tag.ToString() == StringLookup.Get(-761145004))
		{
			items.Add(node.Text);
			remover = new ArticleRemover(items, comPubServer.GetSourceSubscribers(), comPubServer.GetTargetSubscribers());
			remover.Remove();
		}
	}

	/// <summary>
	/// Handles the single copy entry for category and leaf nodes; each Tag branch chooses the side
	/// and what to script.
	/// </summary>
	private void CopySingleItem_Click(object sender, EventArgs e)
	{
		string server, database, publication;
		System.Windows.Forms.TreeNode node;
		ScriptExecutor executor;
		SubscriptionInfo info;
		List<SubscriptionInfo> infos;
		List<string> items;
		IEnumerable<TransPullSubscription> subscriptions;

		try
		{
			node = treeViewCombineResults.SelectedNode;
			info = new SubscriptionInfo();
			infos = new List<SubscriptionInfo>();
			items = new List<string>();
			string tag = node.Tag.ToString();

			if (tag == StringLookup.Get(-761145337))
			{
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				// Keeps the pull subscriptions whose publisher, publication database and
				// publication name match the current source selection, ignoring case through
				// ToUpper. Where is deferred, so each ElementAt below runs the filter again.
				subscriptions = comPubServer.GetSourcePullSubscriptions()
					.Where(s => s.PublisherName.ToUpper() == comPubServer.GetSourceServer().ToUpper()
						&& s.PublicationDBName.ToUpper() == comPubServer.GetSourcePubDB().ToUpper()
						&& s.PublicationName.ToUpper() == comPubServer.GetSourcePublication().ToUpper());
				info.Article = node.Text;
				// Only the first match is used. With no match, ElementAt throws
				// ArgumentOutOfRangeException and the catch logs it, so nothing is executed.
				info.SubscriptionName = subscriptions.ElementAt(0).Name;
				info.DatabaseName = subscriptions.ElementAt(0).DatabaseName;
				infos.Add(info);
				executor = new ScriptExecutor(server, database, publication, infos, comPubServer.GetSourceArticles(), comPubServer.GetSourcePullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145241))
			{
				server = comPubServer.GetTargetServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetTargetPubDB();
				publication = comPubServer.GetTargetPublication();
				subscriptions = comPubServer.GetTargetPullSubscriptions()
					.Where(s => s.PublisherName.ToUpper() == comPubServer.GetTargetServer().ToUpper()
						&& s.PublicationDBName.ToUpper() == comPubServer.GetTargetPubDB().ToUpper()
						&& s.PublicationName.ToUpper() == comPubServer.GetTargetPublication().ToUpper());
				info.Article = node.Text;
				info.SubscriptionName = subscriptions.ElementAt(0).Name;
				info.DatabaseName = subscriptions.ElementAt(0).DatabaseName;
				infos.Add(info);
				executor = new ScriptExecutor(server, database, publication, infos, comPubServer.GetTargetArticles(), comPubServer.GetTargetPullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144880))
			{
				// Articles that differ are scripted from the source side, and so are the
				// different-subscriber branches below.
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				subscriptions = comPubServer.GetSourcePullSubscriptions()
					.Where(s => s.PublisherName.ToUpper() == comPubServer.GetSourceServer().ToUpper()
						&& s.PublicationDBName.ToUpper() == comPubServer.GetSourcePubDB().ToUpper()
						&& s.PublicationName.ToUpper() == comPubServer.GetSourcePublication().ToUpper());
				info.Article = node.Text;
				info.SubscriptionName = subscriptions.ElementAt(0).Name;
				info.DatabaseName = subscriptions.ElementAt(0).DatabaseName;
				infos.Add(info);
				executor = new ScriptExecutor(server, database, publication, infos, comPubServer.GetSourceArticles(), comPubServer.GetSourcePullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144982))
			{
				// Subscriber leaves pass only the clicked name, in a one-item list, along with the
				// full subscriber list of their side.
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				items.Add(node.Text);
				executor = new ScriptExecutor(server, database, publication, items, comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145682))
			{
				server = comPubServer.GetTargetServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetTargetPubDB();
				publication = comPubServer.GetTargetPublication();
				items.Add(node.Text);
				executor = new ScriptExecutor(server, database, publication, items, comPubServer.GetTargetSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145625))
			{
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				items.Add(node.Text);
				executor = new ScriptExecutor(server, database, publication, items, comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145114))
			{
				// Category nodes pass their whole category list instead of a single item.
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetSourceOnlyArticles(), comPubServer.GetSourceArticles(), comPubServer.GetSourcePullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145251))
			{
				server = comPubServer.GetTargetServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetTargetPubDB();
				publication = comPubServer.GetTargetPublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetTargetOnlyArticles(), comPubServer.GetTargetArticles(), comPubServer.GetTargetPullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144898))
			{
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetDifferentArticles(), comPubServer.GetSourceArticles(), comPubServer.GetSourcePullSubscriptions());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761144970))
			{
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetSourceOnlySubscribers(), comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145727))
			{
				server = comPubServer.GetTargetServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetTargetPubDB();
				publication = comPubServer.GetTargetPublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetTargetOnlySubscribers(), comPubServer.GetTargetSubscribers());
				executor.Execute();
			}
			else if (tag == StringLookup.Get(-761145650))
			{
				server = comPubServer.GetSourceServer().Replace(StringLookup.Get(-761135302), StringLookup.Get(-761135326));
				database = comPubServer.GetSourcePubDB();
				publication = comPubServer.GetSourcePublication();
				executor = new ScriptExecutor(server, database, publication, comPubServer.GetDifferentSubscribers(), comPubServer.GetSourceSubscribers());
				executor.Execute();
			}
		}
		catch (Exception exc)
		{
			ErrorLogger l = new ErrorLogger();
			l.WriteToLog(LogName, exc.Message);
		}
	}

	/// <summary>
	/// Makes the selected node keep its own icon. Otherwise a selected node is drawn with the
	/// tree's single SelectedImageIndex instead of its ImageIndex.
	/// </summary>
	private void treeViewCombineResults_AfterSelect(object sender, TreeViewEventArgs e)
	{
		treeViewCombineResults.SelectedImageIndex = treeViewCombineResults.SelectedNode.ImageIndex;
	}

	private void treeViewCombineResults_MouseDown(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			System.Windows.Forms.TreeNode node = treeViewCombineResults.GetNodeAt(e.X, e.Y);
			treeViewCombineResults.SelectedNode = node;
		}
	}

	/// <summary>
	/// Releases the designer container when disposing, then the base form.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Creates the controls, sets their layout, and takes their names and texts from StringLookup.
	/// It also wires the cascade: TextChanged on each server box and SelectedValueChanged on each
	/// database list clear the lists below them, DropDown refills a list from the server, and
	/// SelectedValueChanged on a publication list stores the choice in comPubServer. The lists use
	/// DropDownList style, so their Text can only be one of their items. Load is wired last, so the
	/// rest of setup runs once these controls exist.
	/// </summary>
	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ReplicationMonitorForm));
		labelSource = new Label();
		labelTarget = new Label();
		comboBoxSourceServerName = new TextBox();
		comboBoxTargetServerName = new TextBox();
		comboBoxSourcePublDB = new ComboBox();
		comboBoxTargetPublDB = new ComboBox();
		labelServer = new Label();
		labelDatabase = new Label();
		comboBoxSourcePublName = new ComboBox();
		comboBoxTargetPublName = new ComboBox();
		labelPublication = new Label();
		buttonCompare = new Button();
		treeViewCombineResults = new TreeView();
		menuStripMain = new MenuStrip();
		this.SuspendLayout();
		// 
		// labelSource
		// 
		labelSource.AutoSize = true;
		labelSource.Location = new System.Drawing.Point(87, 41);
		labelSource.Name = StringLookup.Get(-761135652);
		labelSource.Size = new System.Drawing.Size(41, 13);
		labelSource.TabIndex = 0;
		labelSource.Text = StringLookup.Get(-761144545);
		// 
		// labelTarget
		// 
		labelTarget.AutoSize = true;
		labelTarget.Location = new System.Drawing.Point(315, 41);
		labelTarget.Name = StringLookup.Get(-761135679);
		labelTarget.Size = new System.Drawing.Size(60, 13);
		labelTarget.TabIndex = 1;
		labelTarget.Text = StringLookup.Get(-761144576);
		// 
		// comboBoxSourceServerName
		// 
		comboBoxSourceServerName.BackColor = Color.White;
		comboBoxSourceServerName.Location = new System.Drawing.Point(90, 64);
		comboBoxSourceServerName.Name = StringLookup.Get(-761136116);
		comboBoxSourceServerName.Size = new System.Drawing.Size(186, 20);
		comboBoxSourceServerName.TabIndex = 2;
		comboBoxSourceServerName.TextChanged += new EventHandler(comboBoxSourceServerName_Clear);
		// 
		// comboBoxTargetServerName
		// 
		comboBoxTargetServerName.BackColor = Color.White;
		comboBoxTargetServerName.Location = new System.Drawing.Point(318, 64);
		comboBoxTargetServerName.Name = StringLookup.Get(-761145825);
		comboBoxTargetServerName.Size = new System.Drawing.Size(186, 20);
		comboBoxTargetServerName.TabIndex = 3;
		comboBoxTargetServerName.TextChanged += new EventHandler(comboBoxTargetServerName_Clear);
		// 
		// comboBoxSourcePublDB
		// 
		comboBoxSourcePublDB.BackColor = Color.White;
		comboBoxSourcePublDB.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxSourcePublDB.FormattingEnabled = true;
		comboBoxSourcePublDB.Location = new System.Drawing.Point(90, 90);
		comboBoxSourcePublDB.Name = StringLookup.Get(-761145842);
		comboBoxSourcePublDB.Size = new System.Drawing.Size(186, 21);
		comboBoxSourcePublDB.TabIndex = 4;
		comboBoxSourcePublDB.DropDown += new EventHandler(comboBoxSourcePublDB_DropDown);
		comboBoxSourcePublDB.SelectedValueChanged += new EventHandler(comboBoxSourcePublDB_Clear);
		// 
		// comboBoxTargetPublDB
		// 
		comboBoxTargetPublDB.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxTargetPublDB.FormattingEnabled = true;
		comboBoxTargetPublDB.Location = new System.Drawing.Point(318, 90);
		comboBoxTargetPublDB.Name = StringLookup.Get(-761145794);
		comboBoxTargetPublDB.Size = new System.Drawing.Size(186, 21);
		comboBoxTargetPublDB.TabIndex = 5;
		comboBoxTargetPublDB.DropDown += new EventHandler(comboBoxTargetPublDB_DropDown);
		comboBoxTargetPublDB.SelectedValueChanged += new EventHandler(comboBoxTargetPublDB_Clear);
		// 
		// labelServer
		// 
		labelServer.AutoSize = true;
		labelServer.Location = new System.Drawing.Point(15, 67);
		labelServer.Name = StringLookup.Get(-761135630);
		labelServer.Size = new System.Drawing.Size(50, 13);
		labelServer.TabIndex = 6;
		labelServer.Text = StringLookup.Get(-761145810);
		// 
		// labelDatabase
		// 
		labelDatabase.AutoSize = true;
		labelDatabase.Location = new System.Drawing.Point(15, 93);
		labelDatabase.Name = StringLookup.Get(-761145762);
		labelDatabase.Size = new System.Drawing.Size(71, 13);
		labelDatabase.TabIndex = 7;
		labelDatabase.Text = StringLookup.Get(-761145789);
		// 
		// comboBoxSourcePublName
		// 
		comboBoxSourcePublName.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxSourcePublName.FormattingEnabled = true;
		comboBoxSourcePublName.Location = new System.Drawing.Point(90, 117);
		comboBoxSourcePublName.Name = StringLookup.Get(-761145730);
		comboBoxSourcePublName.Size = new System.Drawing.Size(186, 21);
		comboBoxSourcePublName.TabIndex = 8;
		comboBoxSourcePublName.DropDown += new EventHandler(comboBoxSourcePublName_DropDown);
		comboBoxSourcePublName.SelectedValueChanged += new EventHandler(comboBoxSourcePublName_SelectedRowChanged);
		// 
		// comboBoxTargetPublName
		// 
		comboBoxTargetPublName.DropDownStyle = ComboBoxStyle.DropDownList;
		comboBoxTargetPublName.FormattingEnabled = true;
		comboBoxTargetPublName.Location = new System.Drawing.Point(318, 117);
		comboBoxTargetPublName.Name = StringLookup.Get(-761145746);
		comboBoxTargetPublName.Size = new System.Drawing.Size(186, 21);
		comboBoxTargetPublName.TabIndex = 9;
		comboBoxTargetPublName.DropDown += new EventHandler(comboBoxTargetPublName_DropDown);
		comboBoxTargetPublName.SelectedValueChanged += new EventHandler(comboBoxTargetPublName_SelectedRowChanged);
		// 
		// labelPublication
		// 
		labelPublication.AutoSize = true;
		labelPublication.Location = new System.Drawing.Point(15, 120);
		labelPublication.Name = StringLookup.Get(-761145442);
		labelPublication.Size = new System.Drawing.Size(59, 13);
		labelPublication.TabIndex = 10;
		labelPublication.Text = StringLookup.Get(-761144478);
		// 
		// buttonCompare
		// 
		buttonCompare.Location = new System.Drawing.Point(240, 144);
		buttonCompare.Name = StringLookup.Get(-761135883);
		buttonCompare.Size = new System.Drawing.Size(101, 23);
		buttonCompare.TabIndex = 11;
		buttonCompare.Text = StringLookup.Get(-761145469);
		buttonCompare.UseVisualStyleBackColor = true;
		buttonCompare.Click += new EventHandler(buttonCompare_Click);
		// 
		// treeViewCombineResults
		// 
		treeViewCombineResults.Location = new System.Drawing.Point(80, 181);
		treeViewCombineResults.Name = StringLookup.Get(-761145423);
		treeViewCombineResults.Size = new System.Drawing.Size(414, 367);
		treeViewCombineResults.TabIndex = 12;
		treeViewCombineResults.AfterSelect += new TreeViewEventHandler(treeViewCombineResults_AfterSelect);
		// 
		// menuStripMain
		// 
		menuStripMain.Location = new System.Drawing.Point(0, 0);
		menuStripMain.Name = StringLookup.Get(-761145439);
		menuStripMain.Size = new System.Drawing.Size(577, 24);
		menuStripMain.TabIndex = 13;
		menuStripMain.Text = StringLookup.Get(-761145439);
		// 
		// ReplicationMonitorForm
		// 
		this.AutoScaleDimensions = new SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(577, 570);
		this.Controls.Add(treeViewCombineResults);
		this.Controls.Add(buttonCompare);
		this.Controls.Add(labelPublication);
		this.Controls.Add(comboBoxTargetPublName);
		this.Controls.Add(comboBoxSourcePublName);
		this.Controls.Add(labelDatabase);
		this.Controls.Add(labelServer);
		this.Controls.Add(comboBoxTargetPublDB);
		this.Controls.Add(comboBoxSourcePublDB);
		this.Controls.Add(comboBoxTargetServerName);
		this.Controls.Add(comboBoxSourceServerName);
		this.Controls.Add(labelTarget);
		this.Controls.Add(labelSource);
		this.Controls.Add(menuStripMain);
		this.Icon = (Icon)resources.GetObject(StringLookup.Get(-761135398));
		this.Name = StringLookup.Get(-761145378);
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = StringLookup.Get(-761145406);
		this.Load += new EventHandler(ReplicationMonitorForm_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#endregion Methods
}
