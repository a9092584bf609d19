/*
 * Event arguments that carry a text message for a failed ad load.
 */
using System;

namespace GoogleMobileAds.Api {
   public class AdFailedToLoadEventArgs : EventArgs {
        public AdFailedToLoadEventArgs() {
        }

        // Summary of occured error.
        public string Message { get; set; }
    }
}
