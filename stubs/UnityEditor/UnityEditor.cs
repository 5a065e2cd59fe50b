// Stands in for the UnityEditor assembly: the scripts only name its namespace, which an assembly
// shows only when it holds a type.
namespace UnityEditor
{
	public static class Placeholder
	{
	}
}
