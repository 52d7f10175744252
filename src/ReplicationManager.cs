/*
 * Compares one transactional publication on a source server with one on a target. The setters pick
 * server, database and publication for each side. The two Get...ConnStrings calls create the
 * connections that CompareArticles then uses. CompareArticles reads both sides and sorts the
 * articles, and CompareSubscribers afterwards sorts the subscribers on a BackgroundWorker. Results
 * are appended to lists that live as long as the manager, so ClearResults has to run between
 * compares.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Replication;

/// <summary>
/// Holds the source and target selections, reads both publications and sorts their articles and
/// subscribers. Every getter returns the manager's own list, so ArticleRemover works on them.
/// </summary>
public sealed class ReplicationManager
{
	/// <summary>
	/// Public so a caller can hook RunWorkerCompleted to learn when CompareSubscribers has
	/// finished; starting it again while it is busy throws InvalidOperationException.
	/// </summary>
	public BackgroundWorker Worker = new BackgroundWorker();

	private string sourceServer, sourcePubDB, sourcePublication;
	private string targetServer, targetPubDB, targetPublication;
	private ServerConnection sourceConn, targetConn;
	private TransPublication sourcePublicationInfo, targetPublicationInfo;

	private List<SubscriptionInfo> sourceArticles = new List<SubscriptionInfo>();
	private List<SubscriptionInfo> targetArticles = new List<SubscriptionInfo>();
	private List<SubscriptionInfo> sourceOnlyArticles = new List<SubscriptionInfo>();
	private List<SubscriptionInfo> targetOnlyArticles = new List<SubscriptionInfo>();
	private List<SubscriptionInfo> differentArticles = new List<SubscriptionInfo>();
	private List<string> sourceSubscribers = new List<string>();
	private List<string> targetSubscribers = new List<string>();
	/// <summary>
	/// For each side, the subscribers whose subscription database holds no pull subscription back
	/// to that side; the worker merges both lists into unmatchedSubscribers.
	/// </summary>
	private List<string> sourceUnmatched = new List<string>();
	private List<string> targetUnmatched = new List<string>();
	private List<string> sourceOnlySubscribers = new List<string>();
	private List<string> targetOnlySubscribers = new List<string>();
	private List<string> differentSubscribers = new List<string>();
	private List<string> unmatchedSubscribers = new List<string>();
	private List<TransPullSubscription> sourcePullSubscriptions = new List<TransPullSubscription>();
	private List<TransPullSubscription> targetPullSubscriptions = new List<TransPullSubscription>();

	public ReplicationManager()
	{
		Worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
	}

	public void SetSourceServer(string server) { sourceServer = server; }
	public void SetSourcePubDB(string pubDB) { sourcePubDB = pubDB; }
	public void SetSourcePublication(string publication) { sourcePublication = publication; }
	public void SetTargetServer(string server) { targetServer = server; }
	public void SetTargetPubDB(string pubDB) { targetPubDB = pubDB; }
	public void SetTargetPublication(string publication) { targetPublication = publication; }
	public string GetSourceServer() { return sourceServer; }
	public string GetSourcePubDB() { return sourcePubDB; }
	public string GetSourcePublication() { return sourcePublication; }
	public string GetTargetServer() { return targetServer; }
	public string GetTargetPubDB() { return targetPubDB; }
	public string GetTargetPublication() { return targetPublication; }

	public TransPublication GetSourcePublicationInfo() { return sourcePublicationInfo; }
	public TransPublication GetTargetPublicationInfo() { return targetPublicationInfo; }
	public List<SubscriptionInfo> GetSourceArticles() { return sourceArticles; }
	public List<SubscriptionInfo> GetTargetArticles() { return targetArticles; }
	public List<SubscriptionInfo> GetSourceOnlyArticles() { return sourceOnlyArticles; }
	public List<SubscriptionInfo> GetTargetOnlyArticles() { return targetOnlyArticles; }
	public List<SubscriptionInfo> GetDifferentArticles() { return differentArticles; }
	public List<string> GetSourceSubscribers() { return sourceSubscribers; }
	public List<string> GetTargetSubscribers() { return targetSubscribers; }
	public List<string> GetSourceOnlySubscribers() { return sourceOnlySubscribers; }
	public List<string> GetTargetOnlySubscribers() { return targetOnlySubscribers; }
	public List<string> GetDifferentSubscribers() { return differentSubscribers; }
	public List<string> GetUnmatchedSubscribers() { return unmatchedSubscribers; }
	public List<TransPullSubscription> GetSourcePullSubscriptions() { return sourcePullSubscriptions; }
	public List<TransPullSubscription> GetTargetPullSubscriptions() { return targetPullSubscriptions; }

	/// <summary>
	/// Creates a fresh connection on every call and keeps it for CompareArticles, so call it after
	/// the server is set and before comparing.
	/// </summary>
	public ServerConnection GetSourceConnStrings()
	{
		sourceConn = new ServerConnection();
		sourceConn.ServerInstance = sourceServer;
		return sourceConn;
	}

	public ServerConnection GetTargetConnStrings()
	{
		targetConn = new ServerConnection();
		targetConn.ServerInstance = targetServer;
		return targetConn;
	}

	/// <summary>
	/// Clears the lists in place, so lists already handed to ArticleRemover or ScriptExecutor stay
	/// the ones the manager fills. Without this, a second compare appends every result again, and
	/// ReadSide may take its pull subscription from the earlier run.
	/// </summary>
	public void ClearResults()
	{
		foreach (List<SubscriptionInfo> list in new[] { sourceArticles, targetArticles, sourceOnlyArticles, targetOnlyArticles, differentArticles })
			list.Clear();
		foreach (List<string> list in new[] { sourceSubscribers, targetSubscribers, sourceUnmatched, targetUnmatched, sourceOnlySubscribers, targetOnlySubscribers, differentSubscribers, unmatchedSubscribers })
			list.Clear();
		sourcePullSubscriptions.Clear();
		targetPullSubscriptions.Clear();
		sourcePublicationInfo = null;
		targetPublicationInfo = null;
	}

	/// <summary>
	/// Reads both sides, then sorts the articles into source-only, target-only and different (on
	/// both sides with another subscription database; the source's entry).
	/// </summary>
	public void CompareArticles()
	{
		// A ConnectionFailureException from either publisher's Connect is not caught here and ends
		// the compare.
		sourcePublicationInfo = ReadSide(sourceConn, sourceServer, sourcePubDB, sourcePublication, sourceArticles, sourceSubscribers, sourcePullSubscriptions, sourceUnmatched);
		targetPublicationInfo = ReadSide(targetConn, targetServer, targetPubDB, targetPublication, targetArticles, targetSubscribers, targetPullSubscriptions, targetUnmatched);

		// Names are compared with ==, so case counts. ReadSide gives all articles of a side one
		// DatabaseName, so the different list is all or nothing. Example: source Items, Stock,
		// O'Hara in Copy against target Items, Extra in Copy2 gives source-only Stock and O'Hara,
		// target-only Extra and different Items.
		sourceOnlyArticles.AddRange(sourceArticles.Where(s => !targetArticles.Any(t => t.Article == s.Article)));
		targetOnlyArticles.AddRange(targetArticles.Where(t => !sourceArticles.Any(s => s.Article == t.Article)));
		differentArticles.AddRange(sourceArticles.Where(s => targetArticles.Any(t => t.Article == s.Article && t.DatabaseName != s.DatabaseName)));
	}

	/// <summary>
	/// Returns at once. The worker reads the publications and subscriber lists that CompareArticles
	/// filled, so CompareArticles must run first.
	/// </summary>
	public void CompareSubscribers()
	{
		Worker.RunWorkerAsync();
	}

	private void Worker_DoWork(object sender, DoWorkEventArgs e)
	{
		// Except also drops repeats: source S1, S2, S5 against target S1, S4, S5 gives source-only
		// S2 and target-only S4.
		sourceOnlySubscribers.AddRange(sourceSubscribers.Except(targetSubscribers));
		targetOnlySubscribers.AddRange(targetSubscribers.Except(sourceSubscribers));
		// A subscriber differs when the target has a subscription under its name to another
		// database, e.g. S1 to Copy against S1 to Copy2; Distinct keeps one name per subscriber.
		differentSubscribers.AddRange(sourcePublicationInfo.TransSubscriptions
			.Where(s => targetPublicationInfo.TransSubscriptions.Any(t => t.SubscriberName == s.SubscriberName && t.SubscriptionDBName != s.SubscriptionDBName))
			.Select(s => s.SubscriberName).Distinct());
		// Union keeps the source order and adds target names not yet present: S2, S5 with S5, S4
		// gives S2, S5, S4.
		unmatchedSubscribers.AddRange(sourceUnmatched.Union(targetUnmatched));
	}

	/// <summary>
	/// Reads one side's publication, its articles, its subscribers and the pull subscriptions that
	/// they hold in their subscription databases. A subscriber that holds none matching this side is
	/// added to unmatched.
	/// </summary>
	private TransPublication ReadSide(ServerConnection conn, string server, string pubDB, string publication,
		List<SubscriptionInfo> articles, List<string> subscribers, List<TransPullSubscription> pullSubscriptions, List<string> unmatched)
	{
		conn.Connect();
		TransPublication pub = new ReplicationServer(conn).ReplicationDatabases[pubDB].TransPublications[publication];
		conn.Disconnect();

		foreach (TransSubscription subscription in pub.TransSubscriptions)
		{
			// Each subscriber is listed even when it can't be reached; its empty result then marks
			// it unmatched.
			List<TransPullSubscription> held = ReadPullSubscriptions(subscription);
			subscribers.Add(subscription.SubscriberName);
			pullSubscriptions.AddRange(held);
			if (!held.Any(s => Matches(s, server, pubDB, publication)))
				unmatched.Add(subscription.SubscriberName);
		}

		// The first match across all subscribers, taken in order, gives every article of the side
		// its subscription and database name; with no match, both are empty strings.
		TransPullSubscription first = pullSubscriptions.FirstOrDefault(s => Matches(s, server, pubDB, publication));
		foreach (TransArticle article in pub.TransArticles)
		{
			SubscriptionInfo info = new SubscriptionInfo();
			info.Article = article.Name;
			info.SubscriptionName = first == null ? string.Empty : first.Name;
			info.DatabaseName = first == null ? string.Empty : first.DatabaseName;
			articles.Add(info);
		}
		return pub;
	}

	private static List<TransPullSubscription> ReadPullSubscriptions(TransSubscription subscription)
	{
		ServerConnection conn = new ServerConnection();
		conn.ServerInstance = subscription.SubscriberName;
		try
		{
			conn.Connect();
		}
		catch (ConnectionFailureException)
		{
			// A subscriber that can't be reached gives an empty list instead of ending the
			// compare; other exceptions still pass out.
			return new List<TransPullSubscription>();
		}
		ReplicationDatabase database = new ReplicationServer(conn).ReplicationDatabases[subscription.SubscriptionDBName];
		conn.Disconnect();
		// Where the subscriber's server lists no such database, the result is also empty.
		return database == null ? new List<TransPullSubscription>() : database.TransPullSubscriptions;
	}

	/// <summary>
	/// Matches a pull subscription to a side's publisher, database and publication,
	/// case-insensitively as the form does.
	/// </summary>
	private static bool Matches(TransPullSubscription s, string server, string pubDB, string publication)
	{
		// Example: a pull subscription naming src, shop and SHOPPUB matches server SRC, database
		// Shop and publication ShopPub.
		return s.PublisherName.ToUpper() == server.ToUpper()
			&& s.PublicationDBName.ToUpper() == pubDB.ToUpper()
			&& s.PublicationName.ToUpper() == publication.ToUpper();
	}
}
