using UnityEngine;
using UnityEngine.SceneManagement;

#region Variables
/// <summary>
/// Way the volume goes
/// </summary>
public enum VolumeType
{
    /// <summary>
    /// Volume stays the same.
    /// </summary>
    Constant,
    /// <summary>
    /// Volume follows a curve.
    /// </summary>
    curve
}
#endregion
