/*
 * Holds one message's text and icon name, plus the year, month and week it belongs to.
 */
using UnityEngine;

public class MessageData
{
    public int year;
    public int month;
    public int week;

    public string content;

    public string iconName;
}
