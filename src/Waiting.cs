using UnityEngine;

/// <summary>
/// The waiting indicator shown while a request is pending: a GameObject named Waiting, made on first use.
/// </summary>
public static class Waiting
{
    static GameObject indicator;

    public static void Start()
    {
        if (indicator == null)
        {
            indicator = new GameObject("Waiting");
        }
        indicator.SetActive(true);
    }

    public static void Stop()
    {
        if (indicator != null)
        {
            indicator.SetActive(false);
        }
    }
}
