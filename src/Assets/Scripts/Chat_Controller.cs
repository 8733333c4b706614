/*
 * Sends the ChatEntry field's text, prefixed with the player name, as an RPC to all when Return is
 * pressed while that field is selected and not empty, then clears and deselects it. Messages
 * arriving through either RPC are appended as new lines to the Text under Content's first child.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Chat_Controller : MonoBehaviour
{
    void Update()
    {
        InputField _ChatEntry = transform.FindChild("ChatEntry").GetComponent<InputField>();
        if (EventSystem.current.currentSelectedGameObject == _ChatEntry.gameObject && Input.GetKeyDown(KeyCode.Return) && !string.IsNullOrEmpty(_ChatEntry.text))
        {
            GetComponent<PhotonView>().RPC("GetServerMessage", PhotonTargets.All, PhotonNetwork.playerName + ": " + _ChatEntry.text);
            _ChatEntry.text = string.Empty;
            EventSystem.current.SetSelectedGameObject(null);
        }
    }

    [PunRPC]
    public void GetServerMessage(string Message)
    {
        _ADD_Line(Message);
    }

    [PunRPC]
    public void DisconnectedMessage(string Message)
    {
        _ADD_Line(Message);
    }

    void _ADD_Line(string Message)
    {
        transform.FindChild("Content").GetChild(0).GetComponent<Text>().text += System.Environment.NewLine + Message;
    }
}
