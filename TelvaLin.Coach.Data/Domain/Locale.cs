/*
 * Describes a UI locale by code, display name and text direction. ToString returns Name, so list
 * controls and string formatting show the name.
 */
namespace TelvaLin.Coach.Data.Domain
{
    public class Locale
    {
        public Locale(string code, string name, bool isLTR)
        {
            Code = code;
            Name = name;
            IsLTR = isLTR;
        }
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsLTR { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
