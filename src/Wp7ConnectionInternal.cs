namespace Nokia.CareSuite.Connectivity
{
    /// <summary>
    /// The only kind of connection that WezenConnection attaches to. A phone is connected first and
    /// identified later, once its credentials and model are read, so its creator sets each value.
    /// </summary>
    public class Wp7ConnectionInternal : IConnection
    {
        /// <summary>
        /// Gets or sets the connection id the Connection Server assigned to the phone.
        /// </summary>
        public string ConnectionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the phone is connected to the Connectivity Manager.
        /// </summary>
        public bool ProductConnected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the phone's credentials and model have been read and the model is supported.
        /// </summary>
        public bool ProductIdentified { get; set; }
    }
}
