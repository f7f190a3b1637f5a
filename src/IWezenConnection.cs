namespace Nokia.CareSuite.Connectivity
{
    using System;
    using FuseLib;

    /// <summary>
    /// Use this interface to control the Wezen Connection. Do not use the WezenConnection or WezenCommands directly!
    /// </summary>
    [CLSCompliant(false)]
    public interface IWezenConnection
    {
        /// <summary>
        /// Occurs when the connection state changes.
        /// </summary>
        event EventHandler<WezenConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Gets the connection id the Connection Server assigned to the connected phone. When properly connected, then
        /// Wezen can be used to commicate with the phone.
        /// <returns>The connection id, for example 'WP7TETHERED2SST' or null if no phone is connected.</returns>
        /// </summary>
        string ConnectionId { get; }

        /// <summary>
        /// If <c>true</c> then the phone is connected to the Connectivity Manager, credentials and the phone's model has been read
        /// and the model is supported. If <c>false</c>, then the phone might be connected, but the credentials and/or the model
        /// has not yet been read or is not supported. 
        /// </summary>
        bool ProductConnected { get; }

        /// <summary>
        /// Gets the FuseLoader object, which can be used to interact with Wezen.
        /// </summary>
        /// <value>The FuseLoader object.</value>
        FuseLoader FuseLoader { get; }

        /// <summary>
        /// Ignore the events from ConnectivitySelector until Resume is called. Use this when you have sent for example 
        /// the Custom Operation command to the phone and are waiting for it to reboot. This is necessary since otherwise 
        /// Wezen will get an invalid state of the connection in the middle of the operation.
        /// </summary>
        /// <param name="suppress">Always true.</param>
        [Obsolete("Use SuppressEvents() instead of SuppressEvents(true). Use ResumeEvents() and then Refresh() instead of SuppressEvents(false).")]
        void SuppressEvents(bool suppress);

        /// <summary>
        /// Ignore the events from ConnectivitySelector until ResumeEvents is called. Use this when you have sent for example 
        /// the Custom Operation command to the phone and are waiting for it to reboot. This is necessary since otherwise 
        /// Wezen will get an invalid state of the connection in the middle of the operation.
        /// </summary>
        void SuppressEvents();

        /// <summary>
        /// Stop ignoring the events from ConnectivitySelector as previously suppressed by <see cref="SuppressEvents()" />.
        /// It is imperative you call <see cref="SuppressEvents()" /> before this method and then carry out whatever work
        /// is necessary, for example rebooting the phone, before calling this method and ResumeEvents.
        /// 
        /// After calling this method the events are enabled again, but we cannot assume it is ok to reconnect.
        /// In this case, call Refresh, to verify Wezen is connected to the appropriate phone.
        /// </summary>
        void ResumeEvents();

        /// <summary>
        /// Refresh the connection and set the new Wezen connection. The ConnectionStateChanged event is triggered if the product is confirmed. 
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets the DtlConnection object, which can be used to interact with Wezen.
        /// </summary>
        /// <returns>The DtlConnection object.</returns>
        DtlConnection GetDtlConnection();
    }
}
