/*
 * A guide book window holding several SystemPages; OpenPage opens one and closes the rest. Open
 * reopens the last page, or page 0 on first use.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideBookSystem : MUIBase
{
    private int currentPage = -1;
    public SystemPage[] systemPage;
    public int selectKey=0;

    public override void OnAwake()
    {
        base.OnAwake();
        Utility.FindChild<Button>(transform, "Close").onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);

        if (currentPage==-1)
        {
            currentPage = 0;
        }

        OpenPage(currentPage);

        // With a parameter, the window jumps to page 0, which must be a GuideSystemPage, and
        // selects the guide whose key is that parameter as an integer.
        if (parms.Length!=0)
        {
            currentPage = 0;
            OpenPage(currentPage);
            selectKey = Utility. CTInt (parms[0]);
            (systemPage[0] as GuideSystemPage).SelectKey(selectKey);

        }
    }


    public void OpenPage(int i)
    {
        currentPage = i;

        for (int j = 0; j < systemPage.Length; j++)
        {
            if (j==i)
            {
                systemPage[j].Open(currentPage);
            }
            else
            {
                systemPage[j].Close();
            }
        }
    }
}
