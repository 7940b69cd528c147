/*
 * Renders a list of forms into a PDF returned as a stream.
 */
using System.Collections.Generic;
using System.IO;

namespace FireFormInterfaces
{
    public interface IPrint
    {
        Stream PrintToPDF(List<object> forms, PrintParameters parameters);
    }
}
