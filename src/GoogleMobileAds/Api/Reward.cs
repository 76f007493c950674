/*
 * Event data for an ad reward, holding its type name and numeric amount.
 */
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public Reward() : base()
        {
        }

        public string Type
        {
            get;
            set;
        }

        public double Amount
        {
            get;
            set;
        }
    }
}
