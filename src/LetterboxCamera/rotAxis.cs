/*
 * Names the x, y and z rotation axes as one enum.
 */
using UnityEngine;
namespace LetterboxCamera
{
    public enum rotAxis { xAxis, yAxis, zAxis }
}
