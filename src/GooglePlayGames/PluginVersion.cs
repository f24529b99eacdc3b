/// <summary>
/// Version and tracking information for the plugin.
/// Useful for when logs are analyzed
/// </summary>
namespace GooglePlayGames
{
    /// <summary>
    /// Holds only compile-time constants for the bundled plugin: a series of version keys, the
    /// plugin version as a string and as an integer, the lowest Google Play services core version
    /// code it accepts, and the dependency constraint given to the jar resolver. Every member is
    /// const, so C# copies each value into any assembly that reads it when that assembly is
    /// compiled, and callers must be rebuilt to pick up a changed value. The class has no fields,
    /// methods or state. The keys are plain strings, and nothing here compares or parses them.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// Version specifiers for the C++ plugin for some version of Unity.
        /// Used internally so we can keep track of the progression of the
        /// plugin.
        /// </summary>
        public const string VersionKeyCPP = "00911";

        /// <summary>
        /// Version specifiers for the Unity 5 version of the plugin
        /// </summary>
        public const string VersionKeyU5 = "00915";

        /// <summary>
        /// Version specifiers for the Unity 5 patch on Unity 2.7.x version of the plugin
        /// </summary>
        public const string VersionKey27Patch = "00927a";

        /// <summary>
        /// Version specifier for the version of the jar resolver used by the plugin.
        /// </summary>
        public const string VersionKeyJarResolver = "00928";

        /// <summary>
        /// Version specifier for the native cloud save conflict resolution.
        /// Used to track whether the final writing of the conflicting cloud
        /// save contributes to significant usages or not.
        /// </summary>
        public const string VersionKeyNativeCRM = "00930";

        /// <summary>
        /// Version specifier for JNI based logging
        /// </summary>
        public const string VersionKeyJNIStats = "00934";

        /// <summary>
        /// Version specifier for the jarresolver that was accidently compiled
        /// against the 1.6 jdk
        /// </summary>
        public const string VersionKeyJarResolverDLL = "00935";

        /// <summary>
        /// Version for the plugin as an integer. Do not use this as a
        /// comparison, simply establishes the version as an integer for these
        /// sets of libraries.
        /// </summary>
        public const int VersionInt = 2384;

        /// <summary>
        /// Version for the plugin as a string.
        /// </summary>
        public const string VersionString = "0.9.50";

        /// <summary>
        /// Version key to retrieve later on.
        /// </summary>
        public const string VersionKey = "00950";

        /// <summary>
        /// Min version of the gms core we require to work.
        /// </summary>
        public const int MinGmsCoreVersionCode = 10200000;

        /// <summary>
        /// gms core string constraint that is automatically resolved by jar
        /// resolver on import.
        /// </summary>
        public const string PlayServicesVersionConstraint = "10+";
    }
}
