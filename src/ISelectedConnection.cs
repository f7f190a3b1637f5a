namespace Nokia.CareSuite.Connectivity
{
    using System;

    /// <summary>
    /// The phone connection that the hosting application has selected. The hosting application hands it in
    /// through MEF.
    /// </summary>
    public interface ISelectedConnection
    {
        /// <summary>
        /// Occurs when another connection is selected.
        /// </summary>
        event EventHandler<SelectedConnectionEventArgs> ConnectionChanged;

        /// <summary>
        /// Occurs when the selected connection is updated, for example once the phone has been identified.
        /// </summary>
        event EventHandler<SelectedConnectionEventArgs> ConnectionUpdated;

        /// <summary>
        /// Gets the selected connection, or <see langword="null" /> if there is none.
        /// </summary>
        IConnection Connection { get; }

        /// <summary>
        /// Ignore the events until resumed.
        /// </summary>
        /// <param name="suppress">If <c>true</c>, the same as <see cref="SuppressEvents()" />; if <c>false</c>,
        /// <see cref="ResumeEvents" /> and then <see cref="Refresh" />.</param>
        void SuppressEvents(bool suppress);

        /// <summary>
        /// Ignore the events until <see cref="ResumeEvents" /> is called.
        /// </summary>
        void SuppressEvents();

        /// <summary>
        /// Stop ignoring the events. Raises nothing by itself.
        /// </summary>
        void ResumeEvents();

        /// <summary>
        /// Reports the selected connection again through <see cref="ConnectionUpdated" />.
        /// </summary>
        void Refresh();
    }
}
