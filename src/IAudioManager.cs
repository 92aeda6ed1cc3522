using UnityEngine;
using UnityEngine.UI;

public interface IAudioManager
{
    /// <summary>
    /// Declares a copy and paste pair; nothing implements it.
    /// </summary>
    void CopyComponent();
    void PasteComponent();
}
