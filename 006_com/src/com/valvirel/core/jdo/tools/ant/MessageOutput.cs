namespace com.valvirel.core.jdo.tools.ant {
    /// <summary>
    /// Receives the messages of a schema task (see JdoTaskBase.replaceOutput).
    /// </summary>
    public interface MessageOutput {
        void log(string s);

        void logInfo(string s);

        void logWarning(string s);

        void logError(string s);
    }
}
