/*
 * Tests WhoisService against a fake WHOIS server on the loopback address. Each test starts the
 * listener and runs serve, which answers each expected connection in turn with a canned reply. The
 * service's result and fields are then checked, and awaiting serve confirms every reply was
 * consumed. Dispose stops the listener and clears WHOIS_SERVER.
 */
using DomainsServers.Services;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DomainsServers.Tests;

/// <summary>
/// WhoisService against a WHOIS server that the test runs on 127.0.0.1 port 43, named as the root
/// server by the WHOIS_SERVER setting.
/// </summary>
public class WhoisServiceTests : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 43);

    public WhoisServiceTests()
    {
        Environment.SetEnvironmentVariable("WHOIS_SERVER", "127.0.0.1");
    }

    public void Dispose()
    {
        listener.Stop();
        // Clearing the setting keeps the local server address from leaking into other tests.
        Environment.SetEnvironmentVariable("WHOIS_SERVER", null);
    }

    /// <summary>
    /// Answers one connection per reply, in order, after reading the query line.
    /// </summary>
    private async Task serve(params string[] replies)
    {
        foreach (string reply in replies)
        {
            using TcpClient client = await listener.AcceptTcpClientAsync();
            using NetworkStream stream = client.GetStream();
            // The query line must be read before replying. Disposing the client then closes the
            // connection, which ends the reply.
            await new StreamReader(stream).ReadLineAsync();
            await stream.WriteAsync(Encoding.UTF8.GetBytes(reply));
        }
    }

    /// <summary>
    /// Discards every posted callback, so a continuation that resumes on the captured context never
    /// runs.
    /// </summary>
    private class BlockedContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback callback, object state)
        {
        }
    }

    [Fact]
    public async Task ParseDomain_FollowsReferralAndFillsFields()
    {
        listener.Start();
        Task server = serve(
            "domain: TEST\nrefer: localhost\nRegistrar: Root Registry\n",
            "Domain Name: example.test\nRegistrar: Example Registrar\nCreation Date: 2001-02-03\nRegistrar Registration Expiration Date: 2031-02-03\n");

        // As the domain dialog does: it blocks on Result on the UI thread, whose context cannot run
        // a continuation meanwhile.
        WhoisService whois = new WhoisService();
        SynchronizationContext previous = SynchronizationContext.Current;
        // Only the synchronous start of parseDomain runs under the blocked context. Restoring the
        // previous context right after keeps the test's own awaits working.
        SynchronizationContext.SetSynchronizationContext(new BlockedContext());
        Task<bool> lookup = whois.parseDomain("example.test");
        SynchronizationContext.SetSynchronizationContext(previous);
        // The 30-second bound makes a deadlock fail the test instead of hanging it.
        Assert.True(lookup.Wait(TimeSpan.FromSeconds(30)) && lookup.Result);
        await server;

        Assert.Equal("Example Registrar", whois.registrarName);
        Assert.Equal(new DateTime(2001, 2, 3), whois.creationDate);
        Assert.Equal(new DateTime(2031, 2, 3), whois.expirationDate);
    }

    [Fact]
    public async Task ParseDomain_UnknownDomainKeepsRootRecordOut()
    {
        listener.Start();
        Task server = serve("domain: ORG\nrefer: localhost\ncreated: 1985-01-01\n", "No match for \"NOSUCH.ORG\".\n");

        WhoisService whois = new WhoisService();
        // An unmatched domain still counts as success.
        Assert.True(await whois.parseDomain("nosuch.org"));
        await server;

        // MinValue shows the root server's "created: 1985-01-01" line was not taken as the
        // domain's date.
        Assert.Equal(DateTime.MinValue, whois.creationDate);
    }

    [Fact]
    public async Task ParseDomain_FailsOnRateLimitOrWithNoServer()
    {
        listener.Start();
        Task server = serve("Your IP has been restricted due to excessive access, please wait a bit\n");
        Assert.False(await new WhoisService().parseDomain("example.test"));
        await server;

        // With the listener stopped, the connection is refused, and parseDomain must return false
        // rather than throw.
        listener.Stop();
        Assert.False(await new WhoisService().parseDomain("example.test"));
    }
}
