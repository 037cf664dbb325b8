/*
 * Exercises the three table classes against a real SQLite file. The constructor copies empty.db
 * into a new temp folder and connects SqliteDb to it. Each test then writes through insert, update
 * and delete and reads the result back with getAll. Dispose closes the connection, leaves the
 * folder and deletes it. Because xUnit makes a new instance for each test, every test starts with
 * empty tables.
 */
using DomainsServers.Data.DbActions;
using DomainsServers.Data.DbModels;
using DomainsServers.Services;

// SqliteDb is a process-wide singleton and setConnection changes the current directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DomainsServers.Tests;

/// <summary>
/// Each test runs on a fresh copy of the shipped empty.db, as the program's first start makes.
/// </summary>
public class DatabaseTests : IDisposable
{
    /// <summary>
    /// Each test instance gets a new, uniquely named folder, so runs never share a database file.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory("DomainsServers.Tests").FullName;

    public DatabaseTests()
    {
        string dbPath = Path.Combine(folder, "main.db");
        // empty.db must sit beside the test assembly; File.Copy throws if it is missing.
        File.Copy(Path.Combine(AppContext.BaseDirectory, "empty.db"), dbPath);
        SqliteDb.sqlite.setConnection(dbPath);
    }

    public void Dispose()
    {
        // Closing first releases the database file, so the delete below can remove it.
        SqliteDb.sqlite.closeConnection();
        // setConnection moved the current directory into the temp folder; this moves it back out
        // before the folder is deleted.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Folders_InsertReadUpdateDelete()
    {
        ModelFolder folder = new ModelFolder() { folderId = Guid.NewGuid(), parentId = Guid.NewGuid(), folderName = "Clients", folderType = "DOMAIN" };
        Assert.True(DbFolders.insert(folder));
        // Assert.Single fails unless exactly one row is read. Strict equivalence compares every
        // property in both directions, so each column must round trip.
        Assert.Equivalent(folder, Assert.Single(DbFolders.getAll()), strict: true);

        // Every field changes, including parentId to Guid.Empty and the type to "SERVER", so an
        // update that skipped a column would fail the next check.
        folder.parentId = Guid.Empty;
        folder.folderName = "Old clients";
        folder.folderType = "SERVER";
        Assert.True(DbFolders.update(folder));
        Assert.Equivalent(folder, Assert.Single(DbFolders.getAll()), strict: true);

        Assert.True(DbFolders.delete(folder.folderId));
        // After delete, the table reads back as an empty list, not null.
        Assert.Empty(DbFolders.getAll());
    }

    [Fact]
    public void Servers_InsertReadUpdateDelete()
    {
        ModelServer server = new ModelServer() { itemId = Guid.NewGuid(), folderId = Guid.NewGuid(), serverName = "web-1", serverIp = "192.0.2.10" };
        Assert.True(DbServers.insert(server));
        Assert.Equivalent(server, Assert.Single(DbServers.getAll()), strict: true);

        server.folderId = Guid.Empty;
        server.serverName = "web-2";
        server.serverIp = "192.0.2.20";
        Assert.True(DbServers.update(server));
        Assert.Equivalent(server, Assert.Single(DbServers.getAll()), strict: true);

        Assert.True(DbServers.delete(server.itemId));
        Assert.Empty(DbServers.getAll());
    }

    [Fact]
    public void Domains_InsertReadUpdateDelete()
    {
        // expiration_date carries 7 extra ticks, so a date column that lost precision below a
        // second would fail the equality check.
        ModelDomain domain = new ModelDomain()
        {
            itemId = Guid.NewGuid(),
            folderId = Guid.NewGuid(),
            parentId = Guid.Empty,
            domainName = "example",
            domainIp = "192.0.2.10",
            domainComments = "main site",
            price_year = 12.5,
            created_date = new DateTime(2020, 1, 2, 3, 4, 5).Ticks,
            expiration_date = new DateTime(2030, 1, 2, 3, 4, 5).Ticks + 7,
            registrar = "Example Registrar",
        };
        Assert.True(DbDomains.insert(domain));
        Assert.Equivalent(domain, Assert.Single(DbDomains.getAll()), strict: true);

        domain.folderId = Guid.Empty;
        domain.parentId = Guid.NewGuid();
        domain.domainName = "www";
        domain.domainIp = "192.0.2.20";
        // An empty string must come back as "" and not NULL, since getAll casts the cell to
        // string.
        domain.domainComments = "";
        domain.price_year = 9.99;
        // Adding TicksPerDay moves each date by exactly one day, which must survive the update
        // unchanged.
        domain.created_date += TimeSpan.TicksPerDay;
        domain.expiration_date += TimeSpan.TicksPerDay;
        domain.registrar = "Other Registrar";
        Assert.True(DbDomains.update(domain));
        Assert.Equivalent(domain, Assert.Single(DbDomains.getAll()), strict: true);

        Assert.True(DbDomains.delete(domain.itemId));
        Assert.Empty(DbDomains.getAll());
    }

    [Fact]
    public void IsItemExists_FindsOnlyStoredIds()
    {
        Guid stored = Guid.NewGuid();
        // folderId is left at its default, so an empty Guid is written and read like any other.
        DbServers.insert(new ModelServer() { itemId = stored, serverName = "web-1", serverIp = "192.0.2.10" });

        Assert.True(SqliteDb.sqlite.isItemExists(stored, "servers"));
        // A fresh Guid was never inserted, so the lookup must miss.
        Assert.False(SqliteDb.sqlite.isItemExists(Guid.NewGuid(), "servers"));
    }

    [Fact]
    public void StatementOnMissingTable_GivesFalseOrNull()
    {
        // A statement on a missing table must give false rather than throw.
        Assert.False(SqliteDb.sqlite.execSql("DELETE FROM `missing` WHERE `id`=@id", new Dictionary<string, object>() { { "@id", "x" } }));
        // A failed select gives null, which the getAll methods turn into an empty list.
        Assert.Null(SqliteDb.sqlite.executeSqlSelect("SELECT * FROM `missing`"));
    }
}
