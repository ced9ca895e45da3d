using UnityEngine;
namespace LetterboxCamera
{
    /// <summary>
    /// UVMappingMode is the way the camera stretch to display the texture
    /// </summary>
    public enum UVMappingMode { STRETCH_MATCH, TILING };
}
