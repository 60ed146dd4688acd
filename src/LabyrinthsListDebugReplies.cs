/*
 * Parses the assigned JSON text asset into a labyrinth list reply with LitJson, anew on every
 * call.
 */
using Assets.NetworkApi.Scripts.Api.Commands.Game;
using LitJson;
using UnityEngine;

public class LabyrinthsListDebugReplies : MonoBehaviour {
    public TextAsset jsonGetLabyrinthsListReple;

    public LabyrinthGetList.Reply GetLabyrinthsListReple()
    {
        return JsonMapper.ToObject <LabyrinthGetList.Reply>(jsonGetLabyrinthsListReple.text);
    }

}
