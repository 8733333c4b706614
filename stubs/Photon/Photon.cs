// Stand-in for Photon PUN classic. There is no server: as in PUN, offlineMode = true makes the client
// connected in a room of the local player alone; Instantiate clones the prefab under Resources with a
// PhotonView of a new id owned by that player; RPC calls the named method on the view's object.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum PhotonTargets { All }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute { }

public class PhotonPlayer
{
    public int ID;
    public string name;
    public static PhotonPlayer Find(int ID) => PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ID);
}

public class Room
{
    public int playerCount => PhotonNetwork.playerList.Length;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    public int ownerId;
    public bool isMine => PhotonNetwork.offlineMode && ownerId == PhotonNetwork.player.ID;

    public static PhotonView Find(int viewID) => (PhotonView)FindObjectsOfType(typeof(PhotonView)).FirstOrDefault(v => ((PhotonView)v).viewID == viewID);

    // Offline, all the targets are this client.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour script in gameObject.GetComponents<UnityEngine.MonoBehaviour>()) Engine.SendMessage(script, methodName, parameters);
    }
}

public static class PhotonNetwork
{
    public static bool offlineMode;
    public static string playerName { get => player.name; set => player.name = value; }
    static int lastViewID;
    internal static readonly PhotonPlayer player = new PhotonPlayer { ID = 1, name = "" };

    public static bool connected => offlineMode;
    public static Room room => connected ? new Room() : null;
    public static PhotonPlayer[] playerList => connected ? new[] { player } : new PhotonPlayer[0];

    internal static void Clear()
    {
        offlineMode = false;
        playerName = "";
        lastViewID = 0;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        var made = (GameObject)Object.Instantiate(Resources.Load(prefabName), position, rotation);
        if (made.GetComponent<PhotonView>() == null) made.AddComponent<PhotonView>();
        // As PUN: each PhotonView of the instance, the root's and its children's, gets a new id.
        foreach (PhotonView view in Views(made.transform))
        {
            view.viewID = player.ID * 1000 + ++lastViewID;
            view.ownerId = player.ID;
        }
        return made;
    }

    static IEnumerable<PhotonView> Views(Transform t) => t.gameObject.GetComponents<PhotonView>().Concat(t.children.SelectMany(Views));

    public static void Destroy(GameObject target) => Object.Destroy(target);
    public static void Destroy(PhotonView target) => Object.Destroy(target.gameObject);

    public static void DestroyPlayerObjects(int ownerId)
    {
        foreach (PhotonView view in Object.FindObjectsOfType(typeof(PhotonView)).Cast<PhotonView>().Where(v => v.ownerId == ownerId)) Object.Destroy(view.gameObject);
    }

    // Offline the ids are local: nothing to hand back to a server.
    public static void UnAllocateViewID(int viewID) { }

    public static void Disconnect() => offlineMode = false;

    public static int GetPing() => 0;

    // Only the master client of an online room may close a connection.
    public static bool CloseConnection(PhotonPlayer kickPlayer) => false;
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
