/*
 * Empty MonoBehaviour component that adds no fields or behaviour to its base.
 */
using UnityEngine;

public class WardsMenuControlHandler : MonoBehaviour
{
}
