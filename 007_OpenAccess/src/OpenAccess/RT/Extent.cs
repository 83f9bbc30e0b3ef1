namespace OpenAccess.RT {
  using System;

  using odbc =  OpenAccess.Reflect;

  /// <summary>
  /// The set of persistent instances of one class, with its subclasses optional, reached through a
  /// persistence manager.
  /// </summary>
  [System.CLSCompliant(false)]
  public interface Extent {

        /** 
        Liste aller persistenten Instanzen der in getCandidateClass()
        repräsentierten Klasse, einschließlich derer ihrer persistenzfähigen
        Subklassen, falls hasSubclasses() true liefert.
        */
        java.util.Iterator iterator();


        /*
        * Gibt true zurück, wenn dieser Extent auch die Instanzen der
        * persistenzfähigen Subklassen einschließt.
        */
        bool hasSubclasses();

    /*
      * Liefert die Klasse, deren Instanzen dieser Extent umfasst.
    */
        odbc.Class getCandidateClass();

    /*
      * Liefert den PersistenceManager, zu dem dieser Extent gehört.
    */
      PersistenceManager getPersistenceManager();
    
    /*
      * schließt alle Iteratoren dieses Extents
      */
      void closeAll();


        /// <summary>
        /// Closes one iterator obtained from iterator(). closeAll closes all of them.
        /// </summary>
        void close(java.util.Iterator it);

        /**
      * Liefert die FetchPlan-Instanz.
      */
      FetchPlan getFetchPlan();
  }
}
