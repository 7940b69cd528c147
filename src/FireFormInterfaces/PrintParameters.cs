using System.Collections.Generic;
using System.Drawing;

namespace FireFormInterfaces
{
    public class PrintParameters
    {
        public enum FormKindEnum { Agency, Taxpayer }
        public enum PrintTypeEnum { Blank, PrePrinted }

        /// <summary>
        /// Defaults are Agency, Blank and not a draft, the first enum members.
        /// </summary>
        public FormKindEnum FormKind { get; set; }
        /// <summary>
        /// Names carry a slot number, e.g. "AccountNumber#2". The tests expect names with no field
        /// in the template to be ignored.
        /// </summary>
        public List<FieldData> DefaultData { get; set; } = new List<FieldData>();
        public bool IsDraft { get; set; }
        public PrintTypeEnum PrintType { get; set; }

        /// <summary>
        /// Moves the printed page, in points: positive X to the right, positive Y down the paper.
        /// </summary>
        public PointF PrePrintedOffset { get; set; }

        /// <summary>
        /// Points added to the printed page's width and height.
        /// </summary>
        public SizeF PrePrintedSizeOffset { get; set; }
    }
}
