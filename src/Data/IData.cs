namespace DomainsServers.Data
{
    /// <summary>
    /// An object shown by a tree node: a folder, domain, server or one of the "All" markers.
    /// </summary>
    public interface IData
    {
        Guid itemId { get; set; }
        TreeControl.TreeItem treeItem { get; set; }
    }
}
