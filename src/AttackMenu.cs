/*
 * Holds per-frame button flags. OnButtonClick records a press and calls the callback registered
 * for that index when the flag is true. LateUpdate clears every flag, so a press reaches GetFlag
 * only in the frame it was made.
 */
using System;

public class AttackMenu : MonoSingleton<AttackMenu>
{
    public bool[] flags;
    public Action<int,bool>[] flagCallback;
    public int num;

    protected override void Initialize()
    {
        // num must be set before Initialize, because it fixes the length of both arrays. Any index
        // outside 0 to num-1 throws.
        flags = new bool[num];
        flagCallback=new Action<int, bool>[num];
    }

    public void OnButtonClick(int index, bool flag)
    {
        flags[index] = flag;
        if (flagCallback!=null )
        {
            if (flag && flagCallback[index] != null)
            {
                flagCallback[index](index,flag);
            }
        }
    }

    public void LateUpdate()
    {
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i] = false;
        }
    }

    public bool GetFlag(int index)
    {
        return flags[index];
    }

    public void SetFlag(int index)
    {
        flags[index] = false;
    }
}
