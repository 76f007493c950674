/*
 * Event data for a failed ad load, carrying only a settable message string.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public AdFailedToLoadEventArgs() : base()
        {
        }

        public string Message
        {
            get;
            set;
        }
    }
}
