// Stand-in for the Unity engine: the physics step in the frame loop. Not Unity's code.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void PhysicsStep() => PhysicsWorld.Step();
	}
}
