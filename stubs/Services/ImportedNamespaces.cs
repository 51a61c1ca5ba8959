// Stands in for namespaces the scripts import with `using` but take no type from (UnityEngine.SceneManagement,
// UnityEngine.Video, GoogleMobileAds.Api): a namespace exists for C# only if it holds a type, so each gets one placeholder.
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Video { internal static class NamespaceMarker { } }
namespace GoogleMobileAds.Api { internal static class NamespaceMarker { } }
