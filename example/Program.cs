namespace Nokia.CareSuite.Connectivity.Example
{
    using System;
    using System.ComponentModel.Composition.Hosting;

    /// <summary>
    /// Does the hosting application's part: composes the library with the selector and follows the phones
    /// whose connection ids are given on the command line.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(WezenConnection).Assembly),
                new AssemblyCatalog(typeof(ConnectivitySelector).Assembly));
            var container = new CompositionContainer(catalog);
            // The cast is needed because Select exists only on ConnectivitySelector, not on
            // ISelectedConnection.
            var selector = (ConnectivitySelector)container.GetExportedValue<ISelectedConnection>();
            var wezen = container.GetExportedValue<IWezenConnection>();
            wezen.ConnectionStateChanged += (sender, e) => Console.WriteLine(
                "  state: id {0}, product connected {1}, DTL attached to {2}",
                Show(e.ConnectionId),
                e.ProductConnected,
                Show(wezen.GetDtlConnection().AttachedIdentifier));

            foreach (var connectionId in args)
            {
                Console.WriteLine("Select phone '{0}', connected:", connectionId);
                var connection = new Wp7ConnectionInternal { ConnectionId = connectionId, ProductConnected = true };
                selector.Select(connection);
                Console.WriteLine("Phone '{0}' identified:", connectionId);
                // Setting the property raises nothing, so Refresh is what reports the identified
                // phone through ConnectionUpdated.
                connection.ProductIdentified = true;
                selector.Refresh();
            }

            Console.WriteLine("SuppressEvents, then the phone disconnects:");
            wezen.SuppressEvents();
            selector.Select(null);
            Console.WriteLine("ResumeEvents:");
            wezen.ResumeEvents();
            Console.WriteLine("Refresh:");
            // The tests expect a selection made while events were suppressed to reach the
            // connection only at this Refresh, not at ResumeEvents.
            wezen.Refresh();

            // Taken before disposal so its attachment can still be read once the container is
            // gone.
            var dtlConnection = wezen.GetDtlConnection();
            container.Dispose();
            Console.WriteLine("Disposed: DTL attached to {0}", Show(dtlConnection.AttachedIdentifier));
        }

        private static string Show(string value)
        {
            // Example: null prints as none and "A" prints as 'A'.
            return value == null ? "none" : "'" + value + "'";
        }
    }
}
