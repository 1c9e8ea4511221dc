// Stand-in for the Photon game server's client (not the real one): it starts offline, and its host
// side plays the other client of a two-player room. RPCs for this client run at once; those for
// the other client are printed as "rpc to other: NAME ARGS".
using System;
using System.Linq;
using UnityEngine;

namespace Photon { }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient }

public class PhotonPlayer
{
	public int ID;
}

public class Room
{
	public bool open = true;
}

public static class PhotonNetwork
{
	public static bool connectedAndReady;
	public static bool isMasterClient;
	public static Room room;
	public static PhotonPlayer[] playerList = new PhotonPlayer[0];
	public static bool isNonMasterClientInRoom { get { return room != null && !isMasterClient; } }

	public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

	public static void Disconnect()
	{
		bool wasConnected = connectedAndReady;
		connectedAndReady = isMasterClient = false;
		room = null;
		playerList = new PhotonPlayer[0];
		if (wasConnected) Engine.Broadcast("OnDisconnectedFromPhoton");
	}

	/// <summary>Host side: joins a full two-player room, as its master or as the other client.</summary>
	public static void JoinFullRoom(bool master)
	{
		connectedAndReady = true;
		isMasterClient = master;
		room = new Room();
		playerList = new[] { new PhotonPlayer { ID = 1 }, new PhotonPlayer { ID = 2 } };
	}

	/// <summary>Host side: an RPC from the other client arrives at every view here.</summary>
	public static void ReceiveRpc(string methodName, params object[] parameters)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<PhotonView>().Select(v => v.gameObject).Distinct())
			Engine.SendMessage(go, methodName, parameters);
	}

	/// <summary>Host side: the other player leaves the room.</summary>
	public static void OtherPlayerLeft()
	{
		PhotonPlayer other = playerList.FirstOrDefault(p => p.ID == (isMasterClient ? 2 : 1));
		playerList = playerList.Where(p => p != other).ToArray();
		Engine.Broadcast("OnPhotonPlayerDisconnected", other);
	}
}

public class PhotonView : Component
{
	public bool isMine;

	public void RequestOwnership() { isMine = true; }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target != PhotonTargets.MasterClient || !PhotonNetwork.isMasterClient)
			Console.WriteLine(("rpc to other: " + methodName + " " + string.Join(" ", parameters)).TrimEnd());
		if (target == PhotonTargets.All || target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient)
			Engine.SendMessage(gameObject, methodName, parameters);
	}
}
