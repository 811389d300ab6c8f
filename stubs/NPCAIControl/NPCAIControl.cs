// Stand-in for the NPCAIControl namespace, which a game file imports without using a type from it;
// the namespace needs one type to exist.
namespace NPCAIControl { internal static class Marker { } }
