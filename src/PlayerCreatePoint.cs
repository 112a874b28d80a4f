/*
 * Until the battle-start message arrives, keeps the party member at slot index on this marker's
 * position every frame; after that message, the marker destroys itself on its next frame.
 */
using UnityEngine;

public class PlayerCreatePoint : MonoBehaviour
{
    public int index;
    public bool flag;
    void Start()
    {
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, OnStartBattle);
    }

    void OnStartBattle(params object[] parms)
    {
        flag = true;
    }
	// Update is called once per frame
	void Update () {
        if(flag)
        {
            Destroy(this.gameObject);
            return;
        }
        if (MonoSingleton<SimBattle>.Instance.players == null || index >= MonoSingleton<SimBattle>.Instance.players.Count)
        {
            return;
        }
        MonoSingleton<SimBattle>.Instance.players[index].transform.position = this.transform.position;
    }
}
