using System;

namespace OpenAccess {

    /// <summary>
    /// An object scope: the objects of one database, read and changed in transactions. Handed
    /// out by <see cref="Database.GetObjectScope()"/>; disposing it closes it.
    /// </summary>
    public interface IObjectScope : IObjectContext, IDisposable {

        /// <summary>
        /// Reloads the object (or each object of an enumerator) from the database.
        /// </summary>
        void Refresh(object persistentObject);

        /// <summary>
        /// Loads all fields of the object (or each object of an enumerator).
        /// </summary>
        void Retrieve(object persistentObject);

        Database Database {
            get;
        }

        IQuery GetOqlQuery(string expression);

        IQuery GetOqlQuery(IQuery query);

        IQuery GetSqlQuery(string expression, Type result, string param);

        IQuery GetSqlQuery(IQuery query);

        /// <summary>
        /// The properties applied to the next transaction begun in this scope.
        /// </summary>
        ITransactionProperties TransactionProperties {
            get;
        }

        FetchPlan FetchPlan {
            get;
        }
    }
}
