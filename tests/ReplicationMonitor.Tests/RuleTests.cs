/*
 * Checks single rules directly: stored licence values against the form's private
 * CheckRegistryForKey, each of the manager's sorted lists read by reflection after a compare, and
 * ScriptExecutor on hand-built lists. It shares the form collection with JobTests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.SqlServer.Replication;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: the licence terms, the compare's sorting, the script's lookups.
/// </summary>
[Collection("form")]
public sealed class RuleTests
{
	private readonly FormFixture app;

	public RuleTests(FormFixture app)
	{
		this.app = app;
	}

	private static string Day(DateTime day)
	{
		return day.ToString("yyyy-MM-dd");
	}

	/// <summary>
	/// The rows pin the edges. A seven-day trial accepts a start seven days back but not eight days
	/// back or tomorrow. A term of 3 months accepts a start exactly three months back but not a day
	/// earlier. An unreadable date or term is refused, and -,Auth is accepted.
	/// </summary>
	public static IEnumerable<object[]> Licences()
	{
		DateTime today = DateTime.Today;
		yield return new object[] { "-,Auth", true };
		yield return new object[] { Day(today.AddDays(-7)) + ",ExtInfinity", true };
		yield return new object[] { Day(today.AddDays(-8)) + ",ExtInfinity", false };
		yield return new object[] { Day(today.AddDays(1)) + ",ExtInfinity", false };
		yield return new object[] { Day(today.AddMonths(-3)) + ",3", true };
		yield return new object[] { Day(today.AddMonths(-3).AddDays(-1)) + ",3", false };
		yield return new object[] { "someday,ExtInfinity", false };
		yield return new object[] { Day(today) + ",Forever", false };
	}

	[Theory]
	[MemberData(nameof(Licences))]
	public void LicenceTerms(string value, bool allowed)
	{
		FormFixture.StoreLicence(value);
		try
		{
			// The check's result and the Compare button's state must agree.
			Assert.Equal(allowed, app.Call("CheckRegistryForKey"));
			Assert.Equal(allowed, app.Run(() => app.Field<Button>("buttonCompare").Enabled));
		}
		finally
		{
			// Restores the valid licence and re-runs the check, so later tests start with an
			// enabled form.
			FormFixture.StoreLicence(FormFixture.Licence);
			app.Call("CheckRegistryForKey");
		}
	}

	[Theory]
	[InlineData("GetSourceOnlyArticles", "Stock Pull1 Copy,O'Hara Pull1 Copy")]
	[InlineData("GetTargetOnlyArticles", "Extra Pull2 Copy2")]
	[InlineData("GetDifferentArticles", "Items Pull1 Copy")]
	[InlineData("GetDifferentSubscribers", "S1")]
	[InlineData("GetUnmatchedSubscribers", "S2,S5,S4")]
	public void CompareSorting(string getter, string expected)
	{
		app.Compare();
		ReplicationManager manager = app.Field<ReplicationManager>("comPubServer");
		// Calls the getter by name, so one theory covers five lists. An article shows as name,
		// subscription and database, e.g. Items Pull1 Copy, the source's entry for an article
		// whose databases differ.
		IEnumerable list = (IEnumerable)typeof(ReplicationManager).GetMethod(getter).Invoke(manager, null);
		Assert.Equal(expected, string.Join(",", list.Cast<object>().Select(i =>
			i is SubscriptionInfo info ? info.Article + " " + info.SubscriptionName + " " + info.DatabaseName : i)));
	}

	[Theory]
	[InlineData("Items", "Pull1", "exec sp_addarticle @publication = N'P''1', @article = N'Items'|-- pull subscription Pull1 in database Copy: run at the subscriber|exec sp_reinitpullsubscription @publisher = N'O''Neil', @publisher_db = N'Shop', @publication = N'P''1'")]
	[InlineData("Items", "Other", "exec sp_addarticle @publication = N'P''1', @article = N'Items'")]
	[InlineData("Gone", "Pull1", "")]
	public void ScriptLooksUpArticlesAndPullSubscriptions(string article, string subscription, string script)
	{
		List<SubscriptionInfo> items = new List<SubscriptionInfo> { new SubscriptionInfo { Article = article, SubscriptionName = subscription } };
		List<SubscriptionInfo> articles = new List<SubscriptionInfo> { new SubscriptionInfo { Article = "Items" } };
		TransPullSubscription pull = new TransPullSubscription { Name = "Pull1", DatabaseName = "Copy", PublisherName = "O'Neil", PublicationDBName = "Shop", PublicationName = "P'1" };
		new ScriptExecutor("O'Neil", "Shop", "P'1", items, articles, new List<TransPullSubscription> { pull }).Execute();
		// Apostrophes are doubled inside the script but kept in the file name; the Gone row
		// expects an empty file, since no article matches.
		Assert.Equal(script, string.Join("|", File.ReadAllLines("O'Neil_Shop_P'1.sql")));
	}
}
