/*
 * Runs a task once a number of real seconds has passed. Real (unscaled) time, because its callers
 * set Time.timeScale to 0 or slow it while the task is pending (PropUseMenu closes itself through
 * it while holding the game paused).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoSingleton<Timer>
{
    readonly List<KeyValuePair<float, Action>> tasks = new List<KeyValuePair<float, Action>>();

    public void AddTimerTask(float seconds, Action task)
    {
        tasks.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds, task));
    }

    void Update()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            if (tasks[i].Key > Time.unscaledTime)
            {
                continue;
            }
            var task = tasks[i].Value;
            tasks.RemoveAt(i--);
            task?.Invoke();
        }
    }
}
