using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.Utilities.ARLive.ABN
{
    /// <summary>
    /// Checks an ABN: first its check digits, then, for a valid one, its details in the ABN
    /// register at the address in the app setting AbnLookupServiceUrl (asked as
    /// "{AbnLookupServiceUrl}?abn={abn}", answering JSON).
    /// </summary>
    public class AbnOnLineValidator
    {
        private static readonly int[] Weights = { 10, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };

        /// <summary>
        /// Status None for an invalid ABN or one the register does not know, NotFound when the
        /// register can't be reached, otherwise its details with status Active or Cancelled.
        /// </summary>
        public AbnOnLineInformation GetAbnOnLineInformation(string abn)
        {
            if (!IsValid(abn))
            {
                return new AbnOnLineInformation { Status = AbnOnLineStatus.None, Abn = abn };
            }

            AbnDetails details;
            try
            {
                var url = ConfigurationHelper.Instance.GetAppSetting("AbnLookupServiceUrl", string.Empty);
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                using (var json = new MemoryStream(Encoding.UTF8.GetBytes(client.DownloadString(url + "?abn=" + abn))))
                {
                    details = (AbnDetails)new DataContractJsonSerializer(typeof(AbnDetails)).ReadObject(json);
                }
            }
            catch (WebException)
            {
                return new AbnOnLineInformation { Status = AbnOnLineStatus.NotFound, Abn = abn };
            }

            if (!string.IsNullOrEmpty(details.Message))
            {
                return new AbnOnLineInformation { Status = AbnOnLineStatus.None, Abn = abn };
            }

            return new AbnOnLineInformation
            {
                Status = details.AbnStatus == "Active" ? AbnOnLineStatus.Active : AbnOnLineStatus.Cancelled,
                Abn = details.Abn,
                StatusEfectiveFrom = ParseDate(details.AbnStatusEffectiveFrom).Value,
                GstRegistered = !string.IsNullOrEmpty(details.Gst),
                GstEfectiveFrom = ParseDate(details.Gst),
                EntityType = details.EntityTypeName,
                EntityName = details.EntityName,
                CompanyName = details.BusinessName?.FirstOrDefault() ?? string.Empty,
                PostCode = details.AddressPostcode
            };
        }

        /// <summary>
        /// 11 digits whose weighted sum, after 1 is taken from the first digit, divides by 89.
        /// </summary>
        private static bool IsValid(string abn)
        {
            if (abn == null || abn.Length != Weights.Length || !abn.All(char.IsDigit))
            {
                return false;
            }

            var sum = Weights.Select((weight, i) => weight * (abn[i] - '0' - (i == 0 ? 1 : 0))).Sum();
            return sum % 89 == 0;
        }

        /// <summary>
        /// The register writes dates as yyyy-MM-dd; an empty one is no date.
        /// </summary>
        private static DateTime? ParseDate(string date)
        {
            return string.IsNullOrEmpty(date) ? (DateTime?)null : DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The register's answer, as it names its fields.
        /// </summary>
        [DataContract]
        private class AbnDetails
        {
            [DataMember] public string Abn { get; set; }
            [DataMember] public string AbnStatus { get; set; }
            [DataMember] public string AbnStatusEffectiveFrom { get; set; }
            [DataMember] public string Gst { get; set; }
            [DataMember] public string EntityTypeName { get; set; }
            [DataMember] public string EntityName { get; set; }
            [DataMember] public string[] BusinessName { get; set; }
            [DataMember] public string AddressPostcode { get; set; }
            [DataMember] public string Message { get; set; }
        }
    }
}
