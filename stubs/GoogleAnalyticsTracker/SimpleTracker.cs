// Stand-in: the GoogleAnalyticsTracker library (GoogleAnalyticsTracker.Core / .Simple), which sends
// usage events and screen views to an analytics service. There is no network here: nothing is sent.
using System.Threading.Tasks;
using GoogleAnalyticsTracker.Core;

namespace GoogleAnalyticsTracker.Core
{
    /// <summary>What a hit gives back; nothing is ever sent here.</summary>
    public class TrackingResult
    {
        public bool Success { get; set; }
    }
}

namespace GoogleAnalyticsTracker.Simple
{
    public class SimpleTracker
    {
        public SimpleTracker(string trackingAccount, string trackingDomain)
        {
        }

        public string UserID { get; set; }

        public Task<TrackingResult> TrackEventAsync(string category, string action, string label, long value)
        {
            return Task.FromResult(new TrackingResult());
        }

        public Task<TrackingResult> TrackScreenviewAsync(string appName, string appId, string appVersion, string appInstallerId, string screenName)
        {
            return Task.FromResult(new TrackingResult());
        }
    }
}
