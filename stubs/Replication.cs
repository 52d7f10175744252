// Stand-in for the SQL Server replication management objects (RMO): reads the databases,
// transactional publications and pull subscriptions of a server file that ServerConnection loaded.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Replication
{
	public sealed class ReplicationServer
	{
		private readonly ServerConnection connection;

		public ReplicationServer(ServerConnection connection)
		{
			this.connection = connection;
		}

		public ReplicationDatabaseCollection ReplicationDatabases
		{
			get
			{
				ReplicationDatabaseCollection databases = new ReplicationDatabaseCollection();
				databases.AddRange(connection.Server.Elements("database").Select(e => new ReplicationDatabase(e)));
				return databases;
			}
		}
	}

	public sealed class ReplicationDatabaseCollection : List<ReplicationDatabase>
	{
		public ReplicationDatabase this[string name] => Find(d => d.Name == name);
	}

	public sealed class ReplicationDatabase
	{
		internal ReplicationDatabase(XElement database)
		{
			Name = (string)database.Attribute("name");
			TransPublications = new TransPublicationCollection();
			TransPublications.AddRange(database.Elements("publication").Select(e => new TransPublication(e)));
			TransPullSubscriptions = database.Elements("pullsubscription").Select(e => new TransPullSubscription
			{
				Name = (string)e.Attribute("name"),
				DatabaseName = Name,
				PublisherName = (string)e.Attribute("publisher"),
				PublicationDBName = (string)e.Attribute("publicationdb"),
				PublicationName = (string)e.Attribute("publication")
			}).ToList();
		}

		public string Name { get; }
		public bool HasPublications => TransPublications.Count > 0;
		public TransPublicationCollection TransPublications { get; }
		public List<TransPullSubscription> TransPullSubscriptions { get; }
	}

	public sealed class TransPublicationCollection : List<TransPublication>
	{
		public TransPublication this[string name] => Find(p => p.Name == name);
	}

	public sealed class TransPublication
	{
		internal TransPublication(XElement publication)
		{
			Name = (string)publication.Attribute("name");
			TransArticles = publication.Elements("article").Select(e => new TransArticle { Name = (string)e.Attribute("name") }).ToList();
			TransSubscriptions = publication.Elements("subscription").Select(e => new TransSubscription
			{
				SubscriberName = (string)e.Attribute("subscriber"),
				SubscriptionDBName = (string)e.Attribute("database")
			}).ToList();
		}

		public string Name { get; }
		public List<TransArticle> TransArticles { get; }
		public List<TransSubscription> TransSubscriptions { get; }
	}

	public sealed class TransArticle
	{
		public string Name { get; set; }
	}

	public sealed class TransSubscription
	{
		public string SubscriberName { get; set; }
		public string SubscriptionDBName { get; set; }
	}

	public sealed class TransPullSubscription
	{
		public string Name { get; set; }
		public string DatabaseName { get; set; }
		public string PublisherName { get; set; }
		public string PublicationDBName { get; set; }
		public string PublicationName { get; set; }
	}
}
