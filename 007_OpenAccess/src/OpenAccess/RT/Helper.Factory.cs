using System;
using System.Reflection;
using java.util;

namespace OpenAccess.RT
{
  public partial class Helper
  {
    public const String PMF_CLASS_PROPERTY = "javax.jdo.PersistenceManagerFactoryClass";

    /// <summary>
    /// Creates the factory the properties name: the class given by
    /// javax.jdo.PersistenceManagerFactoryClass is looked up and its static
    /// getPersistenceManagerFactory(Properties) is called with the properties.
    /// </summary>
    public static PersistenceManagerFactory getPersistenceManagerFactory(Properties props)
    {
      String pmfClassName = props.getProperty(PMF_CLASS_PROPERTY);
      if (pmfClassName == null)
        throw BindingSupportImpl.Instance.fatal("The property " + PMF_CLASS_PROPERTY + " is not set.");
      MethodInfo factoryMethod;
      try {
        Type pmfType = java.lang.Class.forName(pmfClassName).ToType();
        factoryMethod = pmfType.GetMethod("getPersistenceManagerFactory", BindingFlags.Public | BindingFlags.Static,
          null, new Type[] { typeof(Properties) }, null);
      } catch (java.lang.ClassNotFoundException e) {
        throw BindingSupportImpl.Instance.fatal("The persistence manager factory class " + pmfClassName + " cannot be found.", e);
      }
      if (factoryMethod == null)
        throw BindingSupportImpl.Instance.fatal("The class " + pmfClassName + " has no static getPersistenceManagerFactory(Properties).");
      try {
        return (PersistenceManagerFactory) factoryMethod.Invoke(null, new Object[] { props });
      } catch (TargetInvocationException e) {
        // the factory's own exception reaches the caller
        throw e.InnerException;
      }
    }
  }
}
