/*
 * Builds one script per call to Execute and overwrites the file each time. Each constructor fills
 * one input: a whole publication, articles checked against a second list and looked up among pull
 * subscriptions, or subscribers checked against a second list. The two-list forms let a caller
 * pass the chosen items together with the manager's current list, so anything since removed from
 * that list is skipped. The one-list forms pass the same list twice and so keep every item.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.Replication;

/// <summary>
/// Writes a T-SQL script, "server_database_publication.sql" in the working folder, for a
/// publication, for articles with their pull subscriptions, or for subscribers. Every value goes
/// in as a procedure parameter.
/// </summary>
public sealed class ScriptExecutor
{
	private readonly string server, database, publication;
	private readonly TransPublication publicationInfo;
	private readonly List<SubscriptionInfo> articleItems, articles;
	private readonly List<TransPullSubscription> pullSubscriptions;
	private readonly List<string> subscriberItems, subscribers;

	public ScriptExecutor(string server, string database, string publication, TransPublication publicationInfo)
	{
		this.server = server;
		this.database = database;
		this.publication = publication;
		this.publicationInfo = publicationInfo;
	}

	public ScriptExecutor(string server, string database, string publication, List<SubscriptionInfo> articles, List<TransPullSubscription> pullSubscriptions)
		: this(server, database, publication, articles, articles, pullSubscriptions)
	{
	}

	public ScriptExecutor(string server, string database, string publication, List<SubscriptionInfo> items, List<SubscriptionInfo> articles, List<TransPullSubscription> pullSubscriptions)
		: this(server, database, publication, (TransPublication)null)
	{
		this.articleItems = items;
		this.articles = articles;
		this.pullSubscriptions = pullSubscriptions;
	}

	public ScriptExecutor(string server, string database, string publication, List<string> subscribers)
		: this(server, database, publication, subscribers, subscribers)
	{
	}

	public ScriptExecutor(string server, string database, string publication, List<string> items, List<string> subscribers)
		: this(server, database, publication, (TransPublication)null)
	{
		this.subscriberItems = items;
		this.subscribers = subscribers;
	}

	/// <summary>
	/// Sections follow a fixed order: publication, articles, subscribers. When no item passes its
	/// filter, the file is still written, empty.
	/// </summary>
	public void Execute()
	{
		StringBuilder script = new StringBuilder();
		if (publicationInfo != null)
		{
			script.AppendLine("exec sp_addpublication @publication = " + Quote(publication));
			foreach (TransArticle article in publicationInfo.TransArticles)
				script.AppendLine(AddArticle(article.Name));
			foreach (TransSubscription subscription in publicationInfo.TransSubscriptions)
				script.AppendLine(AddSubscription(subscription.SubscriberName) + ", @destination_db = " + Quote(subscription.SubscriptionDBName));
		}
		if (articleItems != null)
		{
			// Items are kept when their article name appears in articles: item Gone against
			// articles Items writes nothing.
			foreach (SubscriptionInfo item in articleItems.Where(i => articles.Any(a => a.Article == i.Article)))
			{
				script.AppendLine(AddArticle(item.Article));
				// The pull subscription is found by name alone; with no match, as for a name
				// Other, only the sp_addarticle line is written. Lines are written per article, so
				// two articles that share Pull2 write its two lines twice.
				TransPullSubscription pull = pullSubscriptions.FirstOrDefault(s => s.Name == item.SubscriptionName);
				if (pull != null)
				{
					script.AppendLine("-- pull subscription " + pull.Name + " in database " + pull.DatabaseName + ": run at the subscriber");
					script.AppendLine("exec sp_reinitpullsubscription @publisher = " + Quote(pull.PublisherName)
						+ ", @publisher_db = " + Quote(pull.PublicationDBName) + ", @publication = " + Quote(pull.PublicationName));
				}
			}
		}
		if (subscriberItems != null)
		{
			foreach (string item in subscriberItems.Where(subscribers.Contains))
				script.AppendLine(AddSubscription(item));
		}
		// The file name uses the raw names, so O'Neil, Shop and P'1 give O'Neil_Shop_P'1.sql.
		File.WriteAllText(server + "_" + database + "_" + publication + ".sql", script.ToString());
	}

	private string AddArticle(string article)
	{
		return "exec sp_addarticle @publication = " + Quote(publication) + ", @article = " + Quote(article);
	}

	private string AddSubscription(string subscriber)
	{
		return "exec sp_addsubscription @publication = " + Quote(publication) + ", @subscriber = " + Quote(subscriber);
	}

	private static string Quote(string value)
	{
		// The N prefix makes a Unicode literal, and each quote is doubled: O'Hara becomes
		// N'O''Hara'.
		return "N'" + value.Replace("'", "''") + "'";
	}
}
