// Stand-in for the Unity engine's legacy network views and RPCs (not the engine): an RPC calls the
// [RPC] methods of that name on the view's object in this copy; nothing crosses between copies.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

	[AttributeUsage (AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkViewID
	{
		internal int id;
		public static bool operator == (NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator != (NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals (object o) { return o is NetworkViewID && ((NetworkViewID)o).id == id; }
		public override int GetHashCode () { return id; }
	}

	public class NetworkView : Behaviour
	{
		static int lastId;
		NetworkViewID id = new NetworkViewID { id = ++lastId };
		// Views that Network.Instantiate made belong to this copy; scene views belong to the server.
		internal bool instantiated = Network.instantiating;

		public NetworkViewID viewID { get { return id; } }
		public bool isMine { get { return instantiated || Network.peerType != NetworkPeerType.Client; } }

		public void RPC (string name, RPCMode mode, params object[] args)
		{
			if (mode == RPCMode.Others || mode == RPCMode.OthersBuffered) return;
			bool received = false;
			foreach (MonoBehaviour b in gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				for (Type t = b.GetType (); t != null; t = t.BaseType) {
					MethodInfo m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.IsDefined (typeof (RPC), false) && x.GetParameters ().Length == args.Length);
					if (m == null) continue;
					received = true;
					Host.Call (b, m, args);
					break;
				}
			}
			if (!received) Debug.LogError ("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
		}
	}

	public static partial class Network
	{
		internal static bool instantiating;
		public static bool isMessageQueueRunning = true;

		public static Object Instantiate (Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			instantiating = true;
			try { return Object.Instantiate (prefab, position, rotation); } finally { instantiating = false; }
		}

		public static void Destroy (GameObject go) { Object.Destroy (go); }
		// RPCs reach only this copy, so there are no buffered calls to remove and no sending to turn off.
		public static void RemoveRPCs (NetworkViewID viewID) { }
		public static void SetSendingEnabled (int group, bool enabled) { }
	}
}
