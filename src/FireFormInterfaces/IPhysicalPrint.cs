/*
 * Sends a list of forms to a printer under the given parameters.
 */
using System.Collections.Generic;

namespace FireFormInterfaces
{
    public interface IPhysicalPrint
    {
        void Print(List<object> forms, PrintParameters parameters);
    }
}
