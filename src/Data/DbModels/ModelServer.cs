namespace DomainsServers.Data.DbModels
{
    /// <summary>
    /// One row of the servers table.
    /// </summary>
    public class ModelServer
    {
        public Guid itemId { get; set; }
        public Guid folderId { get; set; }
        public string serverName { get; set; } = "";
        public string serverIp { get; set; } = "";
    }
}
