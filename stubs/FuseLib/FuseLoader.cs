// Stand-in for the FuseLib COM interop library: only the members that the library calls.
namespace FuseLib
{
    /// <summary>
    /// Creates the objects that talk to the phone connection runtime.
    /// </summary>
    public interface FuseLoader
    {
        /// <summary>
        /// Creates a DTL connection that is not attached to any phone.
        /// </summary>
        /// <returns>The new DTL connection.</returns>
        DtlConnection CreateDtlConnection();

        /// <summary>
        /// Creates the connection services, which turn connection ids into DTL identifiers.
        /// </summary>
        /// <returns>The new connection services.</returns>
        IConnectionServices CreateConnectionServices();
    }
}
