/*
 * Runs one light emitter in the colour-guessing trap. When triggered, it glows white, waits delay
 * seconds, and then flashes shineTime random colours from PhotonFirerMgr.colors, waiting delay
 * seconds after each one. Each flash that matches the shared PickColor adds one to the shared
 * PickColorNum. When the sequence ends, the emitter turns off its glow and broadcasts
 * PhotoColorMgrFinish.
 */
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class PhotonFirer : TrapCtrlBase
{
    public Transform firer;
    public int shineTime = 5;
    public float delay = 2f;
    public int lastTime = 2;

    public float subdelay = 1f;

    private Material orginal;

    private Material coloneMat;

    private Coroutine co;
    public AudioClip AudioClip;

    void Awake()
    {
        // Awake swaps in a copy of the material, so emission changes light only this emitter and
        // not every object that shares the original material.
        orginal = firer.GetComponent<MeshRenderer>().material;
        coloneMat = GameObject.Instantiate(orginal);
        firer.GetComponent<MeshRenderer>().material = coloneMat;
    }

    override public void Trigger()
    {
        base.Trigger();
        // A second Trigger stops the running sequence and clears the glow before it starts again
        // from the white phase.
        if (co != null)
        {
            StopCoroutine(co);
            coloneMat.DisableKeyword("_EMISSION");
        }

        co = StartCoroutine(StartPhtonShine());
    }

    IEnumerator StartPhtonShine()
    {
        SetGlowColor(Color.white);
        yield return new WaitForSeconds(delay);
        for (int i = 0; i < shineTime; i++)
        {
          
            var color = PhotonFirerMgr.colors[Random.Range(0, PhotonFirerMgr.colors.Length)];
            // PickColor is read only after the first delay has passed. By then the manager has
            // already picked the colour in the same Trigger call, even though it triggers the
            // emitters before it picks.
            if (color == PhotonFirerMgr.PickColor)
            {
                PhotonFirerMgr.PickColorNum++;
            }

            if (AudioClip != null)
            {
                SoundManager.PlayEffect((AudioClip), false, transform);
            }

            SetGlowColor(color);
            yield return new WaitForSeconds(delay);
        }

        coloneMat.DisableKeyword("_EMISSION");
        // Every emitter broadcasts this message on its own, so a listener receives it once for
        // each emitter that finishes.
        FacadeMgr.BoardMessage(Commands.PhotoColorMgrFinish, this);
    }

    void SetGlowColor(Color color)
    {
        if (coloneMat != null)
        {
            coloneMat.EnableKeyword("_EMISSION");
            coloneMat.SetColor("_EmissionColor", color);
        }
        else
        {
            Debug.LogError("Glow material not assigned.");
        }
    }
}
