/*
 * Holds the in-memory lists of domains, folders and servers and builds the navigation tree from
 * them. The first read of the shared instance opens the SQLite database, loads all three lists
 * through the managers and builds the tree, and regenerateTree repeats that load and rebuild
 * later. generateTree places only top-level entries itself, hands each one to its own
 * insertTreeItem, publishes the new sections through treeSections, and then relinks domains to
 * servers by IP. The selected item is tracked here, so changing the selection clears the flag on
 * the previous item.
 */
using DomainsServers.Data.Managers;
using DomainsServers.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace DomainsServers.Data
{
	public class DataCenter : NotifyBase
	{
		/// <summary>
		/// Created on the first read of dataCenter and reused on every later read.
		/// </summary>
		private static DataCenter _dataCenter;
		public TreeControl.TreeSection sectionDomains;
		public TreeControl.TreeSection sectionServers;

		/// <summary>
		/// These lists are replaced wholesale by regenerateTree and read by generateTree and
		/// updateObjectLinks.
		/// </summary>
		public List<DataDomain> domains = new List<DataDomain>();
		public List<DataFolder> folders = new List<DataFolder>();
		public List<DataServer> servers = new List<DataServer>();

		private ObservableCollection<TreeControl.ITreeItem> _treeSections = new ObservableCollection<TreeControl.ITreeItem>();
		private TreeControl.TreeItem _selectedTreeItem;

		/// <summary>
		/// The connection has to be open before regenerateTree runs, because the managers load
		/// through the database.
		/// </summary>
		public static DataCenter dataCenter
		{
			get
			{
				if (_dataCenter == null)
				{
					_dataCenter = new DataCenter();
					if (!_dataCenter.connectToDb())
					{
						// The start stops here, as the tree and every edit need the open database.
						throw new InvalidOperationException("Unable to open the database " + PathMap.pathDb);
					}
					_dataCenter.regenerateTree();
				}

				return _dataCenter;
			}
		}
		public ObservableCollection<TreeControl.ITreeItem> treeSections
		{
			get
			{
				return _treeSections;
			}
			set
			{
				setProperty(ref _treeSections, value);
			}
		}

		public TreeControl.TreeItem selectedTreeItem
		{
			get
			{
				return _selectedTreeItem;
			}
			set
			{
				// The old item has to be unflagged before setProperty overwrites the field, or its
				// reference is lost and it stays marked as selected.
				if (_selectedTreeItem != null)
					_selectedTreeItem.isSelected = false;

				setProperty(ref _selectedTreeItem, value);

				if (_selectedTreeItem != null)
					_selectedTreeItem.isSelected = true;
			}
		}
		/// <summary>
		/// Builds both sections from scratch and reassigns sectionDomains and sectionServers, so
		/// items from an earlier call are no longer reachable from the sections.
		/// </summary>
		public void generateTree()
		{
			List<TreeControl.ITreeItem> items = new List<TreeControl.ITreeItem>();

			//DOMAINS
			sectionDomains = new TreeControl.TreeSection()
			{
				itemName = "Domains",
				isExpanded = true,
				sectionIcon = Material.Icons.MaterialIconKind.Wan,
				contextMenuType = TreeControl.ContextMenuTypes.Domains,
			};

			items.Add(sectionDomains);
			sectionDomains.childItems.Add(new TreeControl.TreeRootItem()
			{
				itemName = "All Domains",
				dataObject = new DataAllDomains(),
				itemIcon = Material.Icons.MaterialIconKind.Domain,
				isExpanded = false,
				iconColor = System.Windows.Media.Colors.DimGray,
				parentTreeItem = null,
			});

			//SERVERS
			sectionServers = new TreeControl.TreeSection()
			{
				itemName = "Servers",
				isExpanded = true,
				sectionIcon = Material.Icons.MaterialIconKind.Wan,
				contextMenuType = TreeControl.ContextMenuTypes.Servers,
			};

			items.Add(sectionServers);
			sectionServers.childItems.Add(new TreeControl.TreeRootItem()
			{
				itemName = "All Servers",
				dataObject = new DataAllServers(),
				itemIcon = Material.Icons.MaterialIconKind.Domain,
				isExpanded = false,
				iconColor = System.Windows.Media.Colors.Black,
				parentTreeItem = null,
			});


			// Only root folders are placed here, so a folder with a parentId is skipped. The type
			// match is an exact string comparison, so "domain" in lower case would be left out.
			foreach (var folder in folders.Where(x => x.folderType == "DOMAIN" && x.parentId == Guid.Empty))
			{
				folder.insertTreeItem(sectionDomains, "DOMAIN");
			}

			foreach (var folder in folders.Where(x => x.folderType == "SERVER" && x.parentId == Guid.Empty))
			{
				folder.insertTreeItem(sectionServers, "SERVER");
			}

			// A domain goes at the section root only when it has neither a folder nor a parent.
			// Servers are filtered on folderId alone.
			foreach (DataDomain domain in domains.Where(x => x.folderId == Guid.Empty && x.parentId == Guid.Empty))
			{
				domain.insertTreeItem(sectionDomains);
			}

			foreach (DataServer server in servers.Where(x => x.folderId == Guid.Empty))
			{
				server.insertTreeItem(sectionServers);
			}

			// Replaces the collection through the setter instead of editing the old one.
			treeSections = new ObservableCollection<TreeControl.ITreeItem>(items);

			// Links are rebuilt last, once the lists for this pass are final.
			updateObjectLinks();
		}

		/// <summary>
		/// Returns true once the connection is open. A failure inside setConnection is logged and
		/// gives false.
		/// </summary>
		private bool connectToDb()
		{
			Console.WriteLine("Local Connection to: " + PathMap.pathDb);
			// On a first run the database starts as a copy of the empty template in the Resources
			// folder beside the executing assembly. An exception from this copy is not caught here
			// and leaves the dataCenter getter.
			if (!System.IO.File.Exists(PathMap.pathDb))
			{
				System.IO.File.Copy(
					System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resources", "empty.db"),
					PathMap.pathDb);
			}

			if (System.IO.File.Exists(PathMap.pathDb))
			{
				try
				{
					// Backup current DB
					try
					{
						System.IO.File.Copy(PathMap.pathDb, PathMap.backupPath());
					}
					catch
					{

					}

					Services.SqliteDb.sqlite.setConnection(PathMap.pathDb);
					return true;
				}
				catch (Exception ex)
				{
					Services.SqliteDb.sqlite.debugError(ex.Message);
				}
			}
			return false;
		}

		/// <summary>
		/// Starts the three loads together, then reads each Result, which blocks until that load
		/// has finished.
		/// </summary>
		internal void regenerateTree()
		{
			var foldersTask = FolderManager.getFolders();
			var serversTask = ServerManager.getServers();
			var domainsTask = DomainManager.getDomains();

			Task.WhenAll(foldersTask, serversTask, domainsTask);

			folders = foldersTask.Result;
			servers = serversTask.Result;
			domains = domainsTask.Result;

			generateTree();
		}

		/// <summary>
		/// Every server's list is cleared first, so repeated calls do not add a domain twice. Each
		/// domain goes to the first server whose serverIp equals its domainIp. If two servers share
		/// an IP, only the first gets the domain, and a domain with no matching server has its
		/// server reset to null.
		/// </summary>
		public void updateObjectLinks()
		{
			foreach (DataServer server in servers)
			{
				server.domainsList.Clear();
			}

			foreach (var dataDomain in domains)
			{
				DataServer? server = servers.FirstOrDefault(x => x.serverIp == dataDomain.domainIp);
				if (server != null)
				{
					dataDomain.server = server;
					server.domainsList.Add(dataDomain);
				}
				else
					dataDomain.server = null;
			}
		}
	}
}
