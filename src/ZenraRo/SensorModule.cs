using System;
using System.Web;
using CommonUtilities;

namespace ZenraRo
{
    /// <summary>
    /// The sensor's start: an IHttpModule that the site's web.config registers, adding the answer to
    /// the ZenraRo server's queries as the ZenraRo-Data response header
    /// </summary>
    public class SensorModule : IHttpModule
    {
        private ISensorConfiguration sensorConfiguration;

        private IRequestProcessor requestProcessor;

        /// <summary>
        /// Creates the sensor's classes and hooks the sending of the response headers
        /// </summary>
        public void Init(HttpApplication context)
        {
            var encoderDecoder = new EncoderDecoder();
            sensorConfiguration = new SensorConfiguration();
            requestProcessor = new RequestProcessor(new InformationGatherer(new ServerConfigInformationGetter()), new MessagePacker(encoderDecoder), sensorConfiguration, encoderDecoder);
            context.PreSendRequestHeaders += OnPreSendRequestHeaders;
        }

        /// <summary>
        /// Nothing to release
        /// </summary>
        public void Dispose()
        {
        }

        private void OnPreSendRequestHeaders(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (sensorConfiguration.IsZenraRoValid())
            {
                string data = requestProcessor.GetInformation(context.Request.Headers);
                if (!string.IsNullOrEmpty(data))
                {
                    context.Response.AppendHeader("ZenraRo-Data", data);
                }
            }
        }
    }
}
