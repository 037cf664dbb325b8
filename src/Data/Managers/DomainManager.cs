using DomainsServers.Data.DbActions;
using DomainsServers.Data.DbModels;
using DomainsServers.Data.TreeControl;

namespace DomainsServers.Data.Managers
{
    /// <summary>
    /// Reads, adds, edits and deletes domains, keeping the database row, DataCenter's list, the
    /// parent links and the tree in step.
    /// </summary>
    public static class DomainManager
    {
        /// <summary>
        /// Reads on the calling thread: DataCenter starts all loads at once on one connection.
        /// </summary>
        public static Task<List<DataDomain>> getDomains()
        {
            return Task.FromResult(DbDomains.getAll().Select(DataDomain.fromModel).ToList());
        }

        /// <summary>
        /// The parent node's object decides the parent: a folder, a parent domain, or none for the
        /// section. The row is written after the links, since toModel reads the ids from them.
        /// </summary>
        public static void createDomain(ITreeItem parentTreeItem, ModelDomain modelDomain)
        {
            DataDomain domain = DataDomain.fromModel(modelDomain);
            domain.itemId = Guid.NewGuid();
            domain.attachToObject(parentTreeItem.dataObject);
            domain.insertTreeItem(parentTreeItem);
            DataCenter.dataCenter.domains.Add(domain);
            DbDomains.insert(domain.toModel());
            DataCenter.dataCenter.updateObjectLinks();
        }

        public static void editDomain(DataDomain domain, ModelDomain modelDomain)
        {
            domain.domainName = modelDomain.domainName;
            domain.domainIp = modelDomain.domainIp;
            domain.domainComments = modelDomain.domainComments;
            domain.priceYear = modelDomain.price_year;
            domain.createdDate = new DateTime(modelDomain.created_date);
            domain.expirationDate = new DateTime(modelDomain.expiration_date);
            domain.domainRegistrar = modelDomain.registrar;
            domain.treeItem.itemName = domain.domainName;
            // Links first: toModel writes the linked server's IP, which must follow the new IP.
            DataCenter.dataCenter.updateObjectLinks();
            DbDomains.update(domain.toModel());
        }

        /// <summary>
        /// Subdomains go with their parent, so no row is left that the tree cannot show.
        /// </summary>
        public static void deleteDomain(DataDomain domain)
        {
            foreach (DataDomain subDomain in domain.subDomains.ToList())
            {
                deleteDomain(subDomain);
            }
            domain.detachFromObject();
            domain.treeItem.parentTreeItem.childItems.Remove(domain.treeItem);
            DataCenter.dataCenter.domains.Remove(domain);
            DbDomains.delete(domain.itemId);
            DataCenter.dataCenter.updateObjectLinks();
        }
    }
}
