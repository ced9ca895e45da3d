/*
 * Lists three mutually exclusive zoom demo modes as one enum.
 */
using UnityEngine;
namespace GGEZ
{
    public enum ZoomDemoMode { Bubbling, Shimmering, Marching };
}
