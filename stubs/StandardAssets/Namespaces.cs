// Stand-in for the Standard Assets namespaces UnityStandardAssets.Cameras and UnityStandardAssets.Effects,
// which game files import without using a type from them; each needs one type to exist.
namespace UnityStandardAssets.Cameras { internal static class Marker { } }
namespace UnityStandardAssets.Effects { internal static class Marker { } }
