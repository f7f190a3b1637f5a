namespace Nokia.CareSuite.Connectivity
{
    using System;

    /// <summary>
    /// Carries the connection that the selector reports as selected or updated.
    /// </summary>
    public class SelectedConnectionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedConnectionEventArgs" /> class.
        /// </summary>
        /// <param name="connection">The selected connection, or <see langword="null" /> if there is none.</param>
        public SelectedConnectionEventArgs(IConnection connection)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// Gets the selected connection. If <see langword="null" />, there is no connection.
        /// </summary>
        public IConnection Connection { get; private set; }
    }
}
