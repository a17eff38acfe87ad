/*
 * Holds a name and four info strings, with Info allocated by __Initialize__.
 */
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;

namespace CustomerInfo2011Unit
{
    #region TCustomerInfoRecord

    [TUnitName("CustomerInfo2011Unit")]
    [StructLayout(LayoutKind.Auto)]
    public struct TCustomerInfoRecord
    {
        public string[] Info;
        public string Name;

        public void __Initialize__()
        {
            Info = new string[4];
        }

        public void CopyInfo()
        {
            // Struct copies share the Info array; cloning gives this copy its own.
            Info = (string[])Info.Clone();
        }
    }

    #endregion
}
