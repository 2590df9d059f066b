// Stand-in for the TapDB analytics SDK: keeps the last values reported and logs them. The real SDK
// can't run here.
using UnityEngine;

public static class TapDB
{
    public static string user;
    public static string name;
    public static int level;

    public static void setUser(string userId)
    {
        user = userId;
        Debug.Log("TapDB.setUser " + userId);
    }

    public static void setName(string userName)
    {
        name = userName;
        Debug.Log("TapDB.setName " + userName);
    }

    public static void setLevel(int userLevel)
    {
        level = userLevel;
        Debug.Log("TapDB.setLevel " + userLevel);
    }
}
