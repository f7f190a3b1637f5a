// Stand-in for the FuseLib COM interop library: only the members that the library calls.
namespace FuseLib
{
    /// <summary>
    /// Maps the connection ids of the Connection Server to the DTL identifiers of the runtime.
    /// </summary>
    public interface IConnectionServices
    {
        /// <summary>
        /// Gets the DTL identifier for a connection id.
        /// </summary>
        /// <param name="connectionId">The connection id, for example 'WP7TETHERED2SST'.</param>
        /// <returns>The DTL identifier, the same each time for the same connection id.</returns>
        string GetConnectionIdentifier(string connectionId);
    }
}
