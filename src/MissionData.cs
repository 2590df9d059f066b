/*
 * Holds mission state: the current main and branch missions, each with an id, title, text, an
 * EventData condition and a reward list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionData
{
   
    /// <summary>
    /// 当前主线任务
    /// </summary>
    public SingleMissionData currentMain;
    /// <summary>
    /// 当前分支任务
    /// </summary>
    public SingleMissionData currentBranch;
}

public class SingleMissionData
{
    public int id;

    public string title;

    public string content;

    public EventData condition;

    public List<RewardData> rewards;
}

/// <summary>
/// Pairs a year, month and week with an attribute change and an event name.
/// </summary>
public class EventData
{
    public int year;

    public int month;

    public int week;

    public AttributeData change;
    /// <summary>
    /// 事件名
    /// </summary>
    public string eventName;

    public int doTime;
}
