// Replacement for the Whois.NET package, which the package registry here does not serve: a plain
// WHOIS (RFC 3912) client with only the members the program calls. With no server given it starts
// at the root server named by the WHOIS_SERVER setting (default whois.iana.org) and follows the
// referrals the replies name.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace Whois.NET
{
    public class WhoisResponse
    {
        /// <summary>The reply of the last server that answered, the end of the referral chain.</summary>
        public string Raw { get; set; } = "";
    }

    public static class WhoisClient
    {
        private static readonly Regex referral = new Regex(@"^\s*(refer|whois|Registrar WHOIS Server):\s*(\S+)", RegexOptions.Multiline | RegexOptions.IgnoreCase);

        /// <summary>
        /// Asks the server (or, with none, the root server and then each server it refers to, each
        /// once) for the query. timeout is in seconds and bounds each connection; a connection that
        /// fails is tried again up to retries times.
        /// </summary>
        public static WhoisResponse Query(string query, string? server, int port, Encoding? encoding, int timeout, int retries)
        {
            bool followReferrals = string.IsNullOrEmpty(server);
            string? nextServer = followReferrals ? (Environment.GetEnvironmentVariable("WHOIS_SERVER") ?? "whois.iana.org") : server;
            List<string> asked = new List<string>();
            string raw = "";

            while (nextServer != null && !asked.Contains(nextServer, StringComparer.OrdinalIgnoreCase))
            {
                asked.Add(nextServer);
                string reply;
                try
                {
                    reply = ask(nextServer, port, query, encoding ?? Encoding.UTF8, timeout, retries);
                }
                catch (Exception) when (asked.Count > 1)
                {
                    // A referred server that cannot be reached ends the chain; the last reply stands.
                    break;
                }
                raw = reply;

                Match match = referral.Match(reply);
                nextServer = followReferrals && match.Success ? match.Groups[2].Value : null;
            }

            return new WhoisResponse() { Raw = raw };
        }

        private static string ask(string server, int port, string query, Encoding encoding, int timeout, int retries)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using TcpClient client = new TcpClient();
                    client.ReceiveTimeout = client.SendTimeout = timeout * 1000;
                    using CancellationTokenSource cancel = new CancellationTokenSource(TimeSpan.FromSeconds(timeout));
                    client.ConnectAsync(server, port, cancel.Token).AsTask().GetAwaiter().GetResult();

                    using NetworkStream stream = client.GetStream();
                    byte[] request = encoding.GetBytes(query + "\r\n");
                    stream.Write(request, 0, request.Length);

                    using StreamReader reader = new StreamReader(stream, encoding);
                    return reader.ReadToEnd();
                }
                catch (Exception) when (attempt < retries)
                {
                }
            }
        }
    }
}
