/*
 * Switches objects by local clock time: every frame, Update parses timeRangeString as "H:MM-H:MM"
 * and applies each entry's active flag inside the range and the opposite flag outside it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapTimeCtrlActiveObject : TrapCtrlBase
{
    /// <summary>
    /// Both ends are inclusive at minute precision: "9:00-9:15" is in range from 09:00:00 through
    /// exactly 09:15:00.
    /// </summary>
    public string timeRangeString = "9:00-9:15";
    public List<ActiveObject>ActiveObjects;
    [Serializable]
    public class ActiveObject
    {
        public GameObject obj;
        public bool active;
    }
    public override void Trigger()
    {
        base.Trigger();
        if (ActiveObjects != null)
        {
            foreach (var item in ActiveObjects)
            {
                item.obj.SetActive(item.active);
            }
        }
    }
    public void ReverseTrigger()
    {
        if (ActiveObjects != null)
        {
            foreach (var item in ActiveObjects)
            {
                item.obj.SetActive(!item.active);
            }
        }
    }
    private void Update()
    {
        // 获取当前时间
        DateTime currentTime = DateTime.Now;

        // 解析时间范围
        string[] timeParts = timeRangeString.Split('-');
        // A string without exactly one dash is ignored, and the objects keep their current state.
        if (timeParts.Length == 2)
        {
            DateTime startTime = ParseTime(timeParts[0]);
            DateTime endTime = ParseTime(timeParts[1]);

            // 将当前时间和解析后的时间范围进行比较
            startTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, startTime.Hour, startTime.Minute, 0);
            endTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, endTime.Hour, endTime.Minute, 0);
            if (currentTime >= startTime && currentTime <= endTime)
            {
                Trigger();
            }
            else
            {
                ReverseTrigger();
            }
        }
    }

    // 解析时间字符串，返回对应的 DateTime 对象
    private DateTime ParseTime(string timeStr)
    {
        // Non-numeric parts make int.Parse throw; a string without exactly one colon returns
        // DateTime.MinValue, which reads as 0:00.
        string[] timeParts = timeStr.Split(':');
        if (timeParts.Length == 2)
        {
            int hour = int.Parse(timeParts[0]);
            int minute = int.Parse(timeParts[1]);

            return new DateTime(1, 1, 1, hour, minute, 0);
        }

        return DateTime.MinValue;
    }
}
