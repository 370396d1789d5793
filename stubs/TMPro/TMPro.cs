// Stand-in for TextMesh Pro: the scripts only name its namespace.
namespace TMPro { }
