using UnityEngine;
using UnityEngine.UI;

public interface IAudioManager
{
    /// <summary>
    /// Declares a copy and paste pair; the shown code has no implementation of it.
    /// </summary>
    void CopyComponent();
    void PasteComponent();
}
