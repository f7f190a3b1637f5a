// Stand-in for the FuseLib COM interop library: hands out one DTL identifier per connection id.
namespace FuseLib
{
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// The connection services that <see cref="FuseLoaderClass" /> creates.
    /// </summary>
    internal class ConnectionServicesClass : IConnectionServices
    {
        /// <summary>
        /// Shared by every instance, as the runtime knows each connection once for the whole process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> Identifiers = new ConcurrentDictionary<string, string>();

        /// <inheritdoc />
        public string GetConnectionIdentifier(string connectionId)
        {
            return Identifiers.GetOrAdd(connectionId, id => Guid.NewGuid().ToString());
        }
    }
}
