/*
 * Tags a class with the form type it handles; Main keeps only "1099-NEC".
 */
using System;

namespace FireFormInterfaces
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FormTypeAttribute : Attribute
    {
        public string FormType { get; }

        public FormTypeAttribute(string formType)
        {
            this.FormType = formType;
        }
    }
}
