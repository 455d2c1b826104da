/*
 * Reads the ASP.NET settings that apply to the application root and turns each risky one into an
 * alert string shaped like "ASPNET_Name=value". GetServerConfigurations opens the configuration
 * once and hands the same object to thirteen private checks in a fixed order. Each check returns
 * the "ok" constant or an alert, and only alerts are kept, so the list follows the call order.
 * Several checks also read HttpContext.Current, either its trace setting or its handler, so the
 * method must run inside a live request. The constant is the only state shared between the checks.
 */
using System.Web.Configuration;
using System.Configuration;
using System.Collections.Generic;
using System;
using System.Web;
using System.Web.UI;

namespace ZenraRo
{
    /// <summary>
    /// Implementation of IServerConfigInformationGetter to return information about asp.net configuration
    /// </summary>
    public class ServerConfigInformationGetter : IServerConfigInformationGetter
    {
        /// <summary>
        /// OK constant to check if alert is found while looking at configurations
        /// </summary>
        const string IDS_OK = "ok";

        /// <summary>
        /// Gets the list of all the configurations related to asp.net
        /// </summary>
        /// <returns>List<string></returns>
        public List<string> GetServerConfigurations()
        {
            List<string> alerts = new List<string>();
            string alert;
            // The "~" path is the application root, and the object returned carries the merged
            // settings for that level, so values inherited from parent configuration files also
            // count.
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration("~");

            // Every check is called the same way, and comparing the result with IDS_OK is what
            // keeps passing checks out of the result. An alert string that happened to equal "ok"
            // would be dropped.
            alert = CheckErrorMessages(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckTrace(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckDebugging(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckCookies(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckCookielessSessionState(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckCookielessAuthentication(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckFormsAuthUsingSSL(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckSlidingExpiration(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckNonUniqueAuthenticationCookie(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckHardcodedCredentials(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckViewStateUserKey(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckViewStateMac(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            alert = CheckValidateRequest(config);
            if (alert != IDS_OK)
                alerts.Add(alert);

            // An empty list means that every check passed.
            return alerts;
        }

        private string CheckErrorMessages(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var customErrors = (CustomErrorsSection)config.GetSection("system.web/customErrors");

            // Mode is an enum whose lowercased name is compared. Only Off raises the alert; On and
            // RemoteOnly pass.
            if (customErrors.Mode.ToString().ToLower() == "off")
            {
                alert = "ASPNET_CustomErrors=off";
            }

            return alert;
        }

        private string CheckTrace(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var trace = (TraceSection)config.GetSection("system.web/trace");

            // Config trace that is on but not limited to local requests raises the alert. The else
            // branch catches trace that is off in config but on for the current request, and gives
            // the same string.
            if (trace.Enabled && !trace.LocalOnly)
            {
                alert = "ASPNET_Trace=enabled";
            }
            else if (!trace.Enabled && HttpContext.Current.Trace.IsEnabled)
            {
                alert = "ASPNET_Trace=enabled";
            }

            return alert;
        }

        private string CheckDebugging(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var compilation = (CompilationSection)config.GetSection("system.web/compilation");

            // Debug is a bool, and its ToString gives "True", which is why the value is lowercased
            // before the compare.
            if (compilation.Debug.ToString().ToLower() == "true")
            {
                alert = "ASPNET_Debugging=true";
            }

            return alert;
        }

        private string CheckCookies(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var httpCookies = (HttpCookiesSection)config.GetSection("system.web/httpCookies");

            // The alert fires only when httpOnlyCookies is false in config.
            if (httpCookies.HttpOnlyCookies.ToString().ToLower() == "false")
            {
                alert = "ASPNET_Cookies=false";
            }

            return alert;
        }

        private string CheckCookielessSessionState(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var sessionState = (SessionStateSection)config.GetSection("system.web/sessionState");

            // Of the cookieless modes, only UseUri raises the alert; UseCookies, AutoDetect and
            // UseDeviceProfile pass.
            if (sessionState.Cookieless.ToString().ToLower() == "useuri")
            {
                alert = "ASPNET_CookielessSessionState=useuri";
            }

            return alert;
        }

        private string CheckCookielessAuthentication(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var authentication = (AuthenticationSection)config.GetSection("system.web/authentication");

            // This check and the next four each read the authentication section again and act only
            // in Forms mode; Windows, None and other modes return "ok".
            if (authentication.Mode == AuthenticationMode.Forms)
            {
                if (authentication.Forms.Cookieless.ToString().ToLower() == "useuri")
                {
                    alert = "ASPNET_CookielessAuthentication=useuri";
                }
            }

            return alert;
        }

        private string CheckFormsAuthUsingSSL(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var authentication = (AuthenticationSection)config.GetSection("system.web/authentication");

            if (authentication.Mode == AuthenticationMode.Forms)
            {
                // RequireSSL is a bool, so its lowercased text "false" means forms cookies may
                // travel without SSL.
                if (authentication.Forms.RequireSSL.ToString().ToLower() == "false")
                {
                    alert = "ASPNET_FormsAuthUsingSSL=false";
                }
            }

            return alert;
        }

        private string CheckSlidingExpiration(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var authentication = (AuthenticationSection)config.GetSection("system.web/authentication");

            if (authentication.Mode == AuthenticationMode.Forms)
            {
                // Only the value true raises this alert.
                if (authentication.Forms.SlidingExpiration.ToString().ToLower() == "true")
                {
                    alert = "ASPNET_SlidingExpiration=true";
                }
            }

            return alert;
        }

        private string CheckNonUniqueAuthenticationCookie(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var authentication = (AuthenticationSection)config.GetSection("system.web/authentication");

            if (authentication.Mode == AuthenticationMode.Forms)
            {
                // ToUpper makes the name compare case-insensitive, so ".aspxauth" also raises the
                // alert.
                if (authentication.Forms.Name.ToUpper() == ".ASPXAUTH")
                {
                    alert = "ASPNET_NonUniqueAuthenticationCookie=.ASPXAUTH";
                }
            }

            return alert;
        }

        private string CheckHardcodedCredentials(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var authentication = (AuthenticationSection)config.GetSection("system.web/authentication");

            if (authentication.Mode == AuthenticationMode.Forms)
            {
                // The alert only appears when the credentials element holds at least one user
                // entry.
                if (authentication.Forms.Credentials.Users.Count > 0)
                {
                    alert = "";

                    // Only the user names are collected, each followed by a space. For users admin
                    // and guest the alert is "ASPNET_HardcodedCredentials=admin guest ", with a
                    // trailing space.
                    for (int i = 0; i < authentication.Forms.Credentials.Users.Count; i++)
                    {
                        alert = alert + authentication.Forms.Credentials.Users[i].Name + " ";
                    }

                    alert = "ASPNET_HardcodedCredentials=" + alert;
                }   
            }

            return alert;
        }

        private string CheckViewStateUserKey(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;

            // This check reads the page serving the current request, not the config argument. Any
            // handler that is not a Page returns "ok".
            if (HttpContext.Current.Handler is Page)
            {
                Page page = (Page)HttpContext.Current.Handler;
                if (page == null)
                {
                    return alert;
                }

                // A null key and an empty key give the same failure alert.
                if (page.ViewStateUserKey == null)
                {
                    alert = "ASPNET_ViewStateUserKey=failure";
                }
                else if (page.ViewStateUserKey.Length == 0)
                {
                    alert = "ASPNET_ViewStateUserKey=failure";
                }
            }

            return alert;
        }

        private string CheckViewStateMac(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;

            if (HttpContext.Current.Handler is Page)
            {
                Page page = (Page)HttpContext.Current.Handler;
                if (page != null)
                {
                    // The page's own flag is checked first. Only when the page allows the MAC is
                    // the pages section consulted, and a false value at either level raises the
                    // same alert.
                    if (!page.EnableViewStateMac)
                    {
                        alert = "ASPNET_ViewStateMac=failure";
                    }
                    else
                    {
                        var pages = (PagesSection)config.GetSection("system.web/pages");
                        if (!pages.EnableViewStateMac)
                        {
                            alert = "ASPNET_ViewStateMac=failure";
                        }
                    }
                }
            }

            return alert;
        }

        private string CheckValidateRequest(System.Configuration.Configuration config)
        {
            string alert = IDS_OK;
            var pages = (PagesSection)config.GetSection("system.web/pages");

            // ValidateRequest comes from the pages section only, so a page that sets it for itself
            // is not seen here.
            if (!pages.ValidateRequest)
            {
                alert = "ASPNET_ValidateRequest=failure";
            }

            return alert;
        }
    }
}
