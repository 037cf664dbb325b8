/*
 * Maps ModelServer objects to and from the servers table through the shared SqliteDb connection.
 * Each call runs one statement: getAll returns every row as a new list, and the writers return
 * SqliteDb's bool.
 */
using DomainsServers.Data.DbModels;
using DomainsServers.Services;
using System.Data;

namespace DomainsServers.Data.DbActions
{
    /// <summary>
    /// SQL of the servers table. Ids are stored as Guid.ToString() text.
    /// </summary>
    public static class DbServers
    {
        public static List<ModelServer> getAll()
        {
            DataTable table = SqliteDb.sqlite.executeSqlSelect("SELECT * FROM `servers`");
            // A failed query gives an empty list, not an error. A NULL cell or id text that
            // Guid.Parse rejects throws.
            return (table?.AsEnumerable() ?? Enumerable.Empty<DataRow>()).Select(row => new ModelServer()
            {
                itemId = Guid.Parse((string)row["id"]),
                folderId = Guid.Parse((string)row["folder_id"]),
                serverName = (string)row["name"],
                serverIp = (string)row["ip"],
            }).ToList();
        }

        public static bool insert(ModelServer model)
        {
            return SqliteDb.sqlite.execSql("INSERT INTO `servers` (`id`, `folder_id`, `name`, `ip`) VALUES (@id, @folder_id, @name, @ip)", parameters(model));
        }

        public static bool update(ModelServer model)
        {
            // Rewrites name, ip and folder of the row with this id; a server at the top of the
            // section carries the folder_id that toModel gives it.
            return SqliteDb.sqlite.execSql("UPDATE `servers` SET `folder_id`=@folder_id, `name`=@name, `ip`=@ip WHERE `id`=@id", parameters(model));
        }

        public static bool delete(Guid itemId)
        {
            return SqliteDb.sqlite.execSql("DELETE FROM `servers` WHERE `id`=@id", new Dictionary<string, object>() { { "@id", itemId.ToString() } });
        }

        private static Dictionary<string, object> parameters(ModelServer model)
        {
            // insert and update both read all four values, so this one dictionary serves both
            // statements.
            return new Dictionary<string, object>()
            {
                { "@id", model.itemId.ToString() },
                { "@folder_id", model.folderId.ToString() },
                { "@name", model.serverName },
                { "@ip", model.serverIp },
            };
        }
    }
}
