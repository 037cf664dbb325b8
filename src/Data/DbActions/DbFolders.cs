/*
 * Maps ModelFolder objects to and from the folders table through the shared SqliteDb connection,
 * in the same way as the domain and server tables. getAll reads every row into a new list, and
 * insert, update and delete each run one parameterized statement and return SqliteDb's bool.
 */
using DomainsServers.Data.DbModels;
using DomainsServers.Services;
using System.Data;

namespace DomainsServers.Data.DbActions
{
    /// <summary>
    /// SQL of the folders table. Ids are stored as Guid.ToString() text.
    /// </summary>
    public static class DbFolders
    {
        public static List<ModelFolder> getAll()
        {
            DataTable table = SqliteDb.sqlite.executeSqlSelect("SELECT * FROM `folders`");
            // A failed query, where the table is null, gives an empty list. A NULL cell or id text
            // that Guid.Parse rejects throws.
            return (table?.AsEnumerable() ?? Enumerable.Empty<DataRow>()).Select(row => new ModelFolder()
            {
                folderId = Guid.Parse((string)row["id"]),
                parentId = Guid.Parse((string)row["parent_id"]),
                folderName = (string)row["name"],
                folderType = (string)row["type"],
            }).ToList();
        }

        public static bool insert(ModelFolder model)
        {
            return SqliteDb.sqlite.execSql("INSERT INTO `folders` (`id`, `parent_id`, `name`, `type`) VALUES (@id, @parent_id, @name, @type)", parameters(model));
        }

        public static bool update(ModelFolder model)
        {
            // Moving a folder is a change of parent_id; the id in WHERE is never rewritten.
            return SqliteDb.sqlite.execSql("UPDATE `folders` SET `parent_id`=@parent_id, `name`=@name, `type`=@type WHERE `id`=@id", parameters(model));
        }

        public static bool delete(Guid folderId)
        {
            // Deletes this row only; FolderManager.deleteFolder removes what the folder holds
            // before calling this.
            return SqliteDb.sqlite.execSql("DELETE FROM `folders` WHERE `id`=@id", new Dictionary<string, object>() { { "@id", folderId.ToString() } });
        }

        private static Dictionary<string, object> parameters(ModelFolder model)
        {
            return new Dictionary<string, object>()
            {
                { "@id", model.folderId.ToString() },
                { "@parent_id", model.parentId.ToString() },
                { "@name", model.folderName },
                { "@type", model.folderType },
            };
        }
    }
}
