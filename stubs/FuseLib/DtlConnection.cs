// Stand-in for the FuseLib COM interop library: only the members that the library calls.
namespace FuseLib
{
    /// <summary>
    /// A connection to one phone through the runtime's DTL layer.
    /// </summary>
    public interface DtlConnection
    {
        /// <summary>
        /// Gets the DTL identifier this connection is attached to, or <see langword="null" /> if it is detached.
        /// </summary>
        string AttachedIdentifier { get; }

        /// <summary>
        /// Attaches this connection to the phone with the given DTL identifier, releasing any earlier one.
        /// </summary>
        /// <param name="identifier">The DTL identifier given by <see cref="IConnectionServices" />.</param>
        void Attach(string identifier);

        /// <summary>
        /// Detaches this connection from its phone.
        /// </summary>
        void Detach();
    }
}
