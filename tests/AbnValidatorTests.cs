/*
 * Runs the ABN validator against a small register served over HTTP from a temporary CSV file, and
 * against no register at all. StartRegister writes the two-row CSV, starts a RegisterServer on a
 * fixed local URL and returns it, and the test disposes it. Every lookup inside the using block
 * can therefore reach that server. The second test starts no server, so it shows which numbers are
 * turned away before any request and what status a lookup gets when the server cannot be reached.
 */
using System;
using System.IO;
using AbnRegister;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;
using Xunit;

namespace VALNEVIK.Huxley.UI.Controls.Tests
{
    /// <summary>
    /// tests/App.config points AbnLookupServiceUrl at the register these tests start.
    /// </summary>
    public class AbnValidatorTests
    {
        /// <summary>
        /// A header row, then one row per ABN. The cancelled row leaves its Gst and BusinessName
        /// cells empty, and the first test reads these back as not GST-registered and as an empty
        /// company name.
        /// </summary>
        private const string Register = "Abn,AbnStatus,AbnStatusEffectiveFrom,Gst,EntityTypeName,EntityName,BusinessName,AddressPostcode\n" +
                                        "12856015628,Active,2004-03-15,2004-07-01,Australian Private Company,HARBOUR LANE TRADING PTY LTD,Harbour Lane Coffee,2000\n" +
                                        "34284389589,Cancelled,2019-06-30,,Discretionary Trading Trust,The Trustee for Ridge Family Trust,,4000\n";

        /// <summary>The register on the tests' port, with an active and a cancelled ABN.</summary>
        internal static RegisterServer StartRegister()
        {
            var csv = Path.GetTempFileName();
            File.WriteAllText(csv, Register);
            // This URL is the address the validator is configured with, so the validator's lookups
            // reach this server while it runs.
            var register = new RegisterServer(csv, "http://127.0.0.1:8732/abn/");
            register.Start();
            return register;
        }

        [Fact]
        public void A_valid_abn_gets_its_details_from_the_register()
        {
            // The using block disposes the server once the asserts have run.
            using (StartRegister())
            {
                var validator = new AbnOnLineValidator();
                var active = validator.GetAbnOnLineInformation("12856015628");
                var cancelled = validator.GetAbnOnLineInformation("34284389589");
                // This number is not in the register, so it gets None rather than NotFound, which
                // the second test expects only for a register that cannot be reached.
                var unknown = validator.GetAbnOnLineInformation("45123560235");

                Assert.Equal(AbnOnLineStatus.Active, active.Status);
                Assert.Equal(new DateTime(2004, 3, 15), active.StatusEfectiveFrom);
                Assert.True(active.GstRegistered);
                Assert.Equal(new DateTime(2004, 7, 1), active.GstEfectiveFrom);
                Assert.Equal("Australian Private Company", active.EntityType);
                Assert.Equal("HARBOUR LANE TRADING PTY LTD", active.EntityName);
                Assert.Equal("Harbour Lane Coffee", active.CompanyName);
                Assert.Equal("2000", active.PostCode);
                Assert.Equal(AbnOnLineStatus.Cancelled, cancelled.Status);
                Assert.False(cancelled.GstRegistered);
                // The empty BusinessName cell comes back as an empty string, not null.
                Assert.Equal("", cancelled.CompanyName);
                Assert.Equal(AbnOnLineStatus.None, unknown.Status);
            }
        }

        [Fact]
        public void Bad_check_digits_give_None_without_the_register_and_a_register_down_gives_NotFound()
        {
            var validator = new AbnOnLineValidator();
            // Changing the last digit of the active ABN, or dropping that digit, gives None with
            // no server running, so these numbers are rejected before any lookup is tried.
            Assert.Equal(AbnOnLineStatus.None, validator.GetAbnOnLineInformation("12856015629").Status);
            Assert.Equal(AbnOnLineStatus.None, validator.GetAbnOnLineInformation("1285601562").Status);
            // The same number that the first test finds Active is NotFound here, because no
            // register is running.
            Assert.Equal(AbnOnLineStatus.NotFound, validator.GetAbnOnLineInformation("12856015628").Status);
        }
    }
}
