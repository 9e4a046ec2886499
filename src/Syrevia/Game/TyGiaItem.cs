using UnityEngine.UI;
using System;

namespace Syrevia.Game
{
    /// <summary>
    /// Serializable so Unity can store and show these fields in the inspector.
    /// </summary>
    [Serializable]
    public class TyGiaItem
    {
        public string loaiThe, donViTien;
        public double tyGia, menhGia;
        public Button.ButtonClickedEvent btnClick;
    }
}
