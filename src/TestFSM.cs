/*
 * Looks up the PlayMakerFSM on the same GameObject once, at Awake.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class TestFSM : MonoBehaviour
{
    private PlayMakerFSM FSM;

    void Awake()
    {
        FSM = GetComponent<PlayMakerFSM>();
    }
}
