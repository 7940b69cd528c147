/*
 * Tags a print class with the file name Main gives its PDF.
 */
using System;

namespace FireFormInterfaces
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrintAttribute : Attribute
    {
        public string FileName { get; }

        public PrintAttribute(string fileName)
        {
            this.FileName = fileName;
        }
    }
}
