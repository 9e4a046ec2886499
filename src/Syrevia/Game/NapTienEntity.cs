using UnityEngine;
using UnityEngine.UI;

namespace Syrevia.Game
{
    /// <summary>
    /// A row of the SMS and card lists.
    /// </summary>
    public class NapTienEntity : MonoBehaviour
    {
        public Text txtTienGame, txtTienThuc;
        public Image imgIcon;
        public Button button;
    }
}
