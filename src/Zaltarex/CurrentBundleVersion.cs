/*
 * Exposes the bundle version as a single static read-only string.
 */
namespace Zaltarex
{
    public static class CurrentBundleVersion
    {
        public static readonly string version = "2.0.03";
    }
}
