/*
 * Event data that carries a custom native template ad to event handlers.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeEventArgs() : base()
        {
        }

        public CustomNativeTemplateAd nativeAd {
            get;
            set;
        }
    }
}
