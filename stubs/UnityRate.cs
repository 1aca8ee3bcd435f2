// Stand-in for the rating plugin: it opens no store page, it only says that one was asked for.
using UnityEngine;

public class UnityRate
{
    public void SendToRating()
    {
        Debug.Log("UnityRate: the store's rating page was asked for.");
    }
}
