using UnityEngine;
using UnityEngine.UI;
namespace LetterboxCamera
{
    /// <summary>
    /// Feed type is about which area we want to overlap.
    /// </summary>
    public enum Feed { Meat, Fruit };
}
