namespace RootSnap.Plugins
{
    /// <summary>
    /// Defines the required methods that a root snap plugin should include
    /// </summary>
    public interface PluginInterface
    {
        /// <summary>
        /// The only member a plugin must implement; it takes no arguments and returns nothing.
        /// </summary>
        void Init();
    }
}
