// Stand-in: the GoogleAnalyticsTracker library (GoogleAnalyticsTracker.Core / .Simple), which sends
// usage events and screen views to an analytics service. There is no network here: each hit is
// built as the parameters it would send and written to the trace output; nothing leaves the machine.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace GoogleAnalyticsTracker.Core
{
    /// <summary>The hit that was built, and whether it was sent (never, here).</summary>
    public class TrackingResult
    {
        public IDictionary<string, string> Parameters { get; set; }
        public bool Success { get; set; }
    }
}

namespace GoogleAnalyticsTracker.Simple
{
    using GoogleAnalyticsTracker.Core;

    public class SimpleTracker
    {
        private readonly string m_trackingAccount;
        private readonly string m_trackingDomain;

        public SimpleTracker(string trackingAccount, string trackingDomain)
        {
            m_trackingAccount = trackingAccount;
            m_trackingDomain = trackingDomain;
        }

        public string UserID { get; set; }

        public Task<TrackingResult> TrackEventAsync(string category, string action, string label, long value)
        {
            return Track(new Dictionary<string, string> {
                { "t", "event" }, { "ec", category }, { "ea", action }, { "el", label }, { "ev", value.ToString() } });
        }

        public Task<TrackingResult> TrackScreenviewAsync(string appName, string appId, string appVersion, string appInstallerId, string screenName)
        {
            return Track(new Dictionary<string, string> {
                { "t", "screenview" }, { "an", appName }, { "aid", appId }, { "av", appVersion }, { "aiid", appInstallerId }, { "cd", screenName } });
        }

        private Task<TrackingResult> Track(Dictionary<string, string> hit)
        {
            hit["tid"] = m_trackingAccount;
            hit["dh"] = m_trackingDomain;
            hit["uid"] = UserID;

            Trace.WriteLine("analytics (not sent): " + string.Join("&", hit.Select(p => p.Key + "=" + p.Value)));
            return Task.FromResult(new TrackingResult { Parameters = hit, Success = false });
        }
    }
}
