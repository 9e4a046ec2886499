using UnityEngine;
using System.Collections;
using System.Globalization;

public static class Commons
{
    /// <summary>
    /// A whole number with dots between thousands, as Vietnamese money is written: 5000 gives "5.000".
    /// </summary>
    public static string GetFriendlyNumber(double number)
    {
        return number.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
    }

    public static string getCarrierName()
    {
        return Phone.carrierName;
    }

    /// <summary>
    /// Moves the object to pos and scales it to scale over time seconds, a step each frame, ending
    /// exactly on both.
    /// </summary>
    public static IEnumerator MoveObjectToPos(GameObject obj, Vector3 pos, Vector3 scale, float time)
    {
        Vector3 startPos = obj.transform.position;
        Vector3 startScale = obj.transform.localScale;
        for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime)
        {
            obj.transform.position = Vector3.Lerp(startPos, pos, elapsed / time);
            obj.transform.localScale = Vector3.Lerp(startScale, scale, elapsed / time);
            yield return null;
        }
        obj.transform.position = pos;
        obj.transform.localScale = scale;
    }
}
