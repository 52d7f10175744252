/*
 * Sets up shared xUnit state for driving the real ReplicationMonitorForm. The constructor writes
 * small server XML files into a fresh temporary folder, points server lookups and the registry at
 * that folder, stores a licence, and then opens the form on its own STA thread that runs a message
 * loop. All form work passes through Run, which uses a hidden control on that thread to invoke
 * delegates there. Field and Call reach private members by reflection. Pick, Compare and Script
 * drive the form through its controls, as a user would.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// Starts the real form on a UI thread, as Program does, over small servers in a temporary folder
/// and a throw-away registry. The shared form begins behind the licence check with the tests' own
/// value.
/// </summary>
public sealed class FormFixture : IDisposable
{
	/// <summary>
	/// Today's date in the "start,term" shape that RegistryStore holds, using the same term that
	/// EnsureKey writes.
	/// </summary>
	public static readonly string Licence = DateTime.Today.ToString("yyyy-MM-dd") + ",ExtInfinity";
	public readonly ReplicationMonitorForm Form;
	/// <summary>
	/// Created on the UI thread, so Invoke on it runs delegates on that thread.
	/// </summary>
	private Control marshal;
	private readonly Thread ui;

	public FormFixture()
	{
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		// Both variables must be set before anything touches the registry or a server, because
		// ServerConnection.Connect reads REPLICATION_SERVERS on every call.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
		Environment.SetEnvironmentVariable("REPLICATION_SERVERS", folder);
		// Files given by relative names, such as logs and script files, resolve against the test
		// binaries' folder.
		Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
		// SRC and TGT share Items. Stock and O'Hara exist only on SRC, and Extra only on TGT. S1
		// and S5 subscribe on both sides, with S1 using a different database on each.
		Server(folder, "SRC", @"<database name=""Shop""><publication name=""ShopPub""><article name=""Items"" /><article name=""Stock"" /><article name=""O'Hara"" />
			<subscription subscriber=""S1"" database=""Copy"" /><subscription subscriber=""S2"" database=""Copy"" /><subscription subscriber=""S5"" database=""Copy"" /></publication>
			<publication name=""OtherPub"" /></database><database name=""Empty"" />");
		Server(folder, "TGT", @"<database name=""Shop""><publication name=""ShopPub""><article name=""Items"" /><article name=""Extra"" />
			<subscription subscriber=""S1"" database=""Copy2"" /><subscription subscriber=""S4"" database=""Copy"" /><subscription subscriber=""S5"" database=""Copy"" /></publication></database>");
		// Pull1 names SRC, Shop and ShopPub in different letter case, and Pull2 belongs to TGT.
		Server(folder, "S1", @"<database name=""Copy""><pullsubscription name=""Pull1"" publisher=""src"" publicationdb=""shop"" publication=""SHOPPUB"" /></database>
			<database name=""Copy2""><pullsubscription name=""Pull2"" publisher=""TGT"" publicationdb=""Shop"" publication=""ShopPub"" /></database>");
		// S2's pull subscription is to OtherPub rather than ShopPub.
		Server(folder, "S2", @"<database name=""Copy""><pullsubscription name=""Pull3"" publisher=""SRC"" publicationdb=""Shop"" publication=""OtherPub"" /></database>");
		StoreLicence(Licence);

		// The constructor waits here until marshal has a handle, because Invoke needs one.
		ManualResetEvent ready = new ManualResetEvent(false);
		ui = new Thread(() =>
		{
			marshal = new Control();
			marshal.CreateControl();
			ready.Set();
			// An ApplicationContext without a main form keeps the loop alive until ExitThread runs
			// in Dispose.
			Application.Run(new ApplicationContext());
		});
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		ready.WaitOne();
		Form = Start();
	}

	private static void Server(string folder, string name, string databases)
	{
		File.WriteAllText(Path.Combine(folder, name + ".xml"), "<server>" + databases + "</server>");
	}

	public static void StoreLicence(string value)
	{
		new RegistryStore(Registry.LocalMachine, StringLookup.Get(-761135871), StringLookup.Get(-761135789)).SetRegKeys(value);
	}

	public ReplicationMonitorForm Start()
	{
		return Run(() =>
		{
			ReplicationMonitorForm form = new ReplicationMonitorForm();
			form.Show();
			return form;
		});
	}

	public T Run<T>(Func<T> action)
	{
		// Blocks until the delegate finishes on the UI thread and passes back its result.
		return (T)marshal.Invoke(action);
	}

	public void Run(Action action)
	{
		marshal.Invoke(action);
	}

	public T Field<T>(string name, object owner = null)
	{
		owner = owner ?? Form;
		// Defaults to the form. The lookup includes both private and public instance fields.
		return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
	}

	public object Call(string method, params object[] args)
	{
		// Finds only non-public instance methods. An exception thrown inside arrives wrapped in
		// TargetInvocationException.
		return Run(() => typeof(ReplicationMonitorForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args));
	}

	/// <summary>
	/// Raises a control's event through its protected On method, as the control itself would.
	/// </summary>
	public static void Raise(Control control, string onMethod)
	{
		control.GetType().GetMethod(onMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
	}

	/// <summary>
	/// Picks server, database and publication on one side as a user would, through the lists.
	/// </summary>
	public void Pick(string side, string server, string database, string publication)
	{
		Run(() =>
		{
			Field<TextBox>("comboBox" + side + "ServerName").Text = server;
			ComboBox databases = Field<ComboBox>("comboBox" + side + "PublDB");
			// The drop-down is raised before selecting, as a user opening the list would.
			Raise(databases, "OnDropDown");
			databases.SelectedItem = database;
			ComboBox publications = Field<ComboBox>("comboBox" + side + "PublName");
			Raise(publications, "OnDropDown");
			publications.SelectedItem = publication;
		});
	}

	/// <summary>
	/// Runs a fresh compare of SRC and TGT and waits for the tree.
	/// </summary>
	public TreeNode Compare()
	{
		Pick("Source", "SRC", "Shop", "ShopPub");
		Pick("Target", "TGT", "Shop", "ShopPub");
		TreeView tree = Field<TreeView>("treeViewCombineResults");
		Run(() => Field<Button>("buttonCompare").PerformClick());
		// Polls up to 200 times at 50 ms each, about ten seconds, reading the count on the UI
		// thread. If the tree is still empty, Nodes[0] throws.
		for (int i = 0; i < 200 && Run(() => tree.Nodes.Count) == 0; i++)
			Thread.Sleep(50);
		return Run(() => tree.Nodes[0]);
	}

	/// <summary>
	/// Selects the node, clicks the menu item and returns the script file's lines.
	/// </summary>
	public string[] Script(TreeNode node, Func<TreeNode, MenuItem> item, string file)
	{
		// Deleting first keeps a file from an earlier call from being read. No file yields an
		// empty array.
		File.Delete(file);
		Run(() =>
		{
			Field<TreeView>("treeViewCombineResults").SelectedNode = node;
			item(node).PerformClick();
		});
		return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
	}

	public void Dispose()
	{
		// Ends the loop started in the constructor, then waits for the thread to finish.
		Run(() => Application.ExitThread());
		ui.Join();
	}
}

/// <summary>
/// Every test class in the "form" collection shares one FormFixture, and so one form.
/// </summary>
[CollectionDefinition("form")]
public sealed class FormCollection : ICollectionFixture<FormFixture>
{
}
