/*
 * Declares a reflection abstraction for a constructor: its declaring class, modifiers, name and
 * parameter types, and creation of an instance from an argument array.
 */
namespace OpenAccess.Reflect
{
  using System;
  
  using java.lang;
  
  using OpenAccess.SPI.dataobjects;
  using OpenAccess;
  
  using odbc =  OpenAccess.Reflect;


    [CLSCompliant(false)]
    public interface Constructor
    {
      odbc.Class getDeclaringClass();

      int getModifiers();

      /*
      Erzeugt eine neue Instanz mit den übergebenen Konstruktor-Argumenten.
      */
      object newInstance(object[] args);

      string getName();

      odbc.Class[] getParameterTypes();
    }

}
