// Stand-in for Borland's VCL.NET runtime (Borland.Delphi), which no registry serves: the two
// attributes that the Delphi for .NET compiler puts on units and class methods.
using System;

namespace Borland.Delphi
{
    [AttributeUsage(AttributeTargets.All)]
    public class TUnitNameAttribute : Attribute
    {
        public readonly string UnitName;

        public TUnitNameAttribute(string aUnitName)
        {
            this.UnitName = aUnitName;
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class TMethodAttribute : Attribute
    {
        public readonly int Kind;

        public TMethodAttribute(int aKind)
        {
            this.Kind = aKind;
        }
    }
}
