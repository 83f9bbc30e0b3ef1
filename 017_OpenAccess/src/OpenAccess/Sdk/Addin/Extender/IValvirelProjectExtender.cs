/*
 * Declares an interface of five read-write properties: two bools, two strings and one int.
 */
using System;
using System.Runtime.InteropServices;

namespace OpenAccess.Sdk.Addin.Extender
{
    #region Interfaces
    /// <summary>
    /// Dual lets COM clients call these properties through IDispatch late binding or directly
    /// through the vtable.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IValvirelProjectExtender
    {
        bool Enhancing
        {
            get;
            set;
        }
        String ConfigFile
        {
            get;
            set;
        }
        String ConnectionId
        {
            get;
            set;
        }
        bool UpdateDatabase
        {
            get;
            set;
        }
        int EnhancementOutputLevel
        {
            get;
            set;
        }
    }
    #endregion

   
}
