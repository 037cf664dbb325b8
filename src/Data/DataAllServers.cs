/*
 * Data object attached to the "All Servers" root tree item.
 */
using System;

namespace DomainsServers.Data
{
	public class DataAllServers : IData
	{
		public Guid itemId { get; set; }
		public TreeControl.TreeItem treeItem { get; set; }
	}
}
