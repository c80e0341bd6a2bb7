// Stand-in for the Unity engine: namespace placeholder until the engine stand-in lands.
namespace UnityEngine { }
