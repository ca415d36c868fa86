namespace MisaVia.Core
{
    /// <summary>
    /// Names of the Prism regions the views declare.
    /// </summary>
    public static class RegionNames
    {
        public const string ShellRegion = "ShellRegion";
        public const string MainRegion = "MainRegion";
        public const string AlwaysUpdateApplicationsRegion = "AlwaysUpdateApplicationsRegion";
        public const string RemotelyWakePCRegion = "RemotelyWakePCRegion";
    }
}
