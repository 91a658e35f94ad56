using System.Collections.Generic;

namespace LORVAVEX.PROCNASA.Classes
{
    /// <summary>
    /// The permissions a user holds over a system: permission[Index] tells whether the user has
    /// the permission of that index (dbtabpermit.permiso).
    /// </summary>
    public class CLS_PERMISOS
    {
        private readonly HashSet<int> Granted;

        public CLS_PERMISOS(IEnumerable<int> GrantedIndexes)
        {
            Granted = new HashSet<int>(GrantedIndexes ?? new int[0]);
        }

        public bool this[int Index]
        {
            get { return Granted.Contains(Index); }
        }
    }
}
