// Stand-in for the hosting application's connectivity selector: it holds the selected connection and
// raises its events when told to, instead of following phones through a connection server.
namespace Nokia.CareSuite.Connectivity
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Holds the selected phone connection and reports its changes, unless the events are suppressed.
    /// </summary>
    [Export(typeof(ISelectedConnection))]
    public class ConnectivitySelector : ISelectedConnection
    {
        private bool suppressed;

        /// <inheritdoc />
        public event EventHandler<SelectedConnectionEventArgs> ConnectionChanged;

        /// <inheritdoc />
        public event EventHandler<SelectedConnectionEventArgs> ConnectionUpdated;

        /// <inheritdoc />
        public IConnection Connection { get; private set; }

        /// <summary>
        /// Selects a connection and raises <see cref="ConnectionChanged" />.
        /// </summary>
        /// <param name="connection">The connection, or <see langword="null" /> when the phone is disconnected.</param>
        public void Select(IConnection connection)
        {
            this.Connection = connection;
            this.Raise(this.ConnectionChanged);
        }

        /// <inheritdoc />
        public void SuppressEvents(bool suppress)
        {
            if (suppress)
            {
                this.SuppressEvents();
            }
            else
            {
                this.ResumeEvents();
                this.Refresh();
            }
        }

        /// <inheritdoc />
        public void SuppressEvents()
        {
            this.suppressed = true;
        }

        /// <inheritdoc />
        public void ResumeEvents()
        {
            this.suppressed = false;
        }

        /// <summary>
        /// Reports the selected connection through <see cref="ConnectionUpdated" />, also when it was updated,
        /// for example once the phone has been identified.
        /// </summary>
        public void Refresh()
        {
            this.Raise(this.ConnectionUpdated);
        }

        private void Raise(EventHandler<SelectedConnectionEventArgs> handler)
        {
            if (handler != null && !this.suppressed)
            {
                handler(this, new SelectedConnectionEventArgs(this.Connection));
            }
        }
    }
}
