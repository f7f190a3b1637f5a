/*
 * Implements IMarshalHelper by forwarding each call directly to
 * System.Runtime.InteropServices.Marshal.
 */
namespace Nokia.CareSuite.Connectivity
{
    internal class MarshalHelper : IMarshalHelper
    {
        bool IMarshalHelper.IsComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.IsComObject(o);
        }

        int IMarshalHelper.ReleaseComObject(object o)
        {
            // Returns the wrapper's reference count left after this release; WezenConnection
            // ignores the value.
            return System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
        }
    }
}
