namespace DomainsServers.Data.DbModels
{
    /// <summary>
    /// One row of the folders table; folderType is "DOMAIN" or "SERVER".
    /// </summary>
    public class ModelFolder
    {
        public Guid folderId { get; set; }
        public Guid parentId { get; set; }
        public string folderName { get; set; } = "";
        public string folderType { get; set; } = "";
    }
}
