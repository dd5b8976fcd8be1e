/*
 * Holds the product identity and the build version name and code as static read-only values for
 * other code to read.
 */
using UnityEngine;

namespace RalmeBex
{
    public static class PlayerSettingsDataProvider
    {
        public static readonly string CompanyName = "Example Studio";
        public static readonly string ProductName = "Sort ME Please";
        public static readonly string BundleIdentifier = "com.example.sortme";
        public static readonly string BundleVersion = "1.9";
        public static readonly int BundleVersionCode = 10;
    }
}
