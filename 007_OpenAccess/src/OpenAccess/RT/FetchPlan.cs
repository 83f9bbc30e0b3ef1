namespace OpenAccess.RT {
  using System;

  /** Diese Schnittstelle kapselt durch Benutzer spezifizierte Fetch-Erfordernisse:
  die zu ladenden Fetchgroups, die Anzahl pro Interaktion abzuholender Elemente
  und die Tiefe, bis zu der Referenzen beim Abholen verfolgt werden.
  */

  [System.CLSCompliant(false)]
  public interface FetchPlan {

        /** Konstante für setGroup(), setGroups() und addGroup(), die die im Mapping
        für eine persistenzfähige Klasse deklarierte Default-Fetchgroup angibt.
        <pre>
        &lt;class name="A">
        &lt;field name="pvf1" default-fetch-group="true">
        &lt;field name="pvf2"> ...
        &lt;/class>
        </pre>
        */
        const string DEFAULT = "default";

        /** Konstante, die für setGroup() und setGroups() und addGroup() { "all" } angibt.
        */
        const string ALL = "all";

        /** Konstante, die für setGroup() und setGroups() und addGroup() { "values" } angibt.
        */
        const string VALUES = "values";


        /** Konstante, die für setGroup() und setGroups() und addGroup() { "none" } angibt.
        */
        const string NONE = "none";

        /// <summary>
        /// Detachment options. The values 1 and 2 are distinct, so each option has its own value.
        /// </summary>
        const int DETACH_UNLOAD_FIELDS = 2;

        const int DETACH_LOAD_FIELDS = 1;

        /** Hole die gesamte Ergebnismenge in einer einzelnen Interaktion mit der Datenquelle.
        */
        const int FETCH_SIZE_GREEDY = -1;

        /**
        Default.
        */
        const int FETCH_SIZE_OPTIMAL = 0;


        /** Diese Methode übergibt eine fetchGroup-Bezeichnung, die zusätzlich
        zu den bereits eingestellten Fetchgroups aktiv wird.
        <p>Siehe setGroup().
        */
        FetchPlan addGroup(string fetchGroupName);

        /** Diese Methode entfernt eine fetchGroup-Bezeichnung.
        Siehe auch setGroup().
        */
        FetchPlan removeGroup(string fetchGroupName);

        /** Diese Methode löscht alle fetchGroup-Bezeichnungen.
        */
        FetchPlan clearGroups();

        /// <summary>
        /// Returns the set of currently active fetch group names.
        /// </summary>
        java.util.Set getGroups();

        /// <summary>
        /// Replaces all active groups with the given names. The overload below does the same for an
        /// array.
        /// </summary>
        FetchPlan setGroups(java.util.Collection fetchGroupNames);

        FetchPlan setGroups(string[] fetchGroupNames);
        /**
        Setzt die Fetchgroup, deren Felder vollständig abgeholt werden sollen.
        Als Parameter darf auch die vordefinierte Fetchgroup ALL angegeben werden.
        */
        FetchPlan setGroup(string fetchGroupName);

        /// <summary>
        /// Accepts FETCH_SIZE_GREEDY, FETCH_SIZE_OPTIMAL or a positive count per interaction.
        /// </summary>
        FetchPlan setFetchSize(int fetchSize);

        int getFetchSize();

        /** Spezifiziert, um wieviele Stufen sich der Abholungsmechanismus entlang
        von Referenzen erstreckt.
        */
        FetchPlan setMaxFetchDepth(int depth);

        /** Gibt an, um wieviele Stufen sich der Abholungsmechanismus erstreckt.
        */
        int getMaxFetchDepth();

  }
}
