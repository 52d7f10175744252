using System.Collections.Generic;

/// <summary>
/// Removes items from both sides' lists, so the next script of either side leaves them out.
/// </summary>
public sealed class ArticleRemover
{
	private readonly List<string> items;
	private readonly List<string> sourceSubscribers;
	private readonly List<string> targetSubscribers;

	public ArticleRemover(List<string> items, List<string> sourceSubscribers, List<string> targetSubscribers)
	{
		this.items = items;
		this.sourceSubscribers = sourceSubscribers;
		this.targetSubscribers = targetSubscribers;
	}

	public void Remove()
	{
		foreach (string item in items)
		{
			sourceSubscribers.RemoveAll(s => s == item);
			targetSubscribers.RemoveAll(s => s == item);
		}
	}
}
