/*
 * Data object attached to the "All Domains" root tree item.
 */
using System;

namespace DomainsServers.Data
{
	public class DataAllDomains : IData
	{
		public Guid itemId { get; set; }
		public TreeControl.TreeItem treeItem { get; set; }
	}
}
