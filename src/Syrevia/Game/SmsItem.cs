using UnityEngine.UI;
using System;

namespace Syrevia.Game
{
    /// <summary>
    /// Serializable so Unity can store and show these fields in the inspector.
    /// </summary>
    [Serializable]
    public class SmsItem
    {
        public int index;
        public double menhGia, quydoi;
        public string donViGame, donViTien, codeVT, codeVI, codeMO, aipayMO;
        public Button.ButtonClickedEvent smsClick;
    }
}
