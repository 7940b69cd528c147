/*
 * Tags a class with the integer form year it serves; Main keeps 2025.
 */
using System;

namespace FireFormInterfaces
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FormYearAttribute : Attribute
    {
        public int FormYear { get; }

        public FormYearAttribute(int formYear)
        {
            this.FormYear = formYear;
        }
    }
}
