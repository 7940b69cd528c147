/*
 * Holds one field's name and text value; Clone returns a shallow copy.
 */
namespace FireFormInterfaces
{
    public class FieldData
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public FieldData Clone()
        {
            return (FieldData)this.MemberwiseClone();
        }
    }
}
