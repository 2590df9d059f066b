/*
 * Keeps static mission state, a player event list and the current MissionData, shared by every
 * caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionSystem
{
    public static List<EventData> playerEventList;

    public static MissionData data;

    public static void DoEvent()
    {
    }
}
