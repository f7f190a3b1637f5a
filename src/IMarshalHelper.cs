/*
 * Declares the COM object check and release that WezenConnection calls through a replaceable
 * helper.
 */
namespace Nokia.CareSuite.Connectivity
{
    internal interface IMarshalHelper
    {
        bool IsComObject(object o);

        int ReleaseComObject(object o);
    }
}
