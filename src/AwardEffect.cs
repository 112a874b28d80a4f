/*
 * Plays a reward particle burst whose size the caller sets. The system is stopped in Awake, so
 * nothing plays until SetParticelNum runs.
 */
using UnityEngine;

public class AwardEffect : MonoBehaviour
{
    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        ps.Stop();
    }

    public void SetParticelNum(int num)
    {
        // Stopping before the bursts are rewritten and playing afterwards restarts the system, so
        // every burst fires the new count.
        ps.Stop();
        var emission = ps.emission;
        var bursts = new ParticleSystem.Burst[emission.burstCount];
        emission.GetBursts(bursts);
        for (int i = 0; i < bursts.Length; i++)
        {
            bursts[i].count = num;
        }

        emission.SetBursts(bursts);
        ps.Play();
    }
}
