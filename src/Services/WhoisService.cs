using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Whois.NET;

namespace DomainsServers.Services
{
	public class WhoisService
	{
		public string registrarName { get; set; } = "";
		public DateTime creationDate { get; set; } = DateTime.MinValue;
		public DateTime expirationDate { get; set; } = DateTime.MinValue;

		/// <summary>
		/// Runs the blocking query on the thread pool. Returns false on the rate-limit reply or an
		/// exception, and true even if no field matched. The await does not come back to the
		/// caller's context, so a caller that blocks on Result (the domain dialog) cannot deadlock.
		/// </summary>
		public async Task<bool> parseDomain(string domainName)
		{
			return await Task.Run(() =>
			{
				try
				{
					WhoisResponse response = WhoisClient.Query(domainName, null, 43, null, 600, 10);
					// Relative path, so the file lands in the current working directory.
					File.WriteAllText($"whois_{domainName}_.txt", response.Raw);
					string raw = response.Raw;
					if (raw.Contains("Your IP has been restricted due to excessive access, please wait a bit"))
					{
						return false;
					}
					string[] lines = raw.Split('\n');

					// When a field repeats, the later line wins. Fields that are missing keep
					// their previous values on a reused instance.
					foreach (string line in lines)
					{
						if (line.StartsWith("Registrar:"))
						{
							registrarName = line.Substring(10).Trim();
						}
						if (line.StartsWith("registrar:"))
						{
							registrarName = line.Substring(10).Trim();
						}

						if (line.StartsWith("Creation Date:"))
						{
							// Each offset equals the prefix length, e.g. "Creation Date:" is 14
							// characters. An unparsable date stores DateTime.MinValue.
							DateTime.TryParse(line.Substring(14).Trim(), out DateTime ss);
							creationDate = ss;
						}
						if (line.StartsWith("created:"))
						{
							DateTime.TryParse(line.Substring(8).Trim(), out DateTime ss);
							creationDate = ss;
						}

						if (line.StartsWith("Registrar Registration Expiration Date:"))
						{
							DateTime.TryParse(line.Substring(39).Trim(), out DateTime ss);
							expirationDate = ss;
						}

						if (line.StartsWith("paid-till:"))
						{
							DateTime.TryParse(line.Substring(10).Trim(), out DateTime ss);
							expirationDate = ss;
						}
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine($"[{ex.Message}]\r\n{ex.StackTrace}");
					return false;
				}

				return true;
			}).ConfigureAwait(false);
		}
	}
}
