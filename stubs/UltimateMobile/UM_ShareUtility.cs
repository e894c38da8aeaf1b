// Stand-in for Stan's Assets Ultimate Mobile sharing (UM_ShareUtility): nothing is shared, what
// would be sent is logged.
using UnityEngine;

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Debug.Log("ShareMedia " + caption + ": " + message + (texture == null ? " (no picture)" : " (with picture)"));
    }
}
