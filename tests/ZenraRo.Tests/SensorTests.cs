/*
 * Sends HTTP requests carrying the query headers to sites that are already running. It then
 * decodes the ZenraRo-Data header and compares its lines. A wrong password or a missing Data1 must
 * leave the page as it is, with no answer. The tests cover the file list and alert answers,
 * unknown queries, script name and query, and the file and line of a throw.
 */
using System;
using System.IO;
using System.Net;
using CommonUtilities;
using Xunit;

namespace ZenraRo.Tests
{
    /// <summary>
    /// Asks the sites that .ci/run starts, as the ZenraRo server would: site/ on 8080, tests/site/ on 8090,
    /// and on 8100 a copy of tests/site/ whose ZenraRo.dll.config lacks Data1.
    /// </summary>
    public class SensorTests
    {
        private const string ExampleSite = "http://127.0.0.1:8080";

        private const string TestsSite = "http://127.0.0.1:8090";

        private const string SiteWithoutData1 = "http://127.0.0.1:8100";

        private const string Password = "example-password";

        private static readonly EncoderDecoder EncoderDecoder = new EncoderDecoder();

        /// <summary>
        /// Hashes the password the same way RequestProcessor checks it.
        /// </summary>
        private static HttpWebResponse Get(string url, string password, string queries)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers["ZenraRo-Password"] = EncoderDecoder.ConvertToMD5Hash(password);
            request.Headers["ZenraRo-Queries"] = queries;
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                return (HttpWebResponse)e.Response;
            }
        }

        private static string Ask(string url, string queries)
        {
            using (var response = Get(url, Password, queries))
            {
                // A missing header passes null to the Base64 decoding, which throws and fails the
                // test.
                return EncoderDecoder.ConvertFrom64(response.Headers["ZenraRo-Data"]);
            }
        }

        [Fact]
        public void BothQueriesListTheFilesAndTheAlertsOfTheExampleSite()
        {
            string answer = Ask(ExampleSite + "/Default.aspx", "filelist;aspectalerts");

            Assert.StartsWith("filelist: ", answer);
            Assert.Contains("\n  /Default.aspx\n", answer);
            // aspectalerts is answered after filelist, so its count line and four alerts end the
            // answer.
            Assert.EndsWith("\naspectalerts: 4\n  ASPNET_Cookies=false\n  ASPNET_FormsAuthUsingSSL=false\n  ASPNET_SlidingExpiration=true\n  ASPNET_ViewStateUserKey=failure", answer);
        }

        [Theory]
        [InlineData(TestsSite, "wrong-password")]
        [InlineData(SiteWithoutData1, Password)]
        public void AWrongPasswordOrNoData1GetsThePageAndNoAnswer(string site, string password)
        {
            // The module adds a header only when it has an answer, so the page itself must still
            // arrive unchanged.
            using (var response = Get(site + "/Default.aspx", password, "filelist"))
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("The tests' site.", reader.ReadToEnd());
                Assert.Null(response.Headers["ZenraRo-Data"]);
            }
        }

        [Fact]
        public void EachInsecureSettingButATraceLimitedToLocalRequestsGivesItsAlertInOrder()
        {
            // The count line says 11, followed by the alerts in the order the getter lists them.
            Assert.Equal(
                "aspectalerts: 11\n  ASPNET_CustomErrors=off\n  ASPNET_Debugging=true\n  ASPNET_Cookies=false\n  ASPNET_CookielessAuthentication=useuri\n"
                + "  ASPNET_FormsAuthUsingSSL=false\n  ASPNET_SlidingExpiration=true\n  ASPNET_NonUniqueAuthenticationCookie=.ASPXAUTH\n"
                + "  ASPNET_HardcodedCredentials=admin guest \n  ASPNET_ViewStateUserKey=failure\n  ASPNET_ViewStateMac=failure\n  ASPNET_ValidateRequest=failure",
                Ask(TestsSite + "/Default.aspx", "aspectalerts"));
        }

        [Fact]
        public void AnUnknownQueryIsAnsweredWithTheWordAsSent()
        {
            // The unknown word is echoed after the misspelt "uknown" title that RequestProcessor
            // writes.
            Assert.Equal("uknown: nosuchquery", Ask(TestsSite + "/Default.aspx", "nosuchquery"));
        }

        [Fact]
        public void TheRootNamesTheDefaultScriptAndTheQuery()
        {
            // The request path "/" differs from the handling FilePath "/Default.aspx", so the name
            // and the query without "?" are appended.
            Assert.EndsWith("\nscriptname: /Default.aspx\nscriptquery: page=1", Ask(TestsSite + "/?page=1", "filelist"));
        }

        [Fact]
        public void APageThatThrowsGivesItsFileAndTheLineOfTheThrow()
        {
            // Must be the full path, since GetLineNumber matches stack frames against the
            // request's PhysicalPath.
            string path = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site/Throw.aspx"));
            int line = Array.FindIndex(File.ReadAllLines(path), text => text.Contains("throw")) + 1;

            Assert.EndsWith("\nfile: " + path + ":" + line, Ask(TestsSite + "/Throw.aspx", "filelist"));
        }
    }
}
