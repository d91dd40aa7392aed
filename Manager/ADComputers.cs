/*
 * Reads every computer object under the LDAP path in the "ldap" app setting into tbl_ad_stage
 * records, posts records to a REST endpoint, and runs two database procedures. GetAll returns a
 * list that ExportComputers can take as its input. ExportComputers sends one POST per record to
 * the address held in the static Uri property. ExecuteCleanup calls the two procedures through a
 * database context.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Runtime.InteropServices;
using AssetMan.Data;
using RestSharp;
using System.Configuration;

namespace Manager
{
    /// <summary>
    /// COM view of an ADSI large-integer value. The GUID, the dual interface type and the dispatch
    /// IDs must match the ADSI interface for the cast in Int8ToDateTime to succeed.
    /// </summary>
    [ComImport, Guid("9068270B-0939-11D1-8BE1-00C04FD8D503"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    interface IADsLargeInteger
    {
        [DispId(0x2)]
        int HighPart { get; set; }

        [DispId(0x3)]
        int LowPart { get; set; }
    }

    public class ADComputers
    {
        /// <summary>
        /// Static, so one value is shared by every caller; once ExportComputers fills in its
        /// default address, later calls keep using it.
        /// </summary>
        public static string Uri { get; set; }
        public static List<tbl_ad_stage> GetAll()
        {
            var results = new List<tbl_ad_stage>();

            var entry = new DirectoryEntry(ConfigurationManager.AppSettings["ldap"]);

            // The filter matches only entries whose objectClass is computer; the searcher returns
            // a SearchResult for each match.
            var searcher = new DirectorySearcher(entry)
            {
                Filter = "(objectClass=computer)",
                SizeLimit = int.MaxValue,
                PageSize = int.MaxValue
            };

            var searchResults = searcher.FindAll();
            foreach (SearchResult searchResult in searchResults)
            {
                // Both timestamps take the local time at which each record is built, so they can
                // differ slightly from record to record.
                var computer = new tbl_ad_stage
                {
                    create_timestamp = System.DateTime.Now,
                    modify_timestamp = System.DateTime.Now,
                };

                // Each attribute is copied only when the entry carries it; an absent attribute
                // leaves that field unset instead of throwing on a missing value.
                if (searchResult.GetDirectoryEntry().Properties.Contains("name"))
                {
                    computer.machine_name = searchResult.GetDirectoryEntry().Properties["name"].Value.ToString();
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("distinguishedName"))
                {
                    computer.distinguished_name =
                        searchResult.GetDirectoryEntry().Properties["distinguishedName"].Value.ToString();
                }
                if (searchResult.GetDirectoryEntry().Properties.Contains("dNSHostName"))
                {
                    computer.dns_hostname = searchResult.GetDirectoryEntry().Properties["dNSHostName"].Value.ToString();
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("operatingSystem"))
                {
                    computer.operating_system =
                        searchResult.GetDirectoryEntry().Properties["operatingSystem"].Value.ToString();
                }
                if (searchResult.GetDirectoryEntry().Properties.Contains("operatingSystemServicePack"))
                {
                    computer.operating_system_service_pack =
                        searchResult.GetDirectoryEntry().Properties["operatingSystemServicePack"].Value.ToString();
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("operatingSystemVersion"))
                {
                    computer.operating_system_version =
                        searchResult.GetDirectoryEntry().Properties["operatingSystemVersion"].Value.ToString();
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("whenCreated"))
                {
                    // whenCreated is read as a DateTime and cast directly.
                    computer.when_created = (DateTime)searchResult.GetDirectoryEntry().Properties["whenCreated"].Value;
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("pwdLastSet"))
                {
                    // pwdLastSet and lastLogonTimestamp arrive as COM large-integer objects, so
                    // the first value of each is passed to Int8ToDateTime.
                    computer.pwd_last_set = Int8ToDateTime(searchResult.GetDirectoryEntry().Properties["pwdLastSet"][0]);
                }

                if (searchResult.GetDirectoryEntry().Properties.Contains("lastLogonTimestamp"))
                {
                    computer.last_logon_timestamp = Int8ToDateTime(searchResult.GetDirectoryEntry().Properties["lastLogonTimestamp"][0]);
                }

                results.Add(computer);
            }

            // Disposal runs in reverse order of creation once the loop has finished.
            searchResults.Dispose();
            searcher.Dispose();
            entry.Dispose();

            return results;

        }

        public static DateTime Int8ToDateTime(object timeObject)
        {
            var largeInteger = (IADsLargeInteger)timeObject;
            // LowPart is cast to uint so a negative low half is not sign-extended; for example,
            // HighPart 1 and LowPart -1 give 4294967296 + 4294967295 = 8589934591.
            var integer8 = ((long)largeInteger.HighPart << 32) + (uint)largeInteger.LowPart;
            // FromFileTime reads the value as 100-nanosecond intervals since 1601 UTC and returns
            // it in local time.
            return DateTime.FromFileTime(integer8);
        }

        public static void ExportComputers(IEnumerable<tbl_ad_stage> domainComputers)
        {
            var successCounter = 0;
            var errorCounter = 0;
            // Falls back to the local API when no Uri is set before the call.
            Uri = Uri ?? "http://localhost:40532";
            foreach (var computer in domainComputers)
            {
                // A new request and client are built for each computer, and the record is
                // serialized as the JSON body.
                var request = new RestRequest("/api/Computers", Method.POST)
                {
                    RequestFormat = DataFormat.Json
                };

                var client = new RestClient(Uri);

                request.AddBody(computer);

                var response = client.Execute(request);

                // Only 201 Created counts as a success; any other status, including a failed
                // connection, counts as an error.
                if (response.StatusCode == System.Net.HttpStatusCode.Created)
                {
                    Console.WriteLine("Imported Computer: " + computer.machine_name);
                    successCounter++;
                }
                else
                {
                    errorCounter++;
                    Console.WriteLine("Error Importing Computer: " + computer.machine_name);
                    Console.WriteLine(response.ErrorMessage);
                }
            }

            Console.WriteLine("Success: " + successCounter + " Failed: " + errorCounter);
        }

        public static void ExecuteCleanup()
        {
            using (var context = new assetdbEntities())
            {
                Console.WriteLine("Processing imported computers....");
                // Both procedures run on the same context in this order, so the stage procedure
                // completes before the production one starts.
                context.usp_ad_process_stage();
                context.usp_ad_process_production();
                Console.WriteLine("Cleaning process complete.");
            }
        }
    }
}
