using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box: one for the whole game, made on first use with a Text for the message.
/// </summary>
public class ModalPanel : MonoBehaviour
{
    public Text message;
    /// <summary>Alpha of the backdrop behind the box.</summary>
    public float Opacity = 1f;

    static ModalPanel m_Instance;

    public static ModalPanel Instance()
    {
        if (m_Instance == null)
        {
            var go = new GameObject();
            go.name = "ModalPanel";
            m_Instance = go.AddComponent<ModalPanel>();
            var text = new GameObject("message");
            text.transform.SetParent(go.transform);
            m_Instance.message = text.AddComponent<Text>();
            go.SetActive(false);
        }
        return m_Instance;
    }

    public void Show(string message)
    {
        this.message.text = message;
        gameObject.SetActive(true);
    }
}
