/*
 * Holds one domain record that mirrors a stored ModelDomain and links into both a folder tree and
 * a tree of subdomains. fromModel and toModel convert to and from the storage model.
 * insertTreeItem, insertSubDomains and insertFlatListItem walk the subdomain hierarchy recursively
 * to fill tree items, the subDomains collections and a flat indented list. attachToObject and
 * detachFromObject keep the parentFolder or parentDomain links in step with the parent's child
 * collection.
 */
using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;
using static DomainsServers.Windows.DomainWindow;
using System.Collections.ObjectModel;

namespace DomainsServers.Data;
public class DataDomain : NotifyBase, IData
{
    public Guid itemId { get; set; }
    public Guid folderId { get; set; } = Guid.Empty;
    public Guid parentId { get; set; } = Guid.Empty;
    public TreeItem treeItem { get; set; }
    /// <summary>
    /// parentFolder and parentDomain are the live links that toModel reads back, so parentId and
    /// folderId only record where the domain was loaded from.
    /// </summary>
    public DataFolder parentFolder = null;
    public DataDomain parentDomain = null;

    private string _domainName = "";
    public string domainName { get => _domainName; set => setProperty(ref _domainName, value); }

    private string _domainIp = "";
    public string domainIp { get => _domainIp; set => setProperty(ref _domainIp, value); }

    private string _domainComments = "";
    public string domainComments { get => _domainComments; set => setProperty(ref _domainComments, value); }

    private string _domainRegistrar = "";
    public string domainRegistrar { get => _domainRegistrar; set => setProperty(ref _domainRegistrar, value); }

    private double _priceYear = 0;
    public double priceYear { get => _priceYear; set => setProperty(ref _priceYear, value); }

    private DateTime _createdDate = DateTime.Now;
    public DateTime createdDate { get => _createdDate; set => setProperty(ref _createdDate, value); }

    private DateTime _expirationDate = DateTime.Now.AddYears(1);
    public DateTime expirationDate { get => _expirationDate; set => setProperty(ref _expirationDate, value); }

    private DataServer _server = null;
    public DataServer server { get => _server; set => setProperty(ref _server, value); }

    /// <summary>
    /// Built by recursion up the parent chain: a domain "mail" whose parent is "site.org" with no
    /// parent gives "mail.site.org".
    /// </summary>
    public string fullName { get {
            return domainName + (parentDomain != null ? "." + parentDomain.fullName : "");
            }}

    private ObservableCollection<DataDomain> _subDomains = new ObservableCollection<DataDomain>();
    public ObservableCollection<DataDomain> subDomains { get => _subDomains; set => setProperty(ref _subDomains, value); }
    /// <summary>
    /// Children are found by parentId in DataCenter.dataCenter.domains. Each child's own subtree is
    /// built first, and only then does the child take this domain's created and expiration dates
    /// and its parent link.
    /// </summary>
    public void insertTreeItem(ITreeItem parentTreeItem)
    {
        treeItem = TreeItemHelper.treeItemDomain( parentTreeItem, this);
        foreach (DataDomain domain in DataCenter.dataCenter.domains.Where(x=> x.parentId == itemId))
        { 
            domain.insertTreeItem(treeItem);
              domain.createdDate = createdDate;
              domain.expirationDate = expirationDate;
              domain.parentDomain = this;
            subDomains.Add(domain);
        }
    }
    /// <summary>
    /// Links children from the given list in name order, recursing into each child; no tree items
    /// are made here.
    /// </summary>
    internal void insertSubDomains(List<DataDomain> domainsList)
    {
        foreach (DataDomain domain in domainsList.Where(x => x.parentId == itemId).OrderBy(x => x.domainName))
        {
            domain.parentDomain = this;
            subDomains.Add(domain);
            domain.insertSubDomains(domainsList); 
        }
    }
    /// <summary>
    /// Adds only the descendants, not this domain. The indent is two spaces per level, and the
    /// second DomainItem value is fullName with the own name cut off: "mail" under "site.org" at
    /// level 1 gives "  mail" and ".site.org".
    /// </summary>
    internal void insertFlatListItem(int level, ObservableCollection<DomainItem> domainsList)
    {
        foreach (DataDomain domain in subDomains)
        {
            string strLevelIndent = "";
            for (int i = 0; i < level; i++)
            {
                strLevelIndent += "  ";
            }
            strLevelIndent = strLevelIndent ?? "";
            domainsList.Add(new DomainItem(strLevelIndent + domain.domainName, domain.fullName.Substring(domain.domainName.Length), domain));
            domain.insertFlatListItem(level + 1, domainsList);
        }

    }
        /// <summary>
        /// Ticks are turned back into DateTime values. Parent links and server stay unset until the
        /// tree is built.
        /// </summary>
        public static DataDomain fromModel(ModelDomain modelDomain)
        {
            return new DataDomain()
            {
                itemId = modelDomain.itemId,
                folderId = modelDomain.folderId,
                parentId = modelDomain.parentId,
                domainName = modelDomain.domainName,
                domainIp = modelDomain.domainIp,
                domainComments = modelDomain.domainComments,
                priceYear = modelDomain.price_year,
                createdDate = new DateTime (modelDomain.created_date),
                expirationDate = new DateTime (modelDomain.expiration_date),
                domainRegistrar= modelDomain.registrar,
            };

        }
        public ModelDomain toModel()
        {
            return new ModelDomain()
            {
                itemId = itemId,
                domainName = domainName,
                domainIp = server==null? domainIp: server.serverIp,
                domainComments = domainComments ,
                parentId = this.parentDomain == null ? Guid.Empty : this.parentDomain.itemId,
                folderId = this.parentFolder == null ? Guid.Empty : this.parentFolder.itemId,
                price_year = priceYear,
                created_date = createdDate.Ticks,
                expiration_date = expirationDate.Ticks,
                registrar = domainRegistrar,
            };
        }

        /// <summary>
        /// Parents other than a folder or a domain are ignored. Any existing parent link is not
        /// cleared first.
        /// </summary>
        public void attachToObject(IData parentObject)
        {
            if (parentObject is DataFolder) {
                DataFolder pFolder = parentObject as DataFolder;
                pFolder.childItems.Add(this);
                this.parentFolder = pFolder;


            }
            if (parentObject is DataDomain)
            {
                DataDomain pdomain = parentObject as DataDomain;
                pdomain.subDomains.Add(this);
                this.parentDomain= pdomain;


            }
        }

        /// <summary>
        /// When a folder link exists, it is removed and the method returns early, so parentDomain
        /// is left as it was.
        /// </summary>
        public void detachFromObject()
    {
        if (parentFolder != null) {
                parentFolder.childItems.Remove(this);
                parentFolder = null;
                return;
        }
        if (parentDomain != null)
        {
            parentDomain.subDomains.Remove(this);
            parentDomain = null;
        }
    }
}
