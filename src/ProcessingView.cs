/*
 * Generic base for a progress panel that hides itself in Awake. Each subclass T gets its own
 * static Instance. RefreshView shows the current/target ratio on the slider and as a clamped whole
 * percentage. Open and Close fade the CanvasGroup over 0.2 seconds, and Close deactivates the
 * panel only after its fade ends.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProcessingView<T> : MonoBehaviour where T: ProcessingView<T>
{
    public float currentEnergy;
    public float targetEnergy;
    public Slider view;
    public CanvasGroup ca;
    public Text value;

    public static T Instance;

    private void Awake()
    {
        Instance = this as T;
        Initialize();
    }

    protected void Initialize()
    {
        gameObject.SetActive(false);
    }
    public void RefreshView(float currentEnergy, float targetEnergy)
    {
        this.view.value = currentEnergy /targetEnergy;
        // For example, 30 of 40 sets the slider to 0.75 and the text to 75. Thanks to Clamp01, 50
        // of 40 shows 100.
        this.value.text = $"{Math.Round(Mathf.Clamp01(currentEnergy /targetEnergy) *100) }";
    }

    public void Open()
    {
      
        gameObject.SetActive(true);
        ca.alpha = 0;
        ca.DOFade(1,0.2f);
    }

    public void Close()
    {
        ca.DOFade(0,0.2f).OnComplete((() =>
        {
            gameObject.SetActive(false);
        }));
    }
}
