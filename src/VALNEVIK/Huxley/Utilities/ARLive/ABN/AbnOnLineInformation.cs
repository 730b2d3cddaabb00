using System;

namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// The ABN register's details of one ABN.
    /// </summary>
    public class AbnOnLineInformation
    {
        public AbnOnLineStatus Status { get; set; }

        /// <summary>
        /// The 11 digits, without spaces.
        /// </summary>
        public string Abn { get; set; }

        /// <summary>
        /// Since when the ABN has its status.
        /// </summary>
        public DateTime StatusEfectiveFrom { get; set; }

        public bool GstRegistered { get; set; }

        public DateTime? GstEfectiveFrom { get; set; }

        public string EntityType { get; set; }

        public string EntityName { get; set; }

        /// <summary>
        /// The business (trading) name.
        /// </summary>
        public string CompanyName { get; set; }

        public string PostCode { get; set; }
    }
}
