/*
 * When a player enters, plays every listed timeline; with onetime set, later entries are ignored
 * once any director has played.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TrapActiveTimeLine : TrapBase
{
    public PlayableDirector[] PlayableDirectors;
    public bool onetime;
    private bool played;

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        if (onetime && played)
        {
            return;
        }

        base.OnTrapTriggerEnter(target);

        for (int i = 0; i < PlayableDirectors.Length; i++)
        {
            played = true;
            PlayableDirectors[i].Play();
        }
    }
}
