namespace Valrito.Services
{
    /// <summary>
    /// Valrito's settings for the Xbox application.
    /// </summary>
    public static class ValritoSettings
    {
        /// <summary>
        /// The Director's base URL. It points at this machine, where the README starts the Director
        /// stand-in; a deployment sets its own.
        /// </summary>
        public static string NETWORK = "http://127.0.0.1:8080/";
    }
}
