using System;

namespace DomainsServers.Data
{
	/// <summary>
	/// Bare IData holder with an item id and its tree item.
	/// </summary>
	public class DataDashboard : IData
	{
		public Guid itemId { get; set; }
		public TreeControl.TreeItem treeItem { get; set; }
	}
}
