using EnvDTE;

#pragma warning disable 1591
namespace ZenreTra.Sdk.Addin.VSAddin
{
    /// <summary>
    /// Command execution handler.
    /// </summary>
    internal delegate bool CommandExecHandler(BaseAddin addin, MenuDesc md, ref object varIn, ref object varOut);
    /// <summary>
    /// Command query handler.
    /// </summary>
    internal delegate vsCommandStatus CommandQueryHandler(BaseAddin addin, MenuDesc md);
}
#pragma warning restore 1591
