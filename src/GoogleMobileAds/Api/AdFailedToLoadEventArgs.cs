namespace GoogleMobileAds.Api
{
    using System;

    /// <summary>
    /// This class contains event arguments used when an ad fails to load.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the error message of the failed ad request.
        /// </summary>
        public string Message { get; set; }
    }
}
