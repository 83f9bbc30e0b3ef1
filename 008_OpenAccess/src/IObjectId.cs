namespace OpenAccess {

    /// <summary>
    /// The identity of a persistent object; its string form can be parsed back with
    /// <see cref="Database.ParseObjectId"/>.
    /// </summary>
    public interface IObjectId {
    }
}
