/*
 * Holds one domains row exactly as DbDomains reads and writes it; DataDomain.fromModel and toModel
 * convert it to and from the bound object.
 */
namespace DomainsServers.Data.DbModels
{
    /// <summary>
    /// One row of the domains table. Dates are DateTime ticks.
    /// </summary>
    public class ModelDomain
    {
        public Guid itemId { get; set; }
        public Guid folderId { get; set; }
        public Guid parentId { get; set; }
        public string domainName { get; set; } = "";
        public string domainIp { get; set; } = "";
        public string domainComments { get; set; } = "";
        public double price_year { get; set; }
        /// <summary>
        /// new DateTime(created_date) turns the ticks back into a date, as DomainManager.editDomain
        /// does.
        /// </summary>
        public long created_date { get; set; }
        public long expiration_date { get; set; }
        /// <summary>
        /// Text members start as "" so a new model writes no NULL, which getAll's string casts
        /// could not read back.
        /// </summary>
        public string registrar { get; set; } = "";
    }
}
