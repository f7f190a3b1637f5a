namespace Nokia.CareSuite.Connectivity
{
    /// <summary>
    /// A phone connection as the hosting application's connection server reports it.
    /// </summary>
    public interface IConnection
    {
        /// <summary>
        /// Gets the connection id the Connection Server assigned to the phone, for example 'WP7TETHERED2SST'.
        /// </summary>
        string ConnectionId { get; }

        /// <summary>
        /// Gets a value indicating whether the phone is connected to the Connectivity Manager.
        /// </summary>
        bool ProductConnected { get; }

        /// <summary>
        /// Gets a value indicating whether the phone's credentials and model have been read and the model is supported.
        /// </summary>
        bool ProductIdentified { get; }
    }
}
