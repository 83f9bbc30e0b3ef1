namespace OpenAccess.Reflect {
  using System;

  using java.io;

  using OpenAccess.SPI.dataobjects;
  using OpenAccess;

  using odbc =  OpenAccess.Reflect;

  ///
  /// Abstraktion einer Klasse, über die alle Reflection-Zugriffe
  /// laufen; Instanzen werden vom ClassHelper geliefert.
  ///
  [System.CLSCompliant(false)]
  public interface Class
  {



    /// <summary>
    /// The full name. PersistentClassesRegistry derives aliases from it by cutting at the last dot.
    /// </summary>
    string getName ();


    /*
      Sucht eine Methode dieses Namens mit den angegebenen Argumenttypen. Wird sie nicht gefunden,
      wird eine NoSuchMethodException geworfen.
    */
    odbc.Method getMethod(string name, odbc.Class[] arguments);


    /*
      Erzeugt eine Instanz der gewünschten Klasse.
    */
      object newInstance ();


    odbc.Field getField(string name);


      odbc.Field getDeclaredField(string name);


      odbc.Method getDeclaredMethod(string name, odbc.Class[] arguments);


    bool isAssignableFrom(odbc.Class other);


    odbc.Class getComponentType();


    bool isInterface();


    odbc.Class[] getInterfaces();


    odbc.Constructor getConstructor(odbc.Class[] args);


    odbc.Constructor getDeclaredConstructor(odbc.Class[] args);


    odbc.Class getSuperclass();


    odbc.Method[] getMethods();


    odbc.Method[] getDeclaredMethods();


    odbc.Field[] getFields();


    bool isPrimitive();


    bool isArray();


    int getModifiers();


    java.lang.ClassLoader getClassLoader();


    odbc.Field[] getDeclaredFields();


    bool isInstance(object o);


    /// <summary>
    /// .NET-specific type checks that have no Java reflection counterpart.
    /// </summary>
    bool IsDotNetCollection();


    bool IsDotNetDictionary();


    bool IsDotNetOrderedCollection();


    bool IsStruct();


    bool IsPersistentStruct();


    /// <summary>
    /// Creates an array of this class with the given length.
    /// </summary>
    object newArrayInstance(int length);


    /// <summary>
    /// The underlying reflected object behind this abstraction.
    /// </summary>
    object getWrapped();


    /*
    Gibt die ungebundene generische Definition zurück.
    */
    odbc.Class GetGenericTypeDefinition();


    bool IsGenericType();


    // Convenience-Method
    Type ToType();
  }
}
