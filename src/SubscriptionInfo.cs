/// <summary>
/// One article of a publication with the pull subscription that receives it.
/// </summary>
public sealed class SubscriptionInfo
{
	public string Article { get; set; }
	public string SubscriptionName { get; set; }
	public string DatabaseName { get; set; }
}
