/*
 * Plain data holder for one computer's directory details: names, operating system fields, and
 * DateTime values for the creation, password-set and last-logon times.
 */
using System;

namespace ADModel
{
    public class Computer
    {
        public DateTime InsertDate { get; set; }
        public string Name { get; set; }
        public string DistinguishedName { get; set; }
        public string DnsHostName { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string OperatingSystemServicePack { get; set; }
        public DateTime WhenCreated { get; set; }
        public DateTime PwdLastSet { get; set; }
        public DateTime LastLogonTimeStamp { get; set; }
    }
}
