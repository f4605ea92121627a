namespace Framework.Web.Types.Client
{
    /// <summary>
    /// Root names used when no other root is configured; changing a value changes the default paths
    /// it names.
    /// </summary>
    public static class WebFrameworkConfiguration
    {
        /// <summary> The default system data service root </summary>
        public const string Default_SystemDataServiceRoot = "SystemDataService";

        /// <summary> The default web root </summary>
        public const string Default_WebRoot = "Web";

    }
}
