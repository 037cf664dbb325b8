/*
 * Maps ModelDomain objects to and from rows of the domains table through the shared SqliteDb
 * connection. getAll reads every row into a new list. insert, update and delete each send one
 * parameterized statement and pass back SqliteDb's bool result. insert and update share one
 * parameter builder, so a new column needs its name in both SQL strings, in parameters and in
 * getAll.
 */
using DomainsServers.Data.DbModels;
using DomainsServers.Services;
using System.Data;

namespace DomainsServers.Data.DbActions
{
    /// <summary>
    /// SQL of the domains table. Ids are stored as Guid.ToString() text, dates as ticks.
    /// </summary>
    public static class DbDomains
    {
        public static List<ModelDomain> getAll()
        {
            // executeSqlSelect gives null when a query fails, as the tests show for a missing
            // table. The null check below turns that into an empty list instead of an exception.
            DataTable table = SqliteDb.sqlite.executeSqlSelect("SELECT * FROM `domains`");
            // Each text cell is cast directly, so a NULL cell (DBNull) or id text that Guid.Parse
            // rejects throws and the whole read fails. Convert accepts whichever numeric type the
            // reader returns and gives double or long.
            return (table?.AsEnumerable() ?? Enumerable.Empty<DataRow>()).Select(row => new ModelDomain()
            {
                itemId = Guid.Parse((string)row["id"]),
                folderId = Guid.Parse((string)row["folder_id"]),
                parentId = Guid.Parse((string)row["parent_id"]),
                domainName = (string)row["name"],
                domainIp = (string)row["ip"],
                domainComments = (string)row["comments"],
                price_year = Convert.ToDouble(row["price_year"]),
                created_date = Convert.ToInt64(row["created_date"]),
                expiration_date = Convert.ToInt64(row["expiration_date"]),
                registrar = (string)row["registrar"],
            }).ToList();
        }

        public static bool insert(ModelDomain model)
        {
            // The id comes from the model, so the caller chooses it; DomainManager.createDomain
            // sets a new Guid first.
            return SqliteDb.sqlite.execSql("INSERT INTO `domains` (`id`, `folder_id`, `parent_id`, `name`, `ip`, `comments`, `price_year`, `created_date`, `expiration_date`, `registrar`) " +
                "VALUES (@id, @folder_id, @parent_id, @name, @ip, @comments, @price_year, @created_date, @expiration_date, @registrar)", parameters(model));
        }

        public static bool update(ModelDomain model)
        {
            // Only the row whose id text equals the model's itemId changes, and the id itself is
            // never rewritten.
            return SqliteDb.sqlite.execSql("UPDATE `domains` SET `folder_id`=@folder_id, `parent_id`=@parent_id, `name`=@name, `ip`=@ip, `comments`=@comments, " +
                "`price_year`=@price_year, `created_date`=@created_date, `expiration_date`=@expiration_date, `registrar`=@registrar WHERE `id`=@id", parameters(model));
        }

        public static bool delete(Guid itemId)
        {
            // Removes this row only. DomainManager.deleteDomain reaches subdomain rows by calling
            // this once for each of them.
            return SqliteDb.sqlite.execSql("DELETE FROM `domains` WHERE `id`=@id", new Dictionary<string, object>() { { "@id", itemId.ToString() } });
        }

        private static Dictionary<string, object> parameters(ModelDomain model)
        {
            return new Dictionary<string, object>()
            {
                { "@id", model.itemId.ToString() },
                { "@folder_id", model.folderId.ToString() },
                { "@parent_id", model.parentId.ToString() },
                { "@name", model.domainName },
                { "@ip", model.domainIp },
                { "@comments", model.domainComments },
                { "@price_year", model.price_year },
                { "@created_date", model.created_date },
                { "@expiration_date", model.expiration_date },
                { "@registrar", model.registrar },
            };
        }
    }
}
