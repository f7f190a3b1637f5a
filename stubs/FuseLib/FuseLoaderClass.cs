// Stand-in for the FuseLib COM interop library: the creatable class behind FuseLoader.
namespace FuseLib
{
    /// <summary>
    /// The creatable loader class.
    /// </summary>
    public class FuseLoaderClass : FuseLoader
    {
        /// <inheritdoc />
        public DtlConnection CreateDtlConnection()
        {
            return new DtlConnectionClass();
        }

        /// <inheritdoc />
        public IConnectionServices CreateConnectionServices()
        {
            return new ConnectionServicesClass();
        }
    }
}
