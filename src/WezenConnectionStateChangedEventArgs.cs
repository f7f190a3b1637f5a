namespace Nokia.CareSuite.Connectivity
{
    using System;

    /// <summary>
    /// Feeds the connect events from Wezen to subscribers
    /// </summary>
    public class WezenConnectionStateChangedEventArgs : EventArgs
    {
	    /// <summary>
	    /// Initializes a new instance of the <see cref="WezenConnectionStateChangedEventArgs" /> class.
	    /// </summary>
	    /// <param name="connectionId">The connection id.</param>
	    /// <param name="productConnected">If set to <see langword="true" />, credentials and product type has been read from the Connection Server.</param>
	    public WezenConnectionStateChangedEventArgs(string connectionId, bool productConnected)
        {
            // Stored as given; a null id means no connection, and the arguments are not checked.
            ConnectionId = connectionId;
            // Only true when WezenConnection saw a connection that was both connected and
            // identified, so false also covers a phone that is attached but not yet read.
            ProductConnected = productConnected;
        }

        /// <summary>
        /// If <see langword="null" />, there is no connection. 
        /// </summary>
        public string ConnectionId { get; private set; }

        /// <summary>
        /// If <c>true</c> then the phone is connected to the Connectivity Manager, credentials and the phone's model has been read
        /// and the model is supported. If <c>false</c>, then the phone might be connected, but the credentials and/or the model
        /// has not yet been read or is not supported. 
        /// </summary>
        public bool ProductConnected { get; private set; }
    }
}
