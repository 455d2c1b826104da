/*
 * Checks that AppCmdCaller passes AppCmd's printed text through: site XML, pool attributes and
 * error messages.
 */
using CommonUtilities;
using Xunit;

namespace ZenraRo.Tests
{
    /// <summary>
    /// Runs AppCmdCaller against the AppCmd stand-in that windir points at (stubs/windir, set by .ci/run).
    /// </summary>
    public class AppCmdCallerTests
    {
        private readonly AppCmdCaller appCmdCaller = new AppCmdCaller();

        [Fact]
        public void TheSitesXmlNamesBothSites()
        {
            string sites = appCmdCaller.GetSitesInXmlFormat();

            Assert.Contains("SITE.NAME=\"Default Web Site\"", sites);
            Assert.Contains("SITE.NAME=\"Legacy Site\"", sites);
        }

        [Fact]
        public void EachPoolGivesItsRuntimeVersionAndPipelineMode()
        {
            Assert.Equal("v4.0", appCmdCaller.GetRuntimeVersion(".", "DefaultAppPool"));
            // The trimmed pipeline mode is compared with "Integrated" ignoring case.
            Assert.True(appCmdCaller.IsAppPoolIntegrated(".", "DefaultAppPool"));
            Assert.Equal("v2.0", appCmdCaller.GetRuntimeVersion(".", "Classic .NET AppPool"));
            Assert.False(appCmdCaller.IsAppPoolIntegrated(".", "Classic .NET AppPool"));
        }

        [Fact]
        public void RecyclingAPoolThatDoesNotExistReturnsAppCmdsError()
        {
            // RunAppCmd returns the output untrimmed and ignores the exit code, so the error text
            // comes back with its line break. Only attribute lists are trimmed.
            Assert.Equal("ERROR ( message:Cannot find APPPOOL object with identifier \"NoSuchPool\". )\n", appCmdCaller.RecycleAppPool(".", "NoSuchPool"));
        }
    }
}
