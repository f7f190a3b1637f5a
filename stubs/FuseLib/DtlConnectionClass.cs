// Stand-in for the FuseLib COM interop library: keeps what the connection is attached to.
namespace FuseLib
{
    /// <summary>
    /// The DTL connection that <see cref="FuseLoaderClass" /> creates.
    /// </summary>
    internal class DtlConnectionClass : DtlConnection
    {
        /// <inheritdoc />
        public string AttachedIdentifier { get; private set; }

        /// <inheritdoc />
        public void Attach(string identifier)
        {
            this.AttachedIdentifier = identifier;
        }

        /// <inheritdoc />
        public void Detach()
        {
            this.AttachedIdentifier = null;
        }
    }
}
